using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 배틀 레벨 리스트가 표시되기 위한 빈 패널
// 특정 미션, 특정 난이도에 대한 레벨 목록을 확장시킬 수 있음.
public class UIBattleLevelListPanel : MonoBehaviour
{
    public GameObject levelItemPanelPrefab; // 레벨 인디케이터 프리팹
    public BattleSceneConfig.Mission mission; // 해당 리스트패널이 속한 미션
    public BattleSceneConfig.Tier tier; // 해당 리스트 패널이 속한 미션의 티어
    /// <summary>
    /// Index is level minus one, in campaign order.
    /// </summary>
    List<UIBattleLevelItemPanel> items = new List<UIBattleLevelItemPanel>();

    // Use this for initialization
    void Start ()
    {
        if (mission == BattleSceneConfig.Mission.None)
        {
            Debug.LogError(mission + " is null");
        }

        if (tier == BattleSceneConfig.Tier.None)
        {
            Debug.LogError(tier + " is null");
        }

        BuildList();
	}
	
    // Level 정보를 넘겨 해당 Item을 선택 (Clicked 이벤트 발생시킴)
    public void SelectItem(int level)
    {
        // Levels start at 1; lower values are clamped. Values above the item count throw.
        if (level < 1)
        {
            Debug.LogWarning("Level must be greater than 1");
            level = 1;
        }

        UIBattleLevelItemPanel item = items[level - 1];
        item.Selelct();
    }

    // 레벨 이미지 리스트 자동 생성 (미션별로)
    private void BuildList()
    {       
        // 자식 오브젝트 삭제
        foreach (Transform child in transform)
        {
            // Destroy is deferred to the end of the frame, so old children are still present while
            // the new items are added.
            Destroy(child.gameObject);
        }

        // Carries unlock state from one level to the next: a level is unlocked only if the
        // previous level was completed.
        bool isPreviousEnemyCompleted = false;
        Dictionary<BattleSceneConfig.Field, int> chapters = new Dictionary<BattleSceneConfig.Field, int>();
        List<BattleSceneConfig.Field> allFields = BattleSceneConfig.GetAllFields();
        foreach (var field in allFields)
        {
            chapters.Add(field, 0);
        }

        // LevelItemPanel 생성
        int levelIndex = 0;
        foreach (var campaign in BattleCampaignSettings.Instance.campaigns)
        {
            bool isCompleted = false;

            // 레벨은 증분
            int level = levelIndex + 1;

            // 프리팹으로부터 오브젝트 생성
            GameObject itemObject = Instantiate(levelItemPanelPrefab) as GameObject;
            UIBattleLevelItemPanel itemPanelComponent = itemObject.GetComponent<UIBattleLevelItemPanel>();

            // 해당 캠페인과 관련한 캠페인 패널 정보 입력
            itemPanelComponent.BattleField = campaign.field;
            itemPanelComponent.enemies = campaign.enemies.List;
            itemPanelComponent.Mission = mission;
            itemPanelComponent.Tier = tier;
            // Counts levels per field; every field must be listed in GetAllFields, or the lookup
            // throws.
            chapters[itemPanelComponent.BattleField]++;

            // 레벨 입력
            itemPanelComponent.Level = level;

            // 첫번째 단계라면 잠금 해제
            if (level == 1)
            {
                // Level 1 is always unlocked.
                isPreviousEnemyCompleted = true;
            }

            // 이전 레벨걸 통과했는지에 따라 Lock을 결정할 지의 여부
            if (isPreviousEnemyCompleted)
            {
                // Completion is looked up only for unlocked levels; locked levels never show a
                // star.
                isCompleted = BattleResultDataManager.Instance.IsCompleted(itemPanelComponent.Mission, itemPanelComponent.Tier, level);
                itemPanelComponent.Star = isCompleted;
            }
            else
            {
                itemPanelComponent.Star = false;
            }

            itemPanelComponent.Lock = !isPreviousEnemyCompleted;

            // 부모 상속
            itemObject.transform.SetParent(this.transform, false);
            itemObject.transform.SetAsLastSibling();

            // Example: if level 2 is not completed, level 3 is locked, and every later level stays
            // locked too.
            isPreviousEnemyCompleted = isCompleted;
            items.Add(itemPanelComponent);
            levelIndex ++;
        }
    }
}
