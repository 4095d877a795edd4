/*
 * Connects a car's damage and flip events to one status callback, fires its weapon launchers under
 * per-type caps, and turns collisions with the opposing side into damage. Setup is lazy: Update
 * calls SetupAll until it has run, which caches the sibling CarController and DamageManager and
 * subscribes to their events; OnDisable unsubscribes. Launchers are registered through
 * AddWeaponLauncher and fired in that order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CarManager : MonoBehaviour {

	/// <summary>
	/// Per-call limits: one Shoot call starts at most 6 machine guns and 2 rocket launchers, and
	/// the single-type shoot methods use the same limits.
	/// </summary>
	public const int MaxSimultaneousMachineGunFire = 6;
	public const int MaxSimultaneousRocketFire = 2;

	public Transform bodyRoot;
	public Transform centerOfCar;
	public Transform centerOfMassObject;
	public Rigidbody bodyRigidbody;
	public CarAudio carAudio;

	public Vector3 size;
	public float mass;
	public Vector3 center;
	public Vector3 centerOfMass;
	public float heightUnder;

	public CarParameter parameter;

	private List<Transform> weapons = new List<Transform>();
	private List<WeaponLauncher> weaponLaunchers = new List<WeaponLauncher> ();

	private CarController carController;
	private DamageManager damageManager;

	public int tier;
	private bool isSetup = false;

	private LayerMask blockLayerMask;

	public enum StatusEvent {
		NONE = -1,
		DEAD = 0,
		WEAPON_RELOADING,
		WEAPON_AMMO_OUT,
		SHOOT_NO_WEAPON_TYPE,
		FLIPPED
	}
	
	/// <summary>
	/// Starts as an empty lambda so it can be invoked without a null check; add handlers with +=.
	/// </summary>
	public Action<Transform, StatusEvent> OnEventFired = 
		(Transform target, StatusEvent statusEvent) => {};
	
	public List<WeaponLauncher> WeaponLaunchers {
		get {
			return weaponLaunchers;
		}
	}

	/// <summary>
	/// Each call adds another subscription, which is why OnDisable clears isSetup so that
	/// subscribes and unsubscribes stay paired.
	/// </summary>
	public void SetupAll() {
		carController = gameObject.GetComponent<CarController>();
		damageManager = gameObject.GetComponent<DamageManager>();

		damageManager.OnDead += HandleCarDead;
		carController.Flipped += HandleCarFlipped;
		blockLayerMask = 1 << LayerMask.NameToLayer("Block");
		isSetup = true;
	}
	
	private void OnDisable() {
		if (damageManager) {
			damageManager.OnDead -= HandleCarDead;
		}
		if (carController) {
			carController.Flipped -= HandleCarFlipped;
		}
		// The next Update subscribes again.
		isSetup = false;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (!isSetup) {
			SetupAll ();
		}
	}

	// 특정 월드 좌표에서 가장 가까운 블록 찾기
	public Block FindBlockAt(Vector3 point) {
		// Works in bodyRoot's local space, so only direct children of bodyRoot are candidates; the
		// nearest wins and ties keep the earlier child.
		Vector3 pointAttachedBody = bodyRoot.InverseTransformPoint (point);

		float minDistance = float.MaxValue;
		Transform resultTransform = null;
		foreach (Transform blockTransform in bodyRoot) {
			float dist = Vector3.Distance (blockTransform.localPosition, pointAttachedBody);
			if (minDistance > dist) {
				minDistance = dist;
				resultTransform = blockTransform;
			}
		}
		return resultTransform.GetComponent<Block>();
	}

	// point에서 가장 가까운 레벨 1 블록의 defense 반환
	public float GetDefenseAt(Vector3 point) {
		// Level 1 Block
		float minDist = float.MaxValue;
		float resultDefense = 0f;

		// level 1 calc && return
		var hitColliders = Physics.OverlapSphere(point, BlockHelper.ATOMICITY * 2f, blockLayerMask);
		// The wider radius of 4 atomicity units is tried only when the first sphere hits nothing;
		// if it hits colliders but none has a Block, 0 is returned without widening.
		if (hitColliders.Length > 0) {
			foreach (Collider c in hitColliders) {
				Block block = c.gameObject.GetComponent<Block>();
				if (block != null) {
					float dist = Vector3.Distance(c.transform.position, point);
					if (minDist > dist) {
						minDist = dist;
						resultDefense = block.defense;
					}
				}
			}
		}
		else { // level 0 calc && return
			var hitSmallColliders = Physics.OverlapSphere(point, BlockHelper.ATOMICITY * 4f, blockLayerMask);
			if (hitSmallColliders.Length > 0) {
				foreach (Collider c in hitSmallColliders) {
					Block block = c.gameObject.GetComponent<Block>();
					if (block != null) {
						float dist = Vector3.Distance(c.transform.position, point);
						if (minDist > dist) {
							minDist = dist;
							resultDefense = block.defense;
						}
					}
				}
			}
		}
		return resultDefense;
	}

	public void AddWeaponLauncher (WeaponLauncher launcher) {
		weaponLaunchers.Add (launcher);
	}

	public void Shoot() {
		// Nothing fires before SetupAll has cached the DamageManager or after the car has died.
		if (damageManager == null || damageManager.IsDead) {
			return;
		}

		int machineGunCount = 0;
		int rocketLauncherCount = 0;

		// Launchers fire in list order. Reloading ones raise WEAPON_RELOADING and do not count
		// toward a cap. A launcher whose type reached its cap is skipped; other types still fire.
		foreach (WeaponLauncher launcher in weaponLaunchers) {
			
			if (launcher.Reloading) {
				OnEventFired (transform, StatusEvent.WEAPON_RELOADING);
				continue;
			}
			
			// Types other than these two have no cap.
			if (launcher.weaponType == WeaponLauncher.WEAPON_TYPE.MACHINEGUN) {
				if (machineGunCount >= CarManager.MaxSimultaneousMachineGunFire) {
					continue;
				}

				machineGunCount++;
			}
			else if (launcher.weaponType == WeaponLauncher.WEAPON_TYPE.ROCKETLAUNCHER) {
				if (rocketLauncherCount >= CarManager.MaxSimultaneousRocketFire) {
					continue;
				}
				
				rocketLauncherCount++;
			}

			float lag = launcher.ShootingLag;
			launcher.ShootWithLag(lag);			
		}
	}

	public void ShootMachineguns(float boostTime = 0f) {
		if (damageManager == null || damageManager.IsDead) {
			return;
		}

		int machineGunCount = 0;

		foreach (WeaponLauncher launcher in weaponLaunchers) {
			// Unlike Shoot, reaching the cap ends the loop, so later launchers are not checked for
			// reloading at all.
			if (machineGunCount >= CarManager.MaxSimultaneousMachineGunFire) {
				break;
			}

			if (launcher.weaponType != WeaponLauncher.WEAPON_TYPE.MACHINEGUN) {
				continue;
			}
			
			if (launcher.Reloading) {
				OnEventFired (transform, StatusEvent.WEAPON_RELOADING);
				continue;
			}

			// The boost shortens lag but never below zero: lag 0.3 with boost 0.5 gives 0, and
			// with boost 0.1 gives 0.2.
			float lag = Mathf.Max(0f, launcher.ShootingLag - boostTime);
			launcher.ShootWithLag(lag);	
			
			machineGunCount++;
		}
	}

	public void ShootRocketLaunchers(float boostTime = 0f) {
		if (damageManager == null || damageManager.IsDead) {
			return;
		}
		
		int rocketLauncherCount = 0;
		
		foreach (WeaponLauncher launcher in weaponLaunchers) {
			if (rocketLauncherCount >= CarManager.MaxSimultaneousRocketFire) {
				break;
			}
			
			if (launcher.weaponType != WeaponLauncher.WEAPON_TYPE.ROCKETLAUNCHER) {
				continue;
			}

			if (launcher.Reloading) {
				OnEventFired (transform, StatusEvent.WEAPON_RELOADING);
				continue;
			}

			float lag = Mathf.Max(0f, launcher.ShootingLag - boostTime);
			launcher.ShootWithLag(lag);	
			
			rocketLauncherCount++;
		}
	}
	
	public void HandleCarDead(Transform target) {
		OnEventFired (target, StatusEvent.DEAD);
	}
	
	public void HandleCarFlipped(Transform target) {
		OnEventFired (target, StatusEvent.FLIPPED);
	}

	void OnCollisionEnter (Collision collision) {
		// No collision damage happens before SetupAll has run.
		if (!isSetup) {
			return;
		}

		// A Player-tagged car treats Enemy as its opponent; a car with any other tag treats Player
		// as its opponent. Impact speed is capped at 20 and hits under 5 are ignored.
		string opponentTag = gameObject.tag == "Player" ? "Enemy" : "Player";		
		float minRelativeVelocity = Mathf.Min(collision.relativeVelocity.magnitude, 20f);

		if (minRelativeVelocity < 5f) { return; }
		if (collision.transform.root.gameObject.tag == "Particle") { return; }
		if (collision.transform.tag == "Terrain") { return; }
		// Tags are read from the hit object itself, while damage goes to the root of the
		// collider's hierarchy.
		if (collision.transform.tag != opponentTag) { return; }

		float myImpactForce = minRelativeVelocity * mass;
		Transform target = collision.collider.transform.root;

		DamageManager dm = target.GetComponent<DamageManager>();
		CarManager cm = target.GetComponent<CarManager>();

		float targetMass = 1f;
		if (cm) {
			targetMass = cm.mass;
		}
		else if (target.GetComponent<Rigidbody>()) {
			targetMass = target.GetComponent<Rigidbody>().mass;
		}

		float targetImpactForce = minRelativeVelocity * targetMass;

		// Only this car's mass counts: speed 12 and mass 1500 give floor(18000 / 1000) = 18, and
		// speed 30 is clamped to 20, giving 30. The damage lands at the first contact point, and
		// only when the root has a DamageManager.
		int damage = Mathf.FloorToInt (myImpactForce / 1000f);
		ContactPoint hitPoint = collision.contacts [0];

		if (dm) {
			dm.ApplyDamageAtPoint (damage, hitPoint.point);
		}
	}
}
