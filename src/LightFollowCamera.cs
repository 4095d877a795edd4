using UnityEngine;

public class LightFollowCamera : MonoBehaviour {
	public Transform target;
	public float distance = 100f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Puts the light on the line from the origin through the target, at a fixed distance. A
		// target at the origin gives a zero vector, which puts the light at the origin.
		transform.position = target.position.normalized * distance;
		transform.rotation = target.rotation;
	}
}
