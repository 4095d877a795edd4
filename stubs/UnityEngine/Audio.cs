// Stand-in for the Unity engine: audio clips and sources (playing logs a line) and particle systems (counting only).
namespace UnityEngine {
	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public float volume { get; set; } = 1f;

		public void Play() { Log(clip); }
		public void PlayOneShot(AudioClip clip) { Log(clip); }

		static void Log(AudioClip clip) { Debug.Log("Play: " + (clip != null ? clip.name : "")); }
	}

	public class ParticleSystem : Component {
		public int particleCount { get; private set; }

		public void Emit(int count) { particleCount += count; }
	}
}
