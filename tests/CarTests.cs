using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CarTests {
	public CarTests () {
		Scene.Reset ();
	}

	static CarController Drive (GameObject car) {
		return car.GetComponent<CarController> ();
	}

	static WheelCollider[] Wheels (GameObject car) {
		return car.GetComponentsInChildren<WheelCollider> ();
	}

	static List<CarManager.StatusEvent> Events (GameObject car) {
		List<CarManager.StatusEvent> events = new List<CarManager.StatusEvent> ();
		car.GetComponent<CarManager> ().OnEventFired += (t, e) => events.Add (e);
		return events;
	}

	static WeaponLauncher AddLauncher (CarManager cm, int id, int i) {
		WeaponLauncher launcher = Scene.MakeBlock (id, cm.bodyRoot, new Vector3 (i, 3f, 0f), Vector3.one).GetComponent<WeaponLauncher> ();
		cm.AddWeaponLauncher (launcher);
		return launcher;
	}

	static int[] Ammo (CarManager cm) {
		return cm.WeaponLaunchers.Select (l => l.Ammo).ToArray ();
	}

	// A host delivering a hit on the other car's body to `from`.
	static void Hit (GameObject from, GameObject to, float speed, Vector3? point = null) {
		from.SendMessage ("OnCollisionEnter", new Collision (to.GetComponentsInChildren<BoxCollider> ()[0], new Vector3 (0f, 0f, speed), new ContactPoint (point ?? to.transform.position, Vector3.up)));
	}

	// Start limits thrust by mass (710 of the blocks' 1200); Brake sets the per-wheel brake torque thrust/4*1.5, motor off.
	[Fact]
	public void StartParametersAndBrake () {
		CarController c = Drive (Scene.MakeCar ());
		Assert.Equal (710f, c.Thrust);
		Assert.Equal (80f, c.MaxSpeed);
		c.Brake ();
		Assert.All (Wheels (c.gameObject), w => Assert.Equal ((266.25f, 0f), (w.brakeTorque, w.motorTorque)));
	}

	// Throttle drives forward; negative throttle brakes a forward-moving car to rest and drives a backward-rolling one backward.
	[Fact]
	public void ThrottleDrivesAndNegativeThrottleReverses () {
		CarController c = Drive (Scene.MakeCar ());
		c.throttle = 1f;
		EngineHost.Step (50);
		Assert.True (c.RelativeVelocity.z > 2f);
		c.throttle = -1f;
		EngineHost.Step (30);
		Assert.True (Mathf.Abs (c.RelativeVelocity.z) < 0.01f);
		c.GetComponent<Rigidbody> ().velocity = -0.5f * c.transform.forward;
		EngineHost.Step (50);
		Assert.True (c.RelativeVelocity.z < -2f);
	}

	// Past 1/5 of MaxSpeed the gear goes up after the 0.5 s change; Stop clears motion, throttle and gear.
	[Fact]
	public void GearsShiftUpAndStopResets () {
		CarController c = Drive (Scene.MakeCar ());
		c.throttle = 1f;
		while (c.CurrentForwardSpeed <= 16f) {
			EngineHost.Step ();
		}
		EngineHost.Step (20);
		Assert.Equal (0, c.CurrentGearNum);
		EngineHost.Step (10);
		Assert.Equal (1, c.CurrentGearNum);
		c.Stop ();
		Assert.Equal ((0f, 0f, 0), (c.CurrentSpeed, c.throttle, c.CurrentGearNum));
		Assert.All (Wheels (c.gameObject), w => Assert.Equal (0f, w.motorTorque));
	}

	// Under full throttle the speed nears but never passes MaxSpeed; a push beyond it is cut back at once.
	[Fact]
	public void SpeedIsCapped () {
		CarController c = Drive (Scene.MakeCar ());
		c.throttle = 1f;
		for (int i = 0; i < 1000; i++) {
			EngineHost.Step ();
			Assert.True (c.CurrentSpeed <= c.MaxSpeed);
		}
		Assert.True (c.CurrentSpeed > 75f);
		c.GetComponent<Rigidbody> ().velocity = c.transform.forward * 50f;
		EngineHost.Step ();
		Assert.True (c.CurrentSpeed <= c.MaxSpeed);
	}

	// Place sets a moving car on the ground at the spot and heading, at rest with the throttle off.
	[Fact]
	public void PlacePutsCarOnGround () {
		GameObject car = Scene.MakeCar ();
		CarController c = Drive (car);
		Terrain.activeTerrain.transform.position = new Vector3 (0f, 2f, 0f);
		c.throttle = 1f;
		EngineHost.Step (50);
		c.Place (new Vector3 (5f, 0f, 7f), Quaternion.Euler (0f, 90f, 0f));
		EngineHost.Step ();
		Assert.True (car.transform.position == new Vector3 (5f, 2f - car.GetComponent<CarManager> ().heightUnder, 7f));
		Assert.True (car.transform.forward == Vector3.right);
		Assert.Equal ((0f, 0f), (c.throttle, c.CurrentSpeed));
		float lowest = car.GetComponentsInChildren<Block> ().Min (b => b.model.position.y - b.model.GetComponent<Renderer> ().bounds.size.y / 2f);
		Assert.Equal (2f, lowest, 4);
	}

	// Dead = true stops the car; later frames ignore the throttle.
	[Fact]
	public void DeadCarStopsAndIgnoresThrottle () {
		GameObject car = Scene.MakeCar ();
		CarController c = Drive (car);
		c.throttle = 1f;
		EngineHost.Step (50);
		c.Dead = true;
		Vector3 at = car.transform.position;
		c.throttle = 1f;
		EngineHost.Step (50);
		Assert.Equal (0f, c.CurrentSpeed);
		Assert.True (car.transform.position == at);
	}

	// A roll within 60 degrees is fine; past it, after resetTime (5 s) Flipped fires and the car reports FLIPPED.
	[Fact]
	public void RolledCarRaisesFlipped () {
		GameObject car = Scene.MakeCar ();
		List<CarManager.StatusEvent> events = Events (car);
		car.transform.rotation = Quaternion.Euler (0f, 0f, 30f);
		EngineHost.Step (300);
		Assert.Empty (events);
		car.transform.rotation = Quaternion.Euler (0f, 0f, 90f);
		EngineHost.Step (245);
		Assert.Empty (events);
		EngineHost.Step (10);
		Assert.Contains (CarManager.StatusEvent.FLIPPED, events);
	}

	// Throttle held while the car cannot move: stuck after stuckTime (3 s); releasing the throttle clears it.
	[Fact]
	public void HeldCarIsStuck () {
		CarController c = Drive (Scene.MakeCar ());
		c.GetComponent<Rigidbody> ().isKinematic = true;
		c.throttle = 1f;
		EngineHost.Step (140);
		Assert.False (c.IsStuck ());
		EngineHost.Step (20);
		Assert.True (c.IsStuck ());
		c.throttle = 0f;
		EngineHost.Step ();
		Assert.False (c.IsStuck ());
	}

	// Assemble: tag by side, block copies on layer Block with colliders, source kept, wheels split front/rear, mass, launchers.
	[Fact]
	public void AssembleBuildsCarFromCopies () {
		GameObject artifact = Scene.MakeArtifact ();
		GameObject car = CarAssembler.Assemble (artifact, true, false);
		Assert.Equal ("Enemy", CarAssembler.Assemble (artifact, false, false).tag);
		Assert.Equal ("Player", car.tag);
		Block[] source = artifact.GetComponentsInChildren<Block> ();
		Assert.Equal (17, source.Length);
		CarManager cm = car.GetComponent<CarManager> ();
		Block[] copies = cm.bodyRoot.GetComponentsInChildren<Block> ();
		Assert.Equal (17, cm.bodyRoot.childCount);
		Assert.All (copies, b => Assert.True (b.transform.parent == cm.bodyRoot && b.gameObject.layer == LayerMask.NameToLayer ("Block") && b.GetComponent<Collider> () != null && !source.Contains (b)));
		CarController c = Drive (car);
		Assert.Equal (new[] { 2f, 2f }, c.frontWheels.Select (w => w.parent.localPosition.z));
		Assert.Equal (new[] { -1f, -1f }, c.rearWheels.Select (w => w.parent.localPosition.z));
		Assert.Equal ((710f, 710f), (cm.mass, car.GetComponent<Rigidbody> ().mass));
		Assert.Same (copies.Single (b => b.id == Scene.GunId).GetComponent<WeaponLauncher> (), Assert.Single (cm.WeaponLaunchers));
	}

	// A design's stats from its resource: sums, costs, value, views, ToString; cached until forced; valid only with a resource.
	[Fact]
	public void TemplateStats () {
		Scene.MakeBlockSet ();
		GameObject artifact = Scene.MakeArtifact ();
		CarTemplate t = new GameObject ("Design").AddComponent<CarTemplate> ();
		Assert.False (t.IsValid ());
		t.resource = new TextAsset (BlockStore.SerializeWithCompressionToByteArray (artifact.transform));
		Assert.True (t.IsValid ());
		CarParameter p = t.Parameter;
		Assert.Equal ((17, 4, 1, 2, 10), (p.NumOfBlock, p.NumOfTire, p.NumOfWeapon, p.Tier, p.Capacity));
		Assert.Equal ((1400L, 1L, 11f), (t.CostMoney, t.CostGem, t.TotalValue ()));
		Assert.Equal ((710, 240, 50, 1200, 12000, 60000), (p.WeightKilogram, p.DefenseInt, p.OffenseInt, p.ToughnessInt, p.ThrustInt, p.OutputInt));
		Assert.Equal ((400, 380, 240), (p.LengthCentimeter, p.WidthCentimeter, p.HeightCentimeter));
		Assert.Equal ("710KG(3.8, 2.4, 4.0)SZ24DEF120HP1200TH6000OT10CAP 2TIER", p.ToString ());
		GameObject one = new GameObject ("One");
		Scene.MakeBlock (Scene.BodyId, one.transform, Vector3.zero, Vector3.one);
		t.resource = new TextAsset (BlockStore.SerializeWithCompressionToByteArray (one.transform));
		Assert.Equal (17, t.Parameter.NumOfBlock);
		t.CalculateParameter (true);
		Assert.Equal (1, t.Parameter.NumOfBlock);
	}

	// Look-ups match the object name, not displayName: the set throws on none, the master gives null; the first match wins.
	[Fact]
	public void TemplateLookUps () {
		CarTemplate[] all = new[] { "A", "B", "B" }.Select (n => new GameObject (n).AddComponent<CarTemplate> ()).ToArray ();
		all[0].displayName = "B";
		CarTemplateSet set = new GameObject ("Set").AddComponent<CarTemplateSet> ();
		set.list.AddRange (all);
		Assert.Same (all[1], set.GetByName ("B"));
		Assert.Throws<InvalidOperationException> (() => set.GetByName ("C"));
		Assert.Equal (all, set.GetAll ());
		new GameObject ("Master").AddComponent<CarTemplatesMaster> ().list = all.ToList ();
		Assert.Same (all[1], CarTemplatesMaster.Instance.GetOneByName ("B"));
		Assert.Null (CarTemplatesMaster.Instance.GetOneByName ("C"));
	}

	// Caps are per type (6 guns, 2 rockets); reloading launchers raise WEAPON_RELOADING and free their slot; a dead car does not fire.
	[Fact]
	public void ShootUnderCaps () {
		GameObject car = Scene.MakeCar ();
		CarManager cm = car.GetComponent<CarManager> ();
		for (int i = 0; i < 10; i++) {
			AddLauncher (cm, i < 7 ? Scene.GunId : Scene.RocketId, i);
		}
		cm.Shoot ();
		EngineHost.Step (6);
		Assert.Equal (new[] { 29, 29, 29, 29, 29, 29, 30, 30, 29, 29, 30 }, Ammo (cm));
		for (int i = 0; i < 29; i++) {
			cm.ShootMachineguns (1f);
		}
		List<CarManager.StatusEvent> events = Events (car);
		cm.Shoot ();
		EngineHost.Step (6);
		Assert.Equal (new[] { 0, 0, 0, 0, 0, 0, 29, 29, 28, 28, 30 }, Ammo (cm));
		Assert.Equal (6, events.Count (e => e == CarManager.StatusEvent.WEAPON_RELOADING));
		car.GetComponent<DamageManager> ().ApplyDamageAtPoint (1000f, car.transform.position);
		cm.Shoot ();
		cm.ShootMachineguns (1f);
		cm.ShootRocketLaunchers (1f);
		EngineHost.Step (6);
		Assert.Equal (new[] { 0, 0, 0, 0, 0, 0, 29, 29, 28, 28, 30 }, Ammo (cm));
	}

	// The boost shortens the 0.1 s lag of either type (0.04 leaves 0.06); a boost beyond the lag fires at once.
	[Fact]
	public void BoostShortensLag () {
		CarManager cm = Scene.MakeCar ().GetComponent<CarManager> ();
		WeaponLauncher gun = cm.WeaponLaunchers[0], rocket = AddLauncher (cm, Scene.RocketId, 0);
		foreach (var (shoot, launcher) in new (Action<float>, WeaponLauncher)[] { (cm.ShootMachineguns, gun), (cm.ShootRocketLaunchers, rocket) }) {
			shoot (0.04f);
			EngineHost.Step ();
			Assert.Equal (30, launcher.Ammo);
			EngineHost.Step (3);
			Assert.Equal (29, launcher.Ammo);
			shoot (1f);
			Assert.Equal (28, launcher.Ammo);
		}
	}

	// Ramming: floor(min(speed, 20) * mass / 1000), less the hit block's defense, to the opposing side; slow hits and own side ignored; DEAD raised once.
	[Fact]
	public void RammingDamagesAndKills () {
		GameObject player = Scene.MakeCar (), enemy = Scene.MakeCar (false), other = Scene.MakeCar ();
		DamageManager enemyHp = enemy.GetComponent<DamageManager> (), playerHp = player.GetComponent<DamageManager> ();
		List<CarManager.StatusEvent> events = Events (enemy);
		Hit (player, enemy, 30f);
		Assert.Equal (108f, enemyHp.HP);
		Hit (player, enemy, 30f, enemy.GetComponent<CarManager> ().WeaponLaunchers[0].transform.position);
		Assert.Equal (94f, enemyHp.HP);
		Hit (player, enemy, 4f);
		Hit (other, player, 30f);
		Assert.Equal ((94f, 120f), (enemyHp.HP, playerHp.HP));
		Hit (enemy, player, 10f);
		Assert.Equal (115f, playerHp.HP);
		for (int i = 0; i < 10; i++) {
			Hit (player, enemy, 30f);
		}
		Assert.True (enemyHp.IsDead);
		Assert.Equal (new[] { CarManager.StatusEvent.DEAD }, events);
	}

	// FindBlockAt gives the nearest block; GetDefenseAt the nearest block's defense within 2, else within 4, else 0.
	[Fact]
	public void BlockQueries () {
		CarManager cm = Scene.MakeCar ().GetComponent<CarManager> ();
		Block gun = cm.FindBlockAt (new Vector3 (0f, 2.2f, 1f));
		Assert.Equal (Scene.GunId, gun.id);
		gun.defense = 7f;
		Assert.Equal (7f, cm.GetDefenseAt (new Vector3 (0f, 2.2f, 1f)));
		Assert.Equal (2f, cm.GetDefenseAt (new Vector3 (0f, 0.9f, 4.5f)));
		Assert.Equal (0f, cm.GetDefenseAt (new Vector3 (0f, 0.9f, 10f)));
	}
}
