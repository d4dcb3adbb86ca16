using System.Linq;
using UnityEngine;

/// <summary>
/// The player on the skater's object: respawning, input, the meaning of what the skater touches
/// and the scores of its tricks.
/// </summary>
public class Player : MonoBehaviour
{
	public Vector3 lastRespawnPoint;
	public int respawn_counter;
	public GameObject jet_pack;

	private PlayerAttachedScore trickScore;

	/// <summary>
	/// The skater on the same object, a plain lookup on each use.
	/// </summary>
	private ASkater skater
	{
		get { return GetComponent<ASkater>(); }
	}

	private void Start()
	{
		UnityHelpers.FindObjectOfType<FollowerCam>().target = GetComponent<CamTarget>();
		// The board chosen in the garage, skinned as the garage shows it.
		SkateboardTextureHelper.SkateboardSkins skin = (SkateboardTextureHelper.SkateboardSkins)Singleton<GlobalSettings>.Instance.board;
		transform.FindChild("Board").gameObject.renderer.materials[1].mainTextureOffset = SkateboardTextureHelper.GetUVOffsetOfSkin(skin);
	}

	public void Respawn()
	{
		skater.Init();
		transform.position = lastRespawnPoint;
		skater.Velocity = Vector3.zero;
		skater.Reset();
		EnableInput();
		GetComponent<ItemBehaviourCollector>().RemoveItems(false);
		foreach (ItemBehaviour item in UnityHelpers.FindObjectOfType<LevelBehaviour>().items)
		{
			item.Respawn(false);
		}
		respawn_counter++;
		// The level respawns the skater once more when the survival countdown runs out: that ends
		// the run with the win, which shows the result.
		if (UnityHelpers.FindObjectOfType<LevelBehaviour>().IsInSurvivalMode() && UnityHelpers.FindObjectOfType<TimerBehaviour>().Expired())
			Win();
	}

	public void Restart()
	{
		foreach (ItemBehaviour item in UnityHelpers.FindObjectOfType<LevelBehaviour>().items)
		{
			item.Respawn(true);
		}
		FindLeftmostRespawnPoint();
		respawn_counter = 0;
		Respawn();
		// The result menu, which restarts from its end, hid the HUD.
		UnityHelpers.FindObjectOfType<IngameHUD>().Show();
		UnityHelpers.FindObjectOfType<TimerBehaviour>().Reset();
		UnityHelpers.FindObjectOfType<ScoreCounter>().Start();
	}

	/// <summary>
	/// Without a spawn point the skater starts above the level's origin, where the first slice
	/// begins.
	/// </summary>
	public void FindLeftmostRespawnPoint()
	{
		LevelBehaviour level = UnityHelpers.FindObjectOfType<LevelBehaviour>();
		ItemBehaviour spawn = level.items.Where(x => x.name.Contains("SpawnPoint")).OrderBy(x => x.transform.position.x).FirstOrDefault();
		lastRespawnPoint = spawn != null ? spawn.transform.position : level.transform.position + new Vector3(1, 2, 0);
	}

	/// <summary>
	/// The won skater stays where it won: the result menu gives the controls back.
	/// </summary>
	private void Win()
	{
		skater.Moves.ChangeTo("win");
		DisableInput();
	}

	public void EnableInput()
	{
		skater.controllable = true;
	}

	public void DisableInput()
	{
		skater.controllable = false;
	}

	public void SpawnSimpleScoreCounter(int points)
	{
		SimpleScore score = (Instantiate(Resources.Load("Prefabs/SimpleScore")) as GameObject).GetComponent<SimpleScore>();
		score.initialScoreValue = 0;
		score.SetScore(points, true);
		score.SetPosition(transform.position, new Vector3(0, 3, 0));
	}

	private void OnTriggerEnter(Collider other)
	{
		// FallTrigger is a CrashTrigger, so it is tested first.
		if (other.GetComponent<FallTrigger>())
			skater.Fall();
		else if (other.GetComponent<CrashTrigger>() || other.GetComponent<ObstacleTrigger>())
			skater.Crash();
		else if (other.GetComponent<LevelEndTrigger>())
		{
			Win();
			UnityHelpers.FindObjectOfType<TimerBehaviour>().StopTimer();
		}
		else if (other.GetComponent<SurfaceTrigger>())
			other.GetComponent<SurfaceTrigger>().OnSkaterEnter(skater);
		else if (other.GetComponent<SpawnTrigger>())
			other.transform.parent.GetComponentInChildren<Animation>().Play();
		else if (other.name.Contains("SpawnPoint"))
			lastRespawnPoint = other.transform.position;
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.GetComponent<SurfaceTrigger>())
			other.GetComponent<SurfaceTrigger>().OnSkaterStay(skater);
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.GetComponent<CrashCollide>() || collision.collider.GetComponent<ObstacleCollide>())
			skater.Crash();
	}

	/// <summary>
	/// A jump starts the trick score, which stays with the skater through further jumps and grinds
	/// until it lands or crashes.
	/// </summary>
	private void OnSkaterJumps()
	{
		if (!trickScore)
			trickScore = (Instantiate(Resources.Load("Prefabs/PlayerAttachedScore")) as GameObject).GetComponent<PlayerAttachedScore>();
	}

	private void OnSkaterFinishesMove()
	{
		DetachTrickScore(true);
	}

	private void OnMoveChange(AMove move)
	{
		if (move is GrindMove)
			Instantiate(Resources.Load("Prefabs/GrindScore"));
		else if (move is CrashMove)
			DetachTrickScore(false);
	}

	private void DetachTrickScore(bool addScore)
	{
		if (trickScore)
			trickScore.DetachScore(addScore);
		trickScore = null;
	}
}
