using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle chosen in the menu. It survives level loads so the battle scene can read it.
/// </summary>
public class BattleSettings : MonoSingleton<BattleSettings> {

	public int sceneLevel;
	public BattleSceneConfig.Field battleField = BattleSceneConfig.Field.None;
	public BattleSceneConfig.Mission mission = BattleSceneConfig.Mission.None;
	public BattleSceneConfig.Tier tier = BattleSceneConfig.Tier.None;
	public List<CarTemplate> enemyTemplates = new List<CarTemplate>();

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
}
