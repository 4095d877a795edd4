using UnityEngine;

/// <summary>
/// Tyre smoke and skid sound of one wheel.
/// </summary>
public class WheelEffects : MonoBehaviour {

	// True while a skid sound plays; the game starts none, so it stays false.
	public bool PlayingAudio { get; private set; }

	public void EmitTyreSmoke (int count) {
		ParticleSystem smoke = GetComponent<ParticleSystem>();
		if (smoke != null) {
			smoke.Emit (count);
		}
	}
}
