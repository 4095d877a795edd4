using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The blocks the player owns (block id to count), kept in PlayerPrefs as "id:count,id:count".
/// </summary>
public class InventoryItemStockDataManager : MonoSingleton<InventoryItemStockDataManager> {

	public const string ItemsKey = "InventoryItemStock";

	private Dictionary<int, int> items;

	public Dictionary<int, int> Items {
		get {
			if (items == null) {
				items = new Dictionary<int, int>();
				foreach (string pair in PlayerPrefs.GetString(ItemsKey, "").Split(',')) {
					string[] parts = pair.Split(':');
					if (parts.Length == 2) {
						items[int.Parse(parts[0])] = int.Parse(parts[1]);
					}
				}
			}
			return items;
		}
	}

	public void Add(int blockId, int count) {
		int owned;
		Items.TryGetValue(blockId, out owned);
		Items[blockId] = owned + count;
	}

	/// <summary>
	/// Writes the stock to PlayerPrefs and saves them.
	/// </summary>
	public void Flush() {
		List<string> pairs = new List<string>();
		foreach (var item in Items) {
			pairs.Add(item.Key + ":" + item.Value);
		}
		PlayerPrefs.SetString(ItemsKey, string.Join(",", pairs));
		PlayerPrefs.Save();
	}
}
