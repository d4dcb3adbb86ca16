using UnityEngine;

[ExecuteInEditMode]
public class FollowerCam : MonoBehaviour {


    [HideInInspector]
    public CamTarget target;
    public float stiffness = 3f;

    public float orthoDistanceScale = 5f;

    // Use this for initialization
    public void Start() {
        SnapToTarget();
        Application.targetFrameRate = 80;
    }

    public virtual Vector3 CalculateGoalPosition(bool snap) {
        // With no target the camera stays put.
        if (target == null) return transform.position; // do not change anything

        float z = transform.position.z; // ignore Z axis since we're moving in a 2D environment where this value is fixed

        Vector3 velocity = Vector3.zero;
        if (target.rigidbody != null) {
            velocity = target.rigidbody.velocity;
        }

        // Calculate the target distance from the velocity
        float distance = target.defaultDistance + velocity.magnitude * target.distanceModifier;
        // Example: default 10, speed 8, modifier 1 gives 18, kept within 5..20.
        distance = Mathf.Clamp(distance, target.minDistance, target.maxDistance);

        // Calculate the position to look at with the velocity
        
        Vector3 lookAhead = velocity * target.velocityLookAhead;
        // Look-ahead only goes forward and up; negative velocity gives zero.
        lookAhead.x = Mathf.Clamp(lookAhead.x, 0f, target.maxLookAhead.x);
        lookAhead.y = Mathf.Clamp(lookAhead.y, 0f, target.maxLookAhead.y);

        // Calculate the position coordinates for the new frame.
		Vector3 goalPos = new Vector3(0, target.heightOffset, -distance) + target.transform.position +
                               lookAhead * distance / target.defaultDistance;

        // Smoothly zoom when using the orthogonal camera
        if(camera.isOrthoGraphic) {
            if (!snap) {
                float goalZoom = distance / orthoDistanceScale;
				// Higher stiffness zooms faster; stiffness 3 gives 27 times deltaTime per frame.
				camera.orthographicSize = Mathf.SmoothStep(camera.orthographicSize, goalZoom, Time.deltaTime * Mathf.Pow(stiffness, 3f));
			} else {
                camera.orthographicSize = distance / orthoDistanceScale;
            }
        }

        goalPos = new Vector3(goalPos.x, goalPos.y, z);
        return goalPos;
    }

    public virtual Vector3 CalculateGoalPosition() {
        return CalculateGoalPosition(false);
    }

    public virtual void MoveToPosition(Vector3 position) {
        // Without a rigidbody a unit vector is used, adding a small fixed catch-up term.
        Vector3 vel = Vector3.one;
        if (target != null && target.rigidbody != null) {
            vel = target.rigidbody.velocity;
        }
        Vector3 delta = position - transform.position;
        // Far offsets catch up faster: each 30 units of distance multiplies the rate by 1.5.
        float base_time = Time.deltaTime * stiffness * Mathf.Pow(1.5f, delta.magnitude/30f);
        Vector3 goal = Vector3.Lerp(transform.position, position, base_time + vel.magnitude / 900);
        transform.position = goal;
    }

    public virtual void SnapToTarget() {
        // Jumps straight to the goal, including the zoom, with no smoothing.
        transform.position = CalculateGoalPosition(true);
    }
    
    // Update is called once per frame
     public virtual void LateUpdate() {
         StatsWindowExtensions.updateStats(stiffness.ToString(), "Stiffness");
         if (target != null) {
            MoveToPosition(CalculateGoalPosition());
         }
    }
}
