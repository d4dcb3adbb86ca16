/*
 * Running score label that follows the player while a score builds up, then detaches and plays a
 * fade-out animation. Update is a two-state machine. While attached, the label counts up on timed
 * ticks and stays two units above the player. For grind scores, landing, jumping or crashing adds
 * the count to the ScoreCounter and starts the outro, which ends by destroying the object.
 */
using UnityEngine;

public class TextMeshScript : MonoBehaviour
{

    private int scoreValue;
    public enum ScoreType { Grind, Jump };
    public ScoreType typeOfScore;
    private enum TextMeshState { AttachedToPlayer, DetachAndOutro};
    private TextMeshState currentState;
    private float timer = 0.0f;
    private Player player;
    private ASkater skaterStateObject;
    private TextMesh scoreMesh;

    private ScoreCounter score;
    public float scaleHelper = 1.0f;
    public Vector3 disappearOffset = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 disappearStartPosition;


    // Use this for initialization
    void Start()
    {
        this.scoreMesh = this.gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
        this.scoreMesh.text = scoreValue.ToString();

        player = UnityHelpers.FindObjectOfType<Player>();
        if (player != null)
        {
            this.gameObject.transform.position = player.transform.position + new Vector3(0.0f, 2.0f, 0.0f);
        }

        skaterStateObject = UnityHelpers.FindObjectOfType<ASkater>();
        // Stopped here; the disappear clip starts only when the outro begins.
        animation.Stop();
        score = UnityHelpers.FindObjectOfType<ScoreCounter>();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        switch (currentState)
        {
            case TextMeshState.AttachedToPlayer:
                // The timer is reset on each tick, so the count rises by one about every tenth of
                // a second.
                if (this.scoreMesh != null && timer >= 0.1)
                {
                    this.scoreValue += 1;
                    timer = 0.0f;
                    this.scoreMesh.text = scoreValue.ToString();
                    // Grows by 2% per tick until it reaches 0.5, e.g. 0.3 becomes 0.306.
                    if (scoreMesh.characterSize < 0.5)
                    {
                        scoreMesh.characterSize += scoreMesh.characterSize * 0.02f;
                    }
                }
                if (player != null)
                {
                    this.gameObject.transform.position = player.transform.position + new Vector3(0.0f, 2.0f, 0.0f);
                }
                if (skaterStateObject != null)
                {
                    // Only grind scores leave this state in this method.
                    if (typeOfScore == ScoreType.Grind)
                    {
                        if (skaterStateObject.IsOnGround || skaterStateObject.Jumps || skaterStateObject.IsCrashed)
                        {
                            currentState = TextMeshState.DetachAndOutro;
                            // Half speed makes the outro last twice the clip length.
                            this.animation["ScoreText_Dissappear"].speed = 0.5f;
                            this.animation.Play("ScoreText_Dissappear");
                            disappearStartPosition = this.gameObject.transform.position;
                            timer = 0.0f;
                            if (score != null)
                            {
                                // Added once, when the label detaches, because this branch runs
                                // only in the attached state.
                                score.Score += this.scoreValue;
                            }
                        }
                    }
                }
                break;
            case TextMeshState.DetachAndOutro:
                // Compounds every frame: scaleHelper 1.0 keeps the size, and 1.01 grows it by 1%
                // per frame.
                this.scoreMesh.transform.localScale = this.scoreMesh.transform.localScale * scaleHelper;
                // Stays at the detach position plus offset and no longer follows the player.
                this.gameObject.transform.position = disappearStartPosition + disappearOffset;
                if (this.animation["ScoreText_Dissappear"].normalizedTime >= 1.0f)
                {
                    Object.DestroyObject(this.gameObject);
                    Debug.Log("counter destroyed");
                }
                break;
        }
    }
}
