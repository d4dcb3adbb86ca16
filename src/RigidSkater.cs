using System.Collections;
using UnityEngine;

/// <summary>
/// The skater driven by its rigidbody.
/// </summary>
public class RigidSkater : ASkater
{
	/// <summary>
	/// Set by the trigger messages of a rail, cleared after each fixed step has read it.
	/// </summary>
	private bool overRail;

	public override Vector3 Velocity
	{
		get { return rigidbody.velocity; }
		set { rigidbody.velocity = value; }
	}

	public override float DistanceToGround
	{
		get
		{
			RaycastHit hit;
			return Physics.Raycast(transform.position, Vector3.down, out hit) ? hit.distance : Mathf.Infinity;
		}
	}

	public override bool WillGrind
	{
		get { return overRail; }
	}

	/// <summary>
	/// Over a rail: inside its trigger, with the skater's feet (its origin) above the trigger's middle.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		if ((other.GetComponent<Grind>() || other.GetComponent<GrindInTrigger>()) && transform.position.y > other.bounds.center.y)
			overRail = true;
	}

	public override void Accelerate(AccelerationMove move)
	{
		RaycastHit hit;
		// Pushes along the ground below: a flat ground's normal (0, 1, 0) gives +x.
		if (IsOnGround && Velocity.magnitude < maxSpeed && Physics.Raycast(transform.position, Vector3.down, out hit))
			rigidbody.AddForce(Vector3.Cross(hit.normal, Vector3.forward) * accelerationPower, ForceMode.Acceleration);
	}

	public override IEnumerator Jump(JumpMove move)
	{
		yield return new WaitForSeconds(move.delay);
		// The faster the skater, the higher the jump: standing gives minJumpPower, maxSpeed gives
		// maxJumpPower.
		float power = Mathf.Lerp(minJumpPower, maxJumpPower, Speed / maxSpeed) * move.heightFactor;
		rigidbody.AddForce(new Vector3(move.addAcceleration, power, 0), ForceMode.VelocityChange);
	}

	protected override void InAirBalancing()
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.identity, dexterity * Time.fixedDeltaTime);
	}

	public override void FixedUpdate()
	{
		isOnGround = frontWheels.GetComponent<ASkaterWheel>().IsOnGround || backWheels.GetComponent<ASkaterWheel>().IsOnGround;
		base.FixedUpdate();
		// The rail is a trigger, so the skater is held on it while grinding, and leaves it into the air
		// where it ends.
		if (Moves.Current is GrindMove && WillGrind)
		{
			Velocity = new Vector3(Velocity.x, 0, 0);
			rigidbody.AddForce(-Physics.gravity, ForceMode.Acceleration);
		}
		else if (Moves.Current is GrindMove)
			Moves.ChangeTo("air");
		// The board slows by its friction on the ground while the skater does not accelerate, down to rest.
		float friction = boardFriction * Time.fixedDeltaTime;
		if (IsOnGround && !Accelerates)
			Velocity -= new Vector3(Mathf.Clamp(Velocity.x, -friction, friction), 0, 0);
		overRail = false;
	}
}
