/*
 * Counts jumps and grinding time for the skater on this object and pushes them, along with the
 * frame rate, to the stats window every frame. Jumps only rise when OnSkaterJumps is called from
 * elsewhere.
 */
using UnityEngine;


public class ScoreBehaviour : MonoBehaviour
{
	private ASkater skater;
	private int jumps;
    private float grindTime;
    private float lastTime;
	private int fps;
	private int updateFrame = 14;
	
    public void Awake ()
    {
		 skater = GetComponent<ASkater>();
    }
	
	public void OnSkaterJumps()
	{
		jumps++;
	}
	
	public void Update() 
	{
		    if(skater.Moves.Current is GrindMove)
            {
                grindTime += Time.deltaTime;
            }
		
			StatsWindowExtensions.updateStats(jumps.ToString(), "Jumps");
    		StatsWindowExtensions.updateStats(grindTime.ToString(), "GrindTime");
			StatsWindowExtensions.updateStats(calcFPS().ToString(), "FPS");
	}
	
    public int calcFPS() {
       // Only every updateFrame-th rendered frame recomputes; all other frames return the cached
       // value.
       if(Time.renderedFrameCount % updateFrame != 0) {
            return fps;
        }
        
        float delta = Time.realtimeSinceStartup;
        // Averages over updateFrame frames: if 14 frames took 0.28 s, fps = 1 / (0.28 / 14) = 50.
        float fpsF = 1 / ((delta - lastTime) / updateFrame);
        lastTime = delta;
        
        return fps = (int)Mathf.FloorToInt(fpsF);
	}
}
