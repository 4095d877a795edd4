using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one global world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds what a scene holds for the tests: a fresh world, block prefabs and an "Artifact" design.
static class Scene {
	public const int BodyId = 1, WheelId = 2, GunId = 3, RocketId = 4;

	// A fresh world with its own data folder.
	public static void Reset () {
		EngineHost.Reset ();
		EngineHost.SetDataPath (Path.Combine (Path.GetTempPath (), "game-tests", Guid.NewGuid ().ToString ("N")));
	}

	// A block with its model child; the model's renderer bounds give the block's size.
	public static Block MakeBlock (int id, Transform parent, Vector3 position, Vector3 size) {
		GameObject go = new GameObject ("Block" + id);
		if (parent != null) {
			go.transform.SetParent (parent, false);
		}
		go.transform.localPosition = position;
		Block block = go.AddComponent<Block> ();
		block.id = id;
		block.displayName = "Block " + id;
		GameObject model = new GameObject ("Model");
		model.transform.SetParent (go.transform, false);
		MeshRenderer renderer = model.AddComponent<MeshRenderer> ();
		renderer.bounds = new Bounds (Vector3.zero, size);
		renderer.sharedMaterial = new Material ();
		block.model = model.transform;
		switch (id) {
		case BodyId:
			block.weight = 50f; block.defense = 2f; block.toughness = 10f; block.thrust = 100f; block.output = 500f; block.costMoney = 100;
			break;
		case WheelId:
			block.weight = 20f; block.isWheel = true; block.costMoney = 50; block.tier = 1;
			break;
		default:
			block.weight = 30f; block.offense = 5f; block.capacity = 10; block.costGem = 1; block.tier = 2;
			WeaponLauncher launcher = go.AddComponent<WeaponLauncher> ();
			launcher.weaponType = id == GunId ? WeaponLauncher.WEAPON_TYPE.MACHINEGUN : WeaponLauncher.WEAPON_TYPE.ROCKETLAUNCHER;
			break;
		}
		return block;
	}

	// The scene's BlockSet holding one prefab of each block id.
	public static BlockSet MakeBlockSet () {
		BlockSet set = new GameObject ("BlockSet").AddComponent<BlockSet> ();
		foreach (int id in new int[] { BodyId, WheelId, GunId, RocketId }) {
			Block prefab = MakeBlock (id, null, Vector3.zero, id == WheelId ? new Vector3 (0.4f, 0.8f, 0.8f) : Vector3.one);
			EngineHost.MarkPrefab (prefab.gameObject);
			set.blocks.Add (prefab);
		}
		return set;
	}

	// A 3x1x4 body on four wheels with a machine gun on top, as the build scene leaves it.
	public static GameObject MakeArtifact () {
		GameObject artifact = new GameObject ("Artifact");
		for (int x = -1; x <= 1; x++) {
			for (int z = -1; z <= 2; z++) {
				MakeBlock (BodyId, artifact.transform, new Vector3 (x, 0.9f, z), Vector3.one);
			}
		}
		foreach (Vector3 p in new Vector3[] { new Vector3 (-1.7f, 0.4f, 2f), new Vector3 (1.7f, 0.4f, 2f), new Vector3 (-1.7f, 0.4f, -1f), new Vector3 (1.7f, 0.4f, -1f) }) {
			MakeBlock (WheelId, artifact.transform, p, new Vector3 (0.4f, 0.8f, 0.8f));
		}
		MakeBlock (GunId, artifact.transform, new Vector3 (0f, 1.9f, 1f), Vector3.one);
		return artifact;
	}

	// A car assembled from the artifact on flat ground, after its first frame (Start has run).
	public static GameObject MakeCar (bool isPlayer = true) {
		new GameObject ("Terrain").AddComponent<Terrain> ();
		GameObject car = CarAssembler.Assemble (MakeArtifact (), isPlayer, false);
		EngineHost.Step ();
		return car;
	}
}
