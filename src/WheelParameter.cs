/*
 * Component that only holds public wheel and suspension numbers with defaults, editable in the
 * Unity Inspector.
 */
using UnityEngine;

public class WheelParameter : MonoBehaviour {
	public float forceAppPointDistance;
	public float wheelDumpingRate = 0.25f;
	public float suspensionDistance = 0.05f;
	public int suspensionSpring = 35000;
	public int suspensionDumper = 4500;
	public float suspensionTargetPosition = 0.5f;
}
