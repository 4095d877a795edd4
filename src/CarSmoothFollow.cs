using UnityEngine;

/// <summary>
/// Camera that trails a car: it eases toward a point behind and above the target and looks at it.
/// </summary>
public class CarSmoothFollow : MonoBehaviour {

	public float distance = 8f;
	public float height = 3f;
	public float smoothingTime = 0.5f;

	private Transform target;
	private SmoothFollower follower;

	public void SetTarget(Transform target) {
		this.target = target;
	}

	/// <summary>
	/// Snaps behind the target at once; following starts again from rest.
	/// </summary>
	public void MoveToTarget() {
		if (target == null) {
			return;
		}
		follower = new SmoothFollower(smoothingTime);
		transform.position = follower.Update(GoalPosition(), Time.deltaTime, true);
		transform.LookAt(target);
	}

	void LateUpdate() {
		// A zero step (paused game) would make SmoothFollower's velocity estimate infinite.
		if (target == null || Time.deltaTime <= 0f) {
			return;
		}
		if (follower == null) {
			MoveToTarget();
			return;
		}
		transform.position = follower.Update(GoalPosition(), Time.deltaTime);
		transform.LookAt(target);
	}

	private Vector3 GoalPosition() {
		return target.position - target.forward * distance + Vector3.up * height;
	}
}
