using UnityEngine;

/// <summary>
/// One live instance per type: the scene's own, else one made on a new GameObject named after T.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {

	private static T instance;

	public static T Instance {
		get {
			// A destroyed instance compares equal to null, so it is looked up again.
			if (instance == null) {
				instance = FindObjectOfType<T>();
				if (instance == null) {
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
