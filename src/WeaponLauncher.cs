using UnityEngine;
using System.Collections;

/// <summary>
/// A weapon block's launcher. Each shot takes one round from the magazine; an empty magazine
/// reloads for reloadTime seconds of game time.
/// </summary>
public class WeaponLauncher : MonoBehaviour {

	public enum WEAPON_TYPE {
		MACHINEGUN,
		ROCKETLAUNCHER
	}

	public WEAPON_TYPE weaponType = WEAPON_TYPE.MACHINEGUN;
	public float shootingLag = 0.1f;
	public int magazineSize = 30;
	public float reloadTime = 2f;

	public float ShootingLag { get { return shootingLag; } }
	public int Ammo { get; private set; }
	public bool Reloading { get; private set; }

	void Awake () {
		Ammo = magazineSize;
	}

	// Fires one shot after lag seconds, at once when lag <= 0.
	public void ShootWithLag (float lag) {
		if (lag <= 0f) {
			Shoot ();
		}
		else {
			StartCoroutine (ShootAfter (lag));
		}
	}

	private IEnumerator ShootAfter (float lag) {
		yield return new WaitForSeconds(lag);
		Shoot ();
	}

	private void Shoot () {
		if (Reloading || Ammo <= 0) {
			return;
		}
		Ammo--;
		if (Ammo == 0) {
			StartCoroutine (Reload ());
		}
	}

	private IEnumerator Reload () {
		Reloading = true;
		yield return new WaitForSeconds(reloadTime);
		Ammo = magazineSize;
		Reloading = false;
	}
}
