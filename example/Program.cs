// The start: does the engine's part for the test-drive scene. It builds what the scene holds, steps
// frames with the throttle held, prints the shown speed and the car's position, then presses Escape.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

static class Program {

	static void Main () {
		EngineHost.SetDataPath (Path.Combine (Path.GetTempPath (), "game-example"));

		new GameObject ("Terrain").AddComponent<Terrain> ();
		Transform start = new GameObject ("StartPosition").transform;
		start.position = new Vector3 (0f, 0f, 10f);
		new GameObject ("BattleStartPositions").AddComponent<BattleStartPositions> ().positions = new List<Transform> { start };
		new GameObject ("UILoadingManager").AddComponent<UILoadingManager> ().panel = new GameObject ("LoadingPanel");

		GameObject canvas = new GameObject ("Canvas");
		canvas.AddComponent<RectTransform> ();
		canvas.AddComponent<Canvas> ();
		GameObject healthBar = UIChild (canvas, "PlayerHealthBar");
		healthBar.AddComponent<Slider> ();
		healthBar.AddComponent<UIHealthValueListener> ();
		healthBar.AddComponent<UIPlayerHealthBar> ();
		GameObject infoPanel = UIChild (canvas, "BattleInfoPanel");
		UIBattleInfoPanelManager info = infoPanel.AddComponent<UIBattleInfoPanelManager> ();
		info.gameTimeText = UIChild (infoPanel, "GameTime").AddComponent<Text> ();
		info.enemyNumText = UIChild (infoPanel, "EnemyNum").AddComponent<Text> ();
		info.playerSpeedText = UIChild (infoPanel, "PlayerSpeed").AddComponent<Text> ();

		GameObject camera = new GameObject ("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		camera.AddComponent<CarSmoothFollow> ();
		camera.AddComponent<FollowOrbit> ();

		// The design being test-driven: a 3x1x4 body, four wheels under its corners, a machine gun on top.
		GameObject artifact = new GameObject ("Artifact");
		for (int x = -1; x <= 1; x++) {
			for (int z = -1; z <= 2; z++) {
				Block body = MakeBlock (artifact, "Body", new Vector3 (x, 0.9f, z), Vector3.one);
				body.weight = 50f;
				body.defense = 2f;
				body.toughness = 10f;
				body.thrust = 100f;
				body.output = 500f;
			}
		}
		foreach (Vector3 position in new Vector3[] { new Vector3 (-1.7f, 0.4f, 2f), new Vector3 (1.7f, 0.4f, 2f), new Vector3 (-1.7f, 0.4f, -1f), new Vector3 (1.7f, 0.4f, -1f) }) {
			Block wheel = MakeBlock (artifact, "Wheel", position, new Vector3 (0.4f, 0.8f, 0.8f));
			wheel.weight = 20f;
			wheel.isWheel = true;
		}
		Block gun = MakeBlock (artifact, "MachineGun", new Vector3 (0f, 1.9f, 1f), Vector3.one);
		gun.weight = 30f;
		gun.offense = 5f;
		gun.gameObject.AddComponent<WeaponLauncher> ();

		new GameObject ("TryRunController").AddComponent<TryRunController> ();

		// Frame 1 assembles and places the car, frame 2 hides the loading panel, frame 3 shows the speed.
		EngineHost.Step (2);
		CarController car = UnityEngine.Object.FindObjectOfType<CarController> ();
		for (int frame = 3; frame <= 500; frame++) {
			EngineHost.Step ();
			if (frame == 3 || frame % 100 == 0) {
				Console.WriteLine ("t=" + Time.time.ToString ("0.00") + "s speed " + info.playerSpeedText.text + " position " + car.transform.position);
			}
			// The scene's controls hold the throttle once the battle is on.
			car.throttle = 1f;
		}
		EngineHost.PressKey (KeyCode.Escape);
		EngineHost.Step ();
		Console.WriteLine ("Escape: loaded level \"" + Application.loadedLevelName + "\"");
	}

	static GameObject UIChild (GameObject parent, string name) {
		GameObject child = new GameObject (name);
		child.AddComponent<RectTransform> ();
		child.transform.SetParent (parent.transform, false);
		return child;
	}

	// A block with its model child; the model's renderer bounds give the block's size.
	static Block MakeBlock (GameObject parent, string name, Vector3 position, Vector3 size) {
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent.transform, false);
		go.transform.localPosition = position;
		Block block = go.AddComponent<Block> ();
		block.displayName = name;
		GameObject model = new GameObject ("Model");
		model.transform.SetParent (go.transform, false);
		MeshRenderer renderer = model.AddComponent<MeshRenderer> ();
		renderer.bounds = new Bounds (Vector3.zero, size);
		renderer.sharedMaterial = new Material ();
		block.model = model.transform;
		return block;
	}
}
