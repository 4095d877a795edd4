using UnityEngine;

public class BattleResultDataManager : MonoSingleton<BattleResultDataManager> {

	/// <summary>
	/// True when PlayerPrefs holds 1 under "BattleResult_{mission}_{tier}_{level}" (enum names),
	/// e.g. "BattleResult_Campaign_Tier1_3".
	/// </summary>
	public bool IsCompleted(BattleSceneConfig.Mission mission, BattleSceneConfig.Tier tier, int level) {
		string key = "BattleResult_" + mission + "_" + tier + "_" + level;
		return PlayerPrefs.GetInt(key, 0) == 1;
	}
}
