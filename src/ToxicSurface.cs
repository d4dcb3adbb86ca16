using UnityEngine;
using System.Collections;

public class ToxicSurface : SurfaceTrigger {
	
	public static float PARALYZE_TIME = 2.0f;
	
	public override void OnSkaterEnter(ASkater skater) {
		skater.controllable = false;
		// A new entry restarts the timer, so the paralysis lasts from the latest entry.
		StopAllCoroutines();
		StartCoroutine(StopParalyze(skater));
	}
	
	IEnumerator StopParalyze(ASkater skater) {
		yield return new WaitForSeconds(PARALYZE_TIME);
		skater.controllable = true;
	}
}
