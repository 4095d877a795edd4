/*
 * One level button in a level list. It shows the level number, a lock icon and a completion star,
 * and carries the field, mission, tier and enemy list for that level. Selecting an unlocked item
 * copies these into BattleSettings and then raises the static Clicked event, which any listener
 * can use to refresh its view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBattleLevelItemPanel : MonoBehaviour
{
    public Text levelText;
    public Image lockImage;
    public Image starImage;

    public List<CarTemplate> enemies;
    public BattleSceneConfig.Field BattleField;
    public BattleSceneConfig.Mission Mission;
    public BattleSceneConfig.Tier Tier;

    private int level;
    private bool isLocked;
    private bool isCompleted; // 별표 표시

    public static event Action<BattleSceneConfig.Field, BattleSceneConfig.Mission, BattleSceneConfig.Tier, int> Clicked = (field, mission, tier, level) => {};

    public int Level
    {
        get { return level; }
        set
        {
            level = value;
            levelText.text = value.ToString();
        }
    }

    public bool Lock
    {
        get { return isLocked; }
        set
        {
            isLocked = value;
            lockImage.gameObject.SetActive(value);
        }
    }

    public bool Star
    {
        get { return isCompleted; }
        set
        {
            isCompleted = value;
            starImage.gameObject.SetActive(value);
        }
    }

    public void OnClicked()
    {
        if (Selelct())
        {
            AudioManager.Instance.Play("Click");
        }
        else
        {
        }
    }

    // 자신을 레벨리스트선택 뷰에서  선택
    public bool Selelct()
    {
        // A locked item changes nothing and returns false, so OnClicked plays no click sound.
        if (isLocked)
        {
            return false;
        }

        // 전역 배틀세팅에 정보 입력
        BattleSettings.Instance.sceneLevel = level;
        BattleSettings.Instance.battleField = BattleField;
        BattleSettings.Instance.mission = Mission;
        BattleSettings.Instance.tier = Tier;
        BattleSettings.Instance.enemyTemplates = enemies;

        // Raised after BattleSettings is written, so handlers that read BattleSettings see the new
        // level.
        Clicked(BattleField, Mission, Tier, level);
        return true;
    }
}
