/*
 * Floating score popup. On creation it finds its TextMesh and the ScoreCounter, adds its points to
 * the global score once in Start, and destroys itself after liveTime seconds. Calling SetScore
 * before Start changes both the label and the amount added, because Start adds initialScoreValue
 * plus the current scoreValue.
 */
using UnityEngine;
using System;

public class SimpleScore : MonoBehaviour
{
	protected int scoreValue;
	public float liveTime = 1.0f;
	public int initialScoreValue = 100;
	protected float timer = 0.0f;
	protected Player player;
	protected TextMesh scoreMesh;
	protected ScoreCounter score;
	public Vector3 positionOffset = new Vector3(0.0f, 0.0f, 0.0f);
	protected Camera main_camera;

	protected virtual void Awake()
	{
		this.scoreMesh = this.gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
		this.player = UnityHelpers.FindObjectOfType<Player>();
		this.score = UnityHelpers.FindObjectOfType<ScoreCounter>();
		// Shows the label with zero extra points; if no ScoreCounter is found, the text is left as
		// it is.
		this.SetScore(0, true);
		this.main_camera = GameObject.Find("Main Camera").camera;
	}


	// Use this for initialization
	void Start()
	{
		// With initialScoreValue 100 and an earlier SetScore(50, …), 150 is passed to
		// AddScoreAndMultiply.
		this.IncreaseGlobalScore(initialScoreValue + this.scoreValue);
	}

	// Update is called once per frame
	protected virtual void Update()
	{
		this.timer += Time.deltaTime;

		if (this.timer >= this.liveTime) {
			// Subclass hook that runs just before the object is destroyed.
			this.OnScoreDestroyed();
			UnityEngine.Object.DestroyObject(this.gameObject);
		}
	}

	protected virtual void OnScoreDestroyed()
	{

	}

	protected void IncreaseGlobalScore(int value)
	{
		if (this.score != null) {
			this.score.AddScoreAndMultiply(value);
		}
	}

	public void SetScore(int value, bool multipierForm)
	{
		this.scoreValue = value;

		if (this.score) {
			int multiplierValue = this.score.Multiplier;
			if (multipierForm) {
				// E.g. multiplier 3, initial 100 and value 50 show "3 x 150"; the other form shows
				// the product, "450".
				this.scoreMesh.text = multiplierValue.ToString() + " x " + (this.initialScoreValue + this.scoreValue).ToString();
			} else {
				this.scoreMesh.text = (multiplierValue * (this.initialScoreValue + this.scoreValue)).ToString();
			}
		}
	}

	public void SetCharacterSize(float newSize)
	{
		if (this.gameObject != null) {
			TextMesh textMeshObject = this.gameObject.GetComponent<TextMesh>();
			if (textMeshObject != null) {
				textMeshObject.characterSize = newSize;
			} else {
				Debug.LogWarning("TextMesh not found in score object");
			}
		}
	}

	public void SetPosition(Vector3 position, Vector3 offset)
	{
		// distance does not change, only position (parallel to the camera) 
		Vector3 goal_position = new Vector3(position.x + offset.x + this.positionOffset.x, position.y + offset.y + this.positionOffset.y, transform.position.z);
		// Keeps the current depth and adds a fixed one-unit x shift on top of both offsets.
		transform.position = goal_position + new Vector3(1.0f, 0.0f, 0.0f);
	}

	public void SetLifeTime(float time)
	{
		liveTime = time;
	}
}
