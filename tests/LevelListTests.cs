using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelListTests {
	readonly List<RectTransform> panels = new List<RectTransform> ();
	readonly BattleCampaignSettings campaigns;
	readonly UIBattleLevelListContainer box;

	// Three campaigns (Desert, City, Desert), a level item prefab, Campaign/Tier1 and Campaign/Tier2 lists under the container.
	public LevelListTests () {
		Scene.Reset ();
		UiTests.MakeAudio ();
		campaigns = UiTests.Make<BattleCampaignSettings> ("Campaigns");
		foreach (BattleSceneConfig.Field field in new[] { BattleSceneConfig.Field.Desert, BattleSceneConfig.Field.City, BattleSceneConfig.Field.Desert }) {
			CarTemplateSet enemies = UiTests.Make<CarTemplateSet> ("Enemies");
			enemies.list.Add (UiTests.Make<CarTemplate> ("Enemy"));
			campaigns.campaigns.Add (new BattleCampaignSettings.Campaign { field = field, enemies = enemies });
		}
		UIBattleLevelItemPanel item = UiTests.Make<UIBattleLevelItemPanel> ("LevelItem");
		item.levelText = UiTests.Make<Text> ("Level", item);
		item.lockImage = UiTests.Make<Image> ("Lock", item);
		item.starImage = UiTests.Make<Image> ("Star", item);
		EngineHost.MarkPrefab (item.gameObject);
		// Level 1 of Campaign/Tier1 won, as the battle scene saves it.
		PlayerPrefs.SetInt ("BattleResult_Campaign_Tier1_1", 1);
		RectTransform root = UiTests.Make<RectTransform> ("Levels", null, false);
		// The container is added first, so its Start runs before the lists have built their items.
		box = root.gameObject.AddComponent<UIBattleLevelListContainer> ();
		foreach (BattleSceneConfig.Tier tier in new[] { BattleSceneConfig.Tier.Tier1, BattleSceneConfig.Tier.Tier2 }) {
			RectTransform panel = UiTests.Make<RectTransform> ("List" + tier, root);
			UIBattleLevelListPanel list = panel.gameObject.AddComponent<UIBattleLevelListPanel> ();
			list.levelItemPanelPrefab = item.gameObject;
			list.mission = BattleSceneConfig.Mission.Campaign;
			list.tier = tier;
			panels.Add (panel);
		}
		box.levelPanels = panels;
		box.sceneNameText = UiTests.Make<Text> ("Title");
		root.gameObject.SetActive (true);
		EngineHost.Step (2);
	}

	UIBattleLevelItemPanel[] Items (int panel) {
		return panels[panel].GetComponentsInChildren<UIBattleLevelItemPanel> ();
	}

	// Lock and star per level: level 1 open, later ones open only after the one before was won.
	static void AssertChain (UIBattleLevelItemPanel[] items, bool[] locked, bool[] starred) {
		Assert.Equal (new[] { "1", "2", "3" }, items.Select (i => i.levelText.text));
		Assert.Equal (locked, items.Select (i => i.lockImage.gameObject.activeSelf));
		Assert.Equal (starred, items.Select (i => i.starImage.gameObject.activeSelf));
	}

	// Items per campaign with the lock/star chain; level 1 selected at start with its mission title.
	[Fact]
	public void ListBuildsItemsAndSelectsLevelOne () {
		AssertChain (Items (0), new[] { false, false, true }, new[] { true, false, false });
		Assert.Equal ("Mission 1", box.sceneNameText.text);
		BattleSettings settings = BattleSettings.Instance;
		Assert.Equal (1, settings.sceneLevel);
		Assert.Equal (BattleSceneConfig.Field.Desert, settings.battleField);
		Assert.Equal (BattleSceneConfig.Mission.Campaign, settings.mission);
		Assert.Equal (BattleSceneConfig.Tier.Tier1, settings.tier);
		Assert.Same (campaigns.campaigns[0].enemies.List, settings.enemyTemplates);
	}

	// A locked item can't be selected; an open one writes BattleSettings and the title.
	[Fact]
	public void SelectingWritesSettingsUnlessLocked () {
		Assert.DoesNotContain ("Play: Click", UiTests.Log (Items (0)[2].OnClicked));
		Assert.Equal (1, BattleSettings.Instance.sceneLevel);
		Assert.Contains ("Play: Click", UiTests.Log (Items (0)[1].OnClicked));
		Assert.Equal (2, BattleSettings.Instance.sceneLevel);
		Assert.Equal (BattleSceneConfig.Field.City, BattleSettings.Instance.battleField);
		Assert.Same (campaigns.campaigns[1].enemies.List, BattleSettings.Instance.enemyTemplates);
		Assert.Equal ("Mission 2", box.sceneNameText.text);
	}

	// Next and previous wrap around the lists, one active at a time; a shown list builds its own items.
	[Fact]
	public void NextAndPrevWrapWithOneListActive () {
		UIBattleLevelListPanel changed = null;
		box.OnLevelListChanged = list => changed = list;
		foreach (var (move, active) in new (Action, int)[] { (box.OnNextButtonClicked, 1), (box.OnNextButtonClicked, 0), (box.OnPrevButtonClicked, 1) }) {
			move ();
			EngineHost.Step ();
			Assert.Equal (new[] { active == 0, active == 1 }, panels.Select (p => p.gameObject.activeSelf));
			Assert.Same (panels[active].GetComponent<UIBattleLevelListPanel> (), changed);
		}
		AssertChain (Items (1), new[] { false, true, true }, new[] { false, false, false });
	}
}
