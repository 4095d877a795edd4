using UnityEngine;
using System;

public class BattleHelper : MonoSingleton<BattleHelper> {

	public const string FuelKey = "Fuel";

	/// <summary>
	/// Spends one unit of the fuel kept in PlayerPrefs and answers true, or answers false when the
	/// tank is empty.
	/// </summary>
	public void ConsumeOrRefuel(Action<bool> callback) {
		int fuel = PlayerPrefs.GetInt(FuelKey, 0);
		if (fuel <= 0) {
			callback(false);
			return;
		}
		PlayerPrefs.SetInt(FuelKey, fuel - 1);
		PlayerPrefs.Save();
		callback(true);
	}
}
