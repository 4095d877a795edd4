using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

/// <summary>
/// Saved designs: a SerializedCar per block (world pose and color), BinarySerializer, then GZip.
/// </summary>
public static class BlockStore {

	public static byte[] SerializeWithCompressionToByteArray (Transform root) {
		List<SerializedCar> items = new List<SerializedCar>();
		foreach (Block block in root.GetComponentsInChildren<Block>()) {
			items.Add (new SerializedCar(block));
		}
		using (MemoryStream output = new MemoryStream()) {
			using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress)) {
				byte[] bytes = BinarySerializer.Serialize (items);
				gzip.Write (bytes, 0, bytes.Length);
			}
			return output.ToArray ();
		}
	}

	public static List<SerializedCar> DeserializeWithDecomporessionFromByteArray (byte[] bytes) {
		using (GZipStream gzip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
		using (MemoryStream output = new MemoryStream()) {
			gzip.CopyTo (output);
			return BinarySerializer.Deserialize<List<SerializedCar>> (output.ToArray ());
		}
	}

	public static List<SerializedCar> LoadByteArrayFromTextAsset (TextAsset asset) {
		return DeserializeWithDecomporessionFromByteArray (asset.bytes);
	}

	/// <summary>
	/// Instantiates each item's block prefab at its saved world pose, under parent (keeping that
	/// pose), painted with its saved color.
	/// </summary>
	public static void MakeObject (List<SerializedCar> items, Transform parent, BlockSet blockSet) {
		foreach (SerializedCar item in items) {
			Block block = Object.Instantiate (blockSet.GetOneById (item.id), item.p, item.q) as Block;
			block.transform.parent = parent;
			block.transform.SetColor (item.c);
		}
	}

	public static void WriteToFile (string path, string text) {
		File.WriteAllText (path, text);
	}
}
