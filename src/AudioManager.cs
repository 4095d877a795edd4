using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoSingleton<AudioManager> {

	public List<AudioClip> clips = new List<AudioClip>();

	/// <summary>
	/// Plays the clip of that name once through this object's AudioSource (added when missing).
	/// </summary>
	public void Play(string name) {
		AudioClip clip = clips.Find(c => c != null && c.name == name);
		if (clip == null) {
			Debug.LogWarning("AudioManager: no clip named " + name);
			return;
		}
		AudioSource source = GetComponent<AudioSource>();
		if (source == null) {
			source = gameObject.AddComponent<AudioSource>();
		}
		source.PlayOneShot(clip);
	}
}
