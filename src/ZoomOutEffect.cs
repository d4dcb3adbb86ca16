/*
 * Sets the main camera's orthoDistanceScale to 1.4 for 3.5 seconds. It restores the value saved at
 * start when the countdown ends or the effect sleeps.
 */
using UnityEngine;

public class ZoomOutEffect : AItemEffect
{
	private static float EFFECT_TIME = 3.5f;
	private static float oldDistanceScale = 2.8f;
	
	private GameObject main_camera;
	/// <summary>
	/// Static and shared by every instance, so a refresh on a new component adds 3.5 seconds to the
	/// running countdown.
	/// </summary>
	private static float time = 0;
	
	public override void OnStart ()
	{
		main_camera = GameObject.Find("Main Camera");
		
		// If no object named Main Camera exists, only the timer runs and the camera is left
		// untouched.
		if(main_camera != null)
		{
			var foll = main_camera.GetComponent<FollowerCam>();
			oldDistanceScale = foll.orthoDistanceScale;
			foll.orthoDistanceScale = 1.4f;
		}
		time = EFFECT_TIME;
	}
	
	public override void OnFinished()
	{
		time = 0;
		
		if(main_camera != null)
		{
			var foll = main_camera.GetComponent<FollowerCam>();
			foll.orthoDistanceScale = oldDistanceScale;
		}
		
		base.OnFinished ();
	}
	
	public override void Sleep ()
	{
		time = 0;
		if(main_camera != null)
		{
			var foll = main_camera.GetComponent<FollowerCam>();
			foll.orthoDistanceScale = oldDistanceScale;
		}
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
