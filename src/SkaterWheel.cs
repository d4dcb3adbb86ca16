using UnityEngine;

/// <summary>
/// A wheel touches the ground when a solid collider lies within distance below it.
/// </summary>
public class SkaterWheel : ASkaterWheel
{
	public float distance = 0.3f;

	public override bool IsOnGround
	{
		get
		{
			foreach (RaycastHit hit in Physics.RaycastAll(transform.position, Vector3.down, distance))
			{
				if (!hit.collider.isTrigger)
					return true;
			}
			return false;
		}
	}
}
