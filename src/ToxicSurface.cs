using UnityEngine;
using System.Collections;

public class ToxicSurface : SurfaceTrigger {
	
	public static float PARALYZE_TIME = 2.0f;
	
	public override void OnSkaterEnter(ASkater skater) {
		skater.controllable = false;
		// Each entry starts its own coroutine, so an earlier timer can restore control before a
		// later one ends.
		StartCoroutine(StopParalyze(skater));
	}
	
	IEnumerator StopParalyze(ASkater skater) {
		yield return new WaitForSeconds(PARALYZE_TIME);
		skater.controllable = true;
	}
}
