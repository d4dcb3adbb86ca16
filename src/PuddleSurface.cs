/*
 * Each stay callback multiplies the skater's velocity by speedMod, 0.95 removing five percent.
 */
using UnityEngine;

public class PuddleSurface : SurfaceTrigger {
	
	public float speedMod = 0.95f;
	
	public override void OnSkaterStay(ASkater skater) {
		skater.Velocity = skater.Velocity * speedMod;
	}
}
