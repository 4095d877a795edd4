using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps its Slider at the listened car's HP share (HP / MaxHP).
/// </summary>
public class UIHealthValueListener : MonoBehaviour {

	private DamageManager damageManager;

	public void Listen (DamageManager dm) {
		damageManager = dm;
		UpdateValue ();
	}

	void Update () {
		if (damageManager) {
			UpdateValue ();
		}
	}

	private void UpdateValue () {
		GetComponent<Slider>().value = damageManager.HP / damageManager.MaxHP;
	}
}
