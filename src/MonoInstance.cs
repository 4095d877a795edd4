using UnityEngine;

/// <summary>
/// The scene's instance of T, registered by Awake. Subclasses with their own Awake call base.Awake().
/// </summary>
public class MonoInstance<T> : MonoBehaviour where T : MonoInstance<T> {

	private static T instance;

	public static T Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// True while an instance is registered and not destroyed.
	/// </summary>
	public static bool HasInstance {
		get {
			return instance != null;
		}
	}

	protected void Awake() {
		instance = (T)this;
	}
}
