/*
 * Raises the score multiplier for five seconds, counting the time down in Update. Finishing or
 * sleeping lowers the multiplier again.
 */
using UnityEngine;

public class ScoreMultipliersEffect : AItemEffect
{
	ScoreCounter score;
	
	private static float EFFECT_TIME = 5f;
	/// <summary>
	/// Static, so every instance shares it; a refresh on a new component adds five seconds to the
	/// running countdown.
	/// </summary>
	private static float time = 0;
	
	public override void OnStart ()
	{
		score = UnityHelpers.FindObjectOfType<ScoreCounter>();
		time = EFFECT_TIME;
		score.IncreaseMultiplier();
	}
	
	public override void OnFinished()
	{
		score.DecreaseMultiplier();
		time = 0;
		base.OnFinished ();
	}
	
	public override void Sleep ()
	{
		score.DecreaseMultiplier();
		time = 0;
		base.Sleep();
	}
	
	public override void Update ()
	{
		time -= Time.deltaTime;
		base.Update();
	}
	
	protected override bool IsFinished ()
	{
		return time <= 0;
	}
	
	public override void OnRefreshEffect ()
	{
		time += EFFECT_TIME;
	}
}
