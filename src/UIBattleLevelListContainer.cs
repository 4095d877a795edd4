/*
 * Shows one level list panel at a time from levelPanels and cycles through them with next and
 * previous buttons that wrap at both ends. After each change it passes the newly active
 * UIBattleLevelListPanel to OnLevelListChanged. On start it selects level 1 of the first list, and
 * when any level item is clicked it rewrites the mission title from BattleSettings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 배틀씬의 레벨 리스트 데이터
public class UIBattleLevelListContainer : MonoInstance<UIBattleLevelListContainer>
{
    public Text sceneNameText;
    public List<RectTransform> levelPanels; // 입력을 통해 레벨별 캠페인 패널에 리스트를 연결
    private int activeIndex;

    public System.Action<UIBattleLevelListPanel> OnLevelListChanged = (obj) => {};

    // Use this for initialization
    void Awake ()
    {
        base.Awake();

        // activeIndex is still 0 here, so the first panel is the one left active.
        DisableExcept(activeIndex);
    }

    void OnEnable ()
    {
        // Pairs with the removal in OnDisable, so the static Clicked event stops calling this
        // container once it is disabled or destroyed.
        UIBattleLevelItemPanel.Clicked += HandleLevelItemClicked;
    }

	void OnDisable ()
    {
        UIBattleLevelItemPanel.Clicked -= HandleLevelItemClicked;
	}

    IEnumerator Start()
    {
        // Waits a frame, so that the panels' Start has built their items whatever the order.
        yield return null;

        // 처음 패널 진입 시 첫번재 미션을 1단계로 설정
        var levelListPanel = levelPanels[activeIndex];
        UIBattleLevelListPanel listPanel = levelListPanel.GetComponent<UIBattleLevelListPanel>();
        // Selects level 1 of the first list.
        listPanel.SelectItem(1);
        OnLevelListChanged(listPanel);
    }

    // Update is called once per frame
    void Update ()
    {
    }

    public void OnNextButtonClicked()
    {
        AudioManager.Instance.Play("Click");
        MoveNext();
    }

    public void OnPrevButtonClicked()
    {
        AudioManager.Instance.Play("Click");
        MovePrev();
    }

    public void MoveNext()
    {
        // Wraps to 0 after the last panel; with 3 panels, index 2 moves to 0.
        if (activeIndex + 1 == levelPanels.Count)
        {
            activeIndex = 0;
        }
        else
        {
            activeIndex++;
        }

        DisableExcept(activeIndex);
        
        RectTransform levelListPanel = levelPanels[activeIndex];
        OnLevelListChanged(levelListPanel.GetComponent<UIBattleLevelListPanel>());

        // Asks Unity to unload assets that are no longer referenced, after the previous panel has
        // been deactivated.
        Resources.UnloadUnusedAssets();
    }

    public void MovePrev()
    {
        if (activeIndex == 0)
        {
            // Wraps from the first panel to the last; with 3 panels, index 0 moves to 2.
            activeIndex = levelPanels.Count - 1;
        }
        else
        {
            activeIndex--;
        }

        DisableExcept(activeIndex);
        
        RectTransform levelListPanel = levelPanels[activeIndex];
        OnLevelListChanged(levelListPanel.GetComponent<UIBattleLevelListPanel>());

        Resources.UnloadUnusedAssets();
    }

    private void DisableExcept(int index)
    {
        int count = 0;
        foreach (RectTransform panel in levelPanels)
        {
            if (count == index)
            {
                panel.gameObject.SetActive(true);
            }
            else
            {
                panel.gameObject.SetActive(false);
            }

            count++;
        }
    }

    private void HandleLevelItemClicked(BattleSceneConfig.Field field, BattleSceneConfig.Mission mission, BattleSceneConfig.Tier tier, int level)
    {
        UpdateSceneNameText();
    }

    public void UpdateSceneNameText()
    {
        // Reads the level that the clicked item stored in BattleSettings, not the event argument.
        string level = BattleSettings.Instance.sceneLevel.ToString();
        sceneNameText.text = LocalizationHelper.__("MISSION") + " " + level;
    }
}
