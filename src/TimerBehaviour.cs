/*
 * Game clock advanced in FixedUpdate. It counts up from zero, or down from a set value after
 * SetBackwards, until StopTimer freezes it. Expired reports when the time is zero or below.
 */
using System;
using UnityEngine;



public class TimerBehaviour:MonoBehaviour {
	
	private float time = 0.0f;
	private bool frozenTimer = false;
	private bool backwards = false;

	void Awake(){
		Reset();
	}

	void FixedUpdate () 
	{
		if(!frozenTimer && time < 5999){ // max 99:59:XY
            if (!backwards)
            {
                time += Time.fixedDeltaTime;
            }
            else
            {
                time -= Time.fixedDeltaTime;
            }
		}
	}


	/// <summary>
	/// Does not clear backwards mode, so a countdown timer reset to 0 reads as expired.
	/// </summary>
	public void Reset()
	{
		frozenTimer = false;
		time = 0.0f;
	}
	
	public float GetTime()
	{
		return time;
	}
	
	public void StopTimer()
	{
		frozenTimer = true;
	}

    public void SetBackwards(float seconds)
    {
        backwards = true;
        time = seconds;
    }

    public void ReduceTime(float seconds)
    {
        // When counting down this adds seconds, and when counting up it subtracts them; the result
        // is clamped at 0, e.g. 10 s minus 15 gives 0.
        if (backwards)
        {
            time += seconds;
        }
        else
        {
            time -= seconds;
        }

        if (time < 0.0f)
        {
            time = 0.0f;
        }
    }

    public bool IsBackwards()
    {
        return backwards;
    }

    public int GetSeconds()
    {
        // E.g. 125.7 s gives 5 here and 2 from GetMinutes.
        return Convert.ToInt32(Math.Floor(time % 60));
    }

    public int GetMinutes()
    {
        return Convert.ToInt32(Math.Floor(time / 60));
    }

    public int GetTimeInSeconds()
    {
        return Convert.ToInt32(Math.Floor(time));
    }

    public bool Expired()
    {
        return time <= 0;
    }
}
