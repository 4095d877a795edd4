/*
 * Builds the test-drive scene by hand (terrain, start position, loading panel, health bar, info
 * panel, camera and an "Artifact" kept across loads) and lets TryRunController run it frame by
 * frame. The first step creates the car from the artifact and places it at the first start. Later
 * steps hide the loading screen, drive the car and update panels and camera. Escape then loads
 * "Build". A second test runs the controller with no artifact.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TestDriveTests {
	public TestDriveTests () {
		// xUnit makes a new instance per test, so each test starts from a reset scene.
		Scene.Reset ();
	}

	/// <summary>
	/// A UI child with a RectTransform under the parent, returning the added component.
	/// </summary>
	static T UI<T> (GameObject parent, string name) where T : Component {
		GameObject child = new GameObject (name);
		child.AddComponent<RectTransform> ();
		child.transform.SetParent (parent.transform, false);
		return child.AddComponent<T> ();
	}

	// The test-drive scene: car assembled and placed at start 0, panels and camera follow it, Escape returns to "Build".
	[Fact]
	public void TestDrive () {
		new GameObject ("Terrain").AddComponent<Terrain> ();
		Transform start = new GameObject ("Start").transform;
		start.position = new Vector3 (3f, 0f, 10f);
		// The start transform is the first entry of the positions list, where the car is expected
		// to appear.
		new GameObject ("BattleStartPositions").AddComponent<BattleStartPositions> ().positions.Add (start);
		GameObject loading = new GameObject ("LoadingPanel");
		new GameObject ("UILoadingManager").AddComponent<UILoadingManager> ().panel = loading;
		GameObject canvas = new GameObject ("Canvas");
		canvas.AddComponent<RectTransform> ();
		canvas.AddComponent<Canvas> ();
		Slider bar = UI<Slider> (canvas, "PlayerHealthBar");
		bar.gameObject.AddComponent<UIHealthValueListener> ();
		bar.gameObject.AddComponent<UIPlayerHealthBar> ();
		UIBattleInfoPanelManager info = UI<UIBattleInfoPanelManager> (canvas, "BattleInfoPanel");
		info.gameTimeText = UI<Text> (info.gameObject, "GameTime");
		info.enemyNumText = UI<Text> (info.gameObject, "EnemyNum");
		info.playerSpeedText = UI<Text> (info.gameObject, "PlayerSpeed");
		GameObject camera = new GameObject ("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		camera.AddComponent<CarSmoothFollow> ();
		FollowOrbit orbit = camera.AddComponent<FollowOrbit> ();
		GameObject artifact = Scene.MakeArtifact ();
		// Kept across level loads so it is still present after Escape returns to "Build".
		Object.DontDestroyOnLoad (artifact);
		new GameObject ("TryRunController").AddComponent<TryRunController> ();

		EngineHost.Step ();
		CarController car = Object.FindObjectOfType<CarController> ();
		Assert.Equal ("Player", car.tag);
		Assert.Equal (17, car.GetComponent<CarManager> ().bodyRoot.childCount);
		Assert.True (car.transform.position == start.position);
		// While driving, the artifact is hidden; it is shown again after leaving.
		Assert.False (artifact.activeSelf);
		Assert.True (loading.activeSelf);
		EngineHost.Step (2);
		// The loading panel is active after the first frame and hidden two frames later.
		Assert.False (loading.activeSelf);

		car.throttle = 1f;
		car.GetComponent<DamageManager> ().ApplyDamageAtPoint (30f, car.transform.position);
		EngineHost.Step (50);
		Assert.True (car.CurrentForwardSpeed > 5f);
		// The speed text is forward speed times 1.25 with one decimal, e.g. 40 gives "50.0 km/h".
		Assert.Equal ((car.CurrentForwardSpeed * 1.25f).ToString ("0.0") + " km/h", info.playerSpeedText.text);
		Assert.Equal (92f / 120f, bar.value, 5);
		Transform center = car.GetComponent<CarManager> ().centerOfCar;
		Assert.Same (center, orbit.target);
		// The orbit camera holds its configured distance from the car's center to three decimals.
		Assert.Equal (orbit.distance, Vector3.Distance (camera.transform.position, center.position), 3);

		EngineHost.PressKey (KeyCode.Escape);
		EngineHost.Step ();
		Assert.Equal ("Build", Application.loadedLevelName);
		// Unity's overloaded == makes the car destroyed by the level load compare equal to null.
		Assert.True (car == null);
		Assert.True (artifact.activeSelf);
	}

	// Without an "Artifact" there is no car, yet the scene gets under way and hides the loading screen.
	[Fact]
	public void TestDriveWithoutArtifact () {
		GameObject loading = new GameObject ("LoadingPanel");
		new GameObject ("UILoadingManager").AddComponent<UILoadingManager> ().panel = loading;
		UI<Slider> (new GameObject ("Canvas"), "PlayerHealthBar").gameObject.AddComponent<UIPlayerHealthBar> ();
		TryRunController run = new GameObject ("TryRunController").AddComponent<TryRunController> ();
		// With no artifact, terrain, start positions or camera, three frames still reach INBATTLE.
		EngineHost.Step (3);
		Assert.Equal (TryRunController.STEP.INBATTLE, run.step);
		Assert.False (loading.activeSelf);
	}
}
