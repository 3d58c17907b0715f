/*
 * Older world map screen. Awake shows the top info bar, sends the player straight to their lobby
 * and sets the title. The other methods fill a stage info panel and position it using stage data
 * looked up through CDataManager.dyMapDataSequenceIndex. They also wire the quest and village
 * buttons.
 */
using UnityEngine;

public class UI_WorldMap_old : BaseScene
{
    
    private void Awake()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        SceneManager.instance.GoDirectToMyLobby();

        UILabel lbTitle = transform.Find("Title/Lb_Title").GetComponent<UILabel>();
        lbTitle.text = "베오플레임";
    }

    private void Init(ScenarioData scenarioData)
    {
        SetBaseButton();
    }

    private void SetStageInfo(int nStageIndex)
    {
        GameObject stageInfo = transform.Find("StageInfo").gameObject;

        UILabel refLb = stageInfo.transform.Find("Lb_StageName").GetComponent<UILabel>();
        // Each lookup converts the stage index to uint and maps it through dyMapDataSequenceIndex
        // before reading the map table.
        refLb.text = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)nStageIndex]);

        refLb = stageInfo.transform.Find("Quest/Lb_SuccessCondition").GetComponent<UILabel>();

        UISprite refSp = stageInfo.transform.Find("Sp_StageImage").GetComponent<UISprite>();
        refSp.spriteName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)nStageIndex]);

        stageInfo.transform.position = GetStageInfoPosition(nStageIndex).position;

    }

    private Transform GetStageInfoPosition(int nStageIndex)
    {
        // Position children are numbered one lower than the theme index, so theme 3 uses
        // PositionGroup/Position2.
        Transform targetPosition = transform.Find("BackGround/Sp_Shore/PositionGroup/Position" + (CExcelData_MAP_DATA.instance.MAP_DATABASE_GetTHEME_INDEX(CDataManager.dyMapDataSequenceIndex[(uint)nStageIndex]) - 1).ToString());
        return targetPosition;
    }

    private void SetBaseButton()
    {
        UIButton button = transform.Find("Button/QuestButton/Bt_ChangeMission").GetComponent<UIButton>();
        // The mission change button opens the quest book scene.
        EventDelegate.Set(button.onClick, ChangeQuest);
        
        button = transform.Find("Button/QuestButton/Bt_Enter").GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, Enter);

        button = transform.Find("Button/VillageButton/Bt_Village").GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, BackToVillage);
    }

    private void ChangeQuest()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.QuestBook);
    }

    private void Enter()
    {
    }

    private void BackToVillage()
    {
    }
}
