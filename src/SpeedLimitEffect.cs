/*
 * Raises the skater's maximum speed from 8 to 16 for five seconds. When the countdown ends, or the
 * effect sleeps, it sets the speed back to 8.
 */
using UnityEngine;

public class SpeedLimitEffect : AItemEffect
{
	private static float EFFECT_TIME = 5;
	
	private RigidSkater skater;
	/// <summary>
	/// Static and shared by every instance, so a refresh on a new component extends the running
	/// countdown.
	/// </summary>
	private static float time = 0;
	
	public override void OnStart ()
	{
		skater = UnityHelpers.FindObjectOfType<RigidSkater>();
		time = EFFECT_TIME;
		skater.maxSpeed = 16;
	}
	
	public override void OnFinished()
	{
		skater.maxSpeed = 8;
		time = 0;
		base.OnFinished ();
	}
	
	public override void Sleep ()
	{
		skater.maxSpeed = 8;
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
