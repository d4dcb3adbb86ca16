/*
 * Takes two seconds off the level timer on start. It shows "+2s" if the timer runs backwards,
 * otherwise "-2s".
 */
using UnityEngine;

public class TimeBonusEffect : AItemEffect
{	
	private TimerBehaviour timer;
	private float TIMER_REDUCTION = 2;
	
	public override void OnStart ()
	{
		timer = UnityHelpers.FindObjectOfType<TimerBehaviour>();
		if(timer)
		{
			timer.ReduceTime(TIMER_REDUCTION);
			if(timer.IsBackwards())
			{
				NotifyUserBehaviour.Notify("+2s");
			}
			else
			{
				NotifyUserBehaviour.Notify("-2s");
			}
		}
	}
}
