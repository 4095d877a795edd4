// Stand-in for the plug-ins' singleton bases (Stan's Assets SA_Singleton and ISN_Singleton).
using UnityEngine;

// Finds the live T in the scene, else makes it on a new GameObject named after T, kept through level loads.
static class SingletonLookup {
	public static T Get<T>(ref T cached) where T : MonoBehaviour {
		if (cached == null) {
			cached = Object.FindObjectOfType<T>();
			if (cached == null) {
				cached = new GameObject(typeof(T).Name).AddComponent<T>();
				Object.DontDestroyOnLoad(cached);
			}
		}
		return cached;
	}
}

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T _instance;

	public static T Instance { get { return SingletonLookup.Get(ref _instance); } }
	public static T instance { get { return Instance; } }
	// True while an instance has been reached and is not destroyed.
	public static bool HasInstance { get { return _instance != null; } }
}

public class ISN_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T _instance;

	public static T Instance { get { return SingletonLookup.Get(ref _instance); } }
	public static T instance { get { return Instance; } }
	public static bool HasInstance { get { return _instance != null; } }
}
