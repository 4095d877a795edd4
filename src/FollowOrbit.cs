using UnityEngine;

/// <summary>
/// Keeps the camera on an orbit around the target at distance (held within distanceMin..distanceMax),
/// looking at it. The orbit angles start from the camera's rotation.
/// </summary>
public class FollowOrbit : MonoBehaviour {

	public Transform target;
	public float distance = 10f;
	public float distanceMin = 2f;
	public float distanceMax = 30f;

	private float angleX;
	private float angleY;

	void Start() {
		Vector3 angles = transform.eulerAngles;
		angleX = angles.y;
		angleY = angles.x;
	}

	void LateUpdate() {
		if (target == null) {
			return;
		}
		distance = Mathf.Clamp(distance, distanceMin, distanceMax);
		Quaternion rotation = Quaternion.Euler(angleY, angleX, 0f);
		transform.rotation = rotation;
		transform.position = target.position + rotation * new Vector3(0f, 0f, -distance);
	}
}
