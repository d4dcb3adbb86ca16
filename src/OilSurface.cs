/*
 * Each stay callback multiplies the skater's velocity by speedMod, 1.03 adding three percent.
 */
using UnityEngine;

public class OilSurface : SurfaceTrigger {
	
	public float speedMod = 1.03f;
	
	public override void OnSkaterStay(ASkater skater) {
		skater.Velocity = skater.Velocity * speedMod;
	}
}
