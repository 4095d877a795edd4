/*
 * Checks that saved data comes back whole: single records through BinarySerializer, and a built
 * car through _GameSaveLoad's save, a world reset that keeps the data folder, and a load that
 * rebuilds the blocks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests {
	public SaveTests () {
		Scene.Reset ();
	}

	static string[] Blocks (Transform root) {
		// Sorted strings of id, world position and rotation let two block trees compare equal
		// whatever their child order or parent.
		return root.GetComponentsInChildren<Block> ().Select (b => b.id + " " + b.transform.position + " " + b.transform.rotation.eulerAngles).OrderBy (s => s).ToArray ();
	}

	// GameItems and SerializedCar (id, pose, color of a block) come back whole through BinarySerializer.
	[Fact]
	public void SavedItemsRoundTrip () {
		SaveStructure.GameItems item = new SaveStructure.GameItems { ID = "7", Name = "Gun", posx = 1f, posy = 2f, posz = 3f, rotx = 4f, roty = 5f, rotz = 6f, colr = 0.1f, colg = 0.2f, colb = 0.3f };
		SaveStructure.GameItems i = BinarySerializer.Deserialize<SaveStructure.GameItems> (BinarySerializer.Serialize (item));
		Assert.Equal (("7", "Gun", 1f, 2f, 3f, 4f, 5f, 6f, 0.1f, 0.2f, 0.3f), (i.ID, i.Name, i.posx, i.posy, i.posz, i.rotx, i.roty, i.rotz, i.colr, i.colg, i.colb));
		Block block = Scene.MakeBlock (Scene.GunId, null, new Vector3 (1f, 2f, 3f), Vector3.one);
		block.transform.rotation = Quaternion.Euler (0f, 90f, 0f);
		block.transform.SetColor (Color.red);
		SerializedCar car = BinarySerializer.Deserialize<SerializedCar> (BinarySerializer.Serialize (new SerializedCar (block)));
		Assert.Equal ((Scene.GunId, new Vector3 (1f, 2f, 3f), block.transform.rotation, Color.red), (car.id, car.p, car.q, car.c));
	}

	// Save pays the cart and stores the car (nothing when unpayable); after a restart LoadBinary + MakeObject rebuild the blocks.
	[Fact]
	public void SaveAndLoadBuiltCar () {
		Scene.MakeBlockSet ();
		string[] built = Blocks (Scene.MakeArtifact ().transform);
		_GameSaveLoad saver = _GameSaveLoad.Instance;
		EngineHost.Step ();
		InventoryCartDataManager cart = InventoryCartDataManager.Instance;
		// With only 150, the four wheels in the cart cannot be paid, so Save stores nothing and
		// keeps the money.
		cart.Money = 150;
		cart.ItemsInCart[Scene.WheelId] = 4;
		saver.Save ();
		Assert.Empty (BuildDataDataManager.Instance.GetAll ());
		Assert.Equal (150, cart.Money);
		cart.Money = 1000;
		saver.Save ();
		CarEntity saved = Assert.Single (BuildDataDataManager.Instance.GetAll ());
		Assert.Equal ("No Name", saved.name);
		// Four wheels at 50 each cost 200, taking 1000 to 800, and the paid cart is emptied.
		Assert.Equal (800, cart.Money);
		Assert.Empty (cart.ItemsInCart);

		string path = Application.persistentDataPath;
		EngineHost.Reset ();
		// The path is read before EngineHost.Reset and set again after it, so the new world reads
		// the same saved files.
		EngineHost.SetDataPath (path);
		// The bought wheels now show up as stock.
		Assert.Equal (4, InventoryItemStockDataManager.Instance.Items[Scene.WheelId]);
		_GameSaveLoad loader = _GameSaveLoad.Instance;
		loader.blockSet = Scene.MakeBlockSet ();
		// The loader needs a block set to make blocks from and the saved car's id to find its
		// data.
		loader.carEntity.id = saved.id;
		Assert.True (loader.LoadBinary ());
		Transform parent = new GameObject ("Loaded").transform;
		loader.MakeObject (parent);
		Assert.Equal (built, Blocks (parent));
	}
}
