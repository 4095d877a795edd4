using UnityEngine;
using System;

/// <summary>
/// A car's hit points, taken from its CarManager's parameter.Toughness. OnDead is raised once,
/// when HP reaches zero.
/// </summary>
public class DamageManager : MonoBehaviour {

	public Action<Transform> OnDead = (Transform target) => {};

	private bool isSetup = false;

	public float HP { get; private set; }
	public float MaxHP { get; private set; }
	public bool IsDead { get; private set; }

	void Start () {
		if (!isSetup) {
			Setup ();
		}
	}

	// Full HP from the car's toughness.
	public void Setup () {
		MaxHP = GetComponent<CarManager>().parameter.Toughness;
		HP = MaxHP;
		IsDead = false;
		isSetup = true;
	}

	// The defense of the car's block nearest the point is taken off the damage.
	public void ApplyDamageAtPoint (float damage, Vector3 point) {
		if (IsDead) {
			return;
		}
		damage = Mathf.Max (0f, damage - GetComponent<CarManager>().GetDefenseAt (point));
		HP = Mathf.Max (0f, HP - damage);
		if (HP <= 0f) {
			IsDead = true;
			OnDead (transform);
		}
	}
}
