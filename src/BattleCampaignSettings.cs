using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The campaign levels in order: each is fought on a field against a set of enemy cars.
/// </summary>
public class BattleCampaignSettings : MonoInstance<BattleCampaignSettings> {

	[Serializable]
	public class Campaign {
		public BattleSceneConfig.Field field;
		public CarTemplateSet enemies;
	}

	public List<Campaign> campaigns = new List<Campaign>();
}
