using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Blocks the player put into the car but does not own yet, paid for with money when the car is saved.
/// </summary>
public class InventoryCartDataManager : MonoSingleton<InventoryCartDataManager> {

	public const string MoneyKey = "Money";

	private Dictionary<int, int> itemsInCart = new Dictionary<int, int>();

	/// <summary>
	/// Block id to count.
	/// </summary>
	public Dictionary<int, int> ItemsInCart {
		get {
			return itemsInCart;
		}
	}

	public int Money {
		get {
			return PlayerPrefs.GetInt(MoneyKey, 0);
		}
		set {
			PlayerPrefs.SetInt(MoneyKey, value);
		}
	}

	public bool CanPayExpenses() {
		return Expenses() <= Money;
	}

	/// <summary>
	/// Spends the cart's cost, moves its blocks into the stock and empties it. Does nothing when
	/// the money is short.
	/// </summary>
	public void PayExpenses() {
		int expenses = Expenses();
		if (expenses > Money) {
			return;
		}
		Money -= expenses;
		InventoryItemStockDataManager stock = MonoSingleton<InventoryItemStockDataManager>.Instance;
		foreach (var item in itemsInCart) {
			stock.Add(item.Key, item.Value);
		}
		itemsInCart.Clear();
	}

	private int Expenses() {
		int total = 0;
		foreach (var item in itemsInCart) {
			total += MonoInstance<BlockSet>.Instance.GetOneById(item.Key).costMoney * item.Value;
		}
		return total;
	}
}
