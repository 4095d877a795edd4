/*
 * Moves a point toward a moving target with lag and look-ahead, and returns the new point on each
 * Update call. The object keeps the last target, the current position and the current velocity
 * between calls. Each call estimates the target's velocity from its last two samples, aims at
 * where the target would be `prediction` seconds ahead, and eases the velocity toward that aim.
 * The reset overload snaps all state to the target instead.
 */
using UnityEngine;

public class SmoothFollower {
	
	private Vector3 targetPosition;
	private Vector3 position;
	private Vector3 velocity;
	private float smoothingTime;
	private float prediction;

	/// <summary>
	/// Prediction defaults to 1, so the aim point is one second of estimated target motion ahead.
	/// </summary>
	public SmoothFollower(float smoothingTime){
		this.targetPosition = Vector3.zero;
		this.position = Vector3.zero;
		this.velocity = Vector3.zero;
		this.smoothingTime = smoothingTime;
		this.prediction = 1.0f;
	}

	public SmoothFollower(float smoothingTime, float prediction){
		this.targetPosition = Vector3.zero;
		this.position = Vector3.zero;
		this.velocity = Vector3.zero;
		this.smoothingTime = smoothingTime;
		this.prediction = prediction;
	}
	
	/// <summary>
	/// deltaTime must be above zero, because it divides the displacement; zero gives infinite or
	/// NaN values. The first call measures the jump from the origin, so calling with reset true
	/// first avoids a spurious velocity.
	/// </summary>
	public Vector3 Update(Vector3 targetPositionNew, float deltaTime){
		Vector3 velocityTargetEst = (targetPositionNew - this.targetPosition) / deltaTime;
		this.targetPosition = targetPositionNew;

		// timeFac caps at 1. For example, smoothingTime 0.5 and deltaTime 0.1 give 0.2, so the new
		// velocity keeps 80% of the old one plus 20% of the offset to the aim point.
		float timeFac = Mathf.Min(1.0f, deltaTime / this.smoothingTime);
		this.velocity = this.velocity * (1.0f - timeFac) + (this.targetPosition + velocityTargetEst * this.prediction - this.position) * timeFac;
		this.position += this.velocity * deltaTime;

		return this.position;
	}

	public Vector3 Update(Vector3 targetPositionNew, float deltaTime, bool reset){
		if (reset) {
			this.targetPosition = targetPositionNew;
			this.position = targetPositionNew;
			this.velocity = Vector3.zero;
			return this.position;
		} else {
			return this.Update(targetPositionNew, deltaTime);
		}
	}

	public Vector3 GetPosition(){
		return this.position;
	}

	public Vector3 GetVelocity(){
		return this.velocity;
	}

}
