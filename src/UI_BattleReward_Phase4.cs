/*
 * Shows the final reward list and the retry, next-stage and exit buttons. Awake wires the buttons,
 * disables next-stage when the last played map has no next stage, and adds a KSTableUtil to the
 * reward group. SetData then fills that table through the InitContents row callback. SetData must
 * run before the first Update, because Update reads the item list every frame. Each button goes to
 * a lobby scene and then switches the main flow to contents.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;

public class UI_BattleReward_Phase4 : MonoBehaviour
{
    private List<ItemData>  m_getItems      = null;
    KSTableUtil             m_tableUtil     = null;

    // Use this for initialization
    void Awake()
    {
        var btRetry = transform.FindChild("UI_ButtonGroup/Bt_TryAgain").GetComponent<UIButton>();
        var btNextStage = transform.FindChild("UI_ButtonGroup/Bt_NextStage").GetComponent<UIButton>();
        var btExit = transform.FindChild("UI_ButtonGroup/Bt_Exit").GetComponent<UIButton>();

        EventDelegate.Set(btRetry.onClick, ClickRetry);
        EventDelegate.Set(btNextStage.onClick, ClickNextStage);
        EventDelegate.Set(btExit.onClick, ClickExit);

		// 다음 스테이지가 없다면 다음스테이지 버튼 비활성
        int nextMapI = MapManager.instance.LastPlayMapData.NextStage;
        // A NextStage of 0 means there is no following stage; disabling the collider as well as
        // the button state keeps the button from receiving clicks.
        if (nextMapI == 0)
        {
            btNextStage.state = UIButtonColor.State.Disabled;
            btNextStage.GetComponent<BoxCollider>().enabled = false;
        }

        m_tableUtil = transform.FindChild("UI_RewardGroup").gameObject.AddComponent<KSTableUtil>();
    }

    void Update()
    {
        // With three or fewer items the list is pinned at the horizontal middle every frame, so it
        // cannot be dragged away.
        if (m_getItems.Count <= 3)
        {
            m_tableUtil.ScrollView.SetDragAmount(0.5f, 0f, false);
            m_tableUtil.ScrollView.SetDragAmount(0.5f, 0f, true);
        }
    }

    // nGetItems 는 사용 캐릭터가 장착했던 아이템이 무조건 들어와있어야함 
    public void SetData(List<ItemData> getItemsIngame, ItemData selectedItem)
    {
        m_getItems = getItemsIngame;
        // This appends to the caller's own list, so the caller sees the selected item added too;
        // two in-game items plus this one give a count of 3.
        m_getItems.Add(selectedItem);

        m_tableUtil.SetInit(this.InitContents, m_getItems.Count);

        // Same three-item limit as in Update: at a count of 3 both arrows are hidden, and at 4
        // they stay.
        if (m_getItems.Count <= 3)
        {
            transform.Find("UI_Deco/Sp_RightArrow").gameObject.SetActive(false);
            transform.Find("UI_Deco/Sp_LeftArrow").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Row callback from the table: nRealIndex picks the item in m_getItems, and nWrapIndex is not
    /// read.
    /// </summary>
    private void InitContents(GameObject go, int nWrapIndex, int nRealIndex)
    {
        var sp_Icon = go.transform.FindChild("Sp_Icon").GetComponent<UISprite>();
        sp_Icon.atlas = ResourceManager.instance.GetAtlas(m_getItems[nRealIndex].AtlasName);
        sp_Icon.spriteName = m_getItems[nRealIndex].SpriteName;

        var lb_Name = go.transform.FindChild("Lb_Name").GetComponent<UILabel>();
        var lb_Value = go.transform.FindChild("Lb_Value").GetComponent<UILabel>();
        
        lb_Name.text = m_getItems[nRealIndex].ItemNameId;
		
		// Equipment shows its stat value at its own level with a 140 icon; other kinds show their
		// stack count with a suffix and a 100 icon.
		if (m_getItems[nRealIndex].ItemKind == ItemData.eITEM_KIND.EQUIP)
		{
			lb_Value.text = InventoryManager.instance.GetItemStatValue(m_getItems[nRealIndex], m_getItems[nRealIndex].m_lLevel);
			
			sp_Icon.width = 140;
			sp_Icon.height = 140;
		}
		else
		{
			sp_Icon.width = 100;
			sp_Icon.height = 100;
			
			lb_Value.text = m_getItems[nRealIndex].m_nCurrentStackCount+"개";
		}
		
        switch (m_getItems[nRealIndex].Grade)
        {
            case ItemData.eGRADE.MYTH:
                break;
            case ItemData.eGRADE.LEGEND:
                break;
            case ItemData.eGRADE.ANCIENT:
                break;
            case ItemData.eGRADE.HERO:
                break;
            case ItemData.eGRADE.RARE:
                break;
            case ItemData.eGRADE.PREMIUM:
                break;
            case ItemData.eGRADE.NORMAL:
                break;
        }
    }


    private void ClickRetry()
    {
        SceneManager.instance.GoDirectToStageLobby();
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    private void ClickNextStage()
    {
        // Makes the next stage the last played map before entering the stage lobby, so the lobby
        // opens on it; retry skips this step and keeps the same stage.
        var nextMapI = MapManager.instance.LastPlayMapData.NextStage;
        MapData nextMap = MapManager.instance.DicMapDatasByStageIndex[nextMapI];
        MapManager.instance.LastPlayMapData = nextMap;

        SceneManager.instance.GoDirectToStageLobby();
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    private void ClickConfirm()
    {
        SceneManager.instance.GoDirectToMyLobby();
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    private void ClickExit()
    {
        SceneManager.instance.GoDirectToMyLobby();
		// Unlike ClickConfirm, exit also clears the current game mode.
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }
}
