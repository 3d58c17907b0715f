/*
 * Raid selection popup scene. Init adds the top bar and back button, builds a fixed list of six
 * raid stages in normal/heroic pairs, and hands it to a table helper that calls InitContent once
 * per row. A row click, or the auto-select of the last chosen dungeon, goes through ClickRaidMap,
 * which moves the selection marker, fills the detail panel and rewards, and sets RaidManager's
 * dungeon ID. The make-room and quick-enter buttons send that ID, with the open/closed toggle's
 * flag on room creation, and Start acts on quick-play or invite requests stored in RaidManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_PopupRaidDungeonInfo : BaseScene
{
    /// <summary>
    /// One raid stage entry: its stage index, the list sprites for the shown and greyed states, and
    /// the large boss sprite for the detail panel.
    /// </summary>
    public class RaidStageInfo
    {
        public RaidStageInfo(int p_index, string str1, string str2, string str3)
        {
            m_StageIndex = p_index;
            ListSpriteOn = str1;
            ListSpriteOff = str2;
            SelectSprite = str3;
        }
        public int m_StageIndex;
        public string ListSpriteOn;
        public string ListSpriteOff;
        public string SelectSprite;
    }
    /// <summary>
    /// Set true by ClickOpen and false by ClickClosed; passed as the last argument when a room is
    /// created.
    /// </summary>
    bool m_bCheckClose=false;
    /// <summary>
    /// Holds stages in pairs: each even index is a normal stage and the next odd index is its
    /// heroic stage, which InitContent relies on.
    /// </summary>
    List<RaidStageInfo> m_RaidStageIndex;

    /// <summary>
    /// Selection marker currently shown, so ClickRaidMap can hide it before showing another.
    /// </summary>
    GameObject m_LastSelectRaid = null;

    public void Init(MapData mapData, int nBossCode)
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        SetRaidDungeonInfo();
        SetButtonGroup();
    }

    // Use this for initialization
    void Start()
    {
        // Resets the toggle to closed each time the scene starts, so a room is created closed
        // unless Open is clicked.
        ClickClosed();
        if (RaidManager.instance.m_eQuickPlay == RaidManager.eRaidQuickPlay.QUICK)
        {
            // The flag is cleared before joining so the quick entry runs once and not again on a
            // later start.
            RaidManager.instance.m_eQuickPlay = RaidManager.eRaidQuickPlay.NONE;
            ClickQuickEnter();
        }
        else if (RaidManager.instance.m_eQuickPlay == RaidManager.eRaidQuickPlay.INVITE)
        {
            // An invite only sends the confirm request with the stored dungeon key; the flag is
            // not cleared here.
            NetworkManager.instance.networkSender.SendConfirmRaidMessageReq(RaidManager.instance.m_strDungeonKey);
        }

        eGAMEMODE eCurrentMode = eGAMEMODE.eRAID;
        if (UserManager.instance.m_CurPlayingCharInfo.GetModeNewMark(eCurrentMode) == true)
        {
            UserManager.instance.m_CurPlayingCharInfo.SetModeNewMark(eCurrentMode, false);
        }
    }

    void SetRaidDungeonInfo()
    {
        m_RaidStageIndex = new List<RaidStageInfo>();
        // 지옥질주
        m_RaidStageIndex.Add(new RaidStageInfo(20001, "img_left_death1", "img_left_death_gray", "img_death_big"));
        m_RaidStageIndex.Add(new RaidStageInfo(20002, "img_left_death2", "img_left_death_gray", "img_death_big"));
        // 아귀도
        m_RaidStageIndex.Add(new RaidStageInfo(20003, "img_left_agui1", "img_left_agui_gray", "img_agui_big"));
        m_RaidStageIndex.Add(new RaidStageInfo(20004, "img_left_agui2", "img_left_agui_gray", "img_agui_big"));
        // 해머타임
        m_RaidStageIndex.Add(new RaidStageInfo(20005, "img_left_hammer1", "img_left_hammer_gray", "img_hammer_big"));
        m_RaidStageIndex.Add(new RaidStageInfo(20006, "img_left_hammer2", "img_left_hammer_gray", "img_hammer_big"));
        
        ObteVex.KSTableUtil table = transform.Find("UI_RaidList").gameObject.AddComponent<ObteVex.KSTableUtil>();
        // The row count is in pairs, not stages: 6 entries give 3 rows, and with integer division
        // an odd count would leave the last entry without a row.
        table.SetInit(InitContent, m_RaidStageIndex.Count / 2);

    }
    void SelectRaidDungeonInfo(MapData mapData)
    {
        // The dungeon ID set here is what ClickMakeRoom and ClickQuickEnter send.
        RaidManager.instance.dungeonID = mapData.StageIndex;
        UISprite spBoss = transform.FindChild("UI_PopupBase/SpriteGroup/Sp_BossImage").GetComponent<UISprite>();
        // Finds the big boss sprite by stage index; if no entry matches, the sprite keeps its
        // previous name.
        for (int i = 0; i < m_RaidStageIndex.Count; i++)
        {
            if (m_RaidStageIndex[i].m_StageIndex == mapData.StageIndex)
            {
                spBoss.spriteName = m_RaidStageIndex[i].SelectSprite;
                break;
            }
        }
        UILabel lbTitle = (UILabel)transform.FindChild("UI_PopupBase/Lb_Title").GetComponent<UILabel>();
        lbTitle.text = mapData.StageName;

        UILabel lbDesc = (UILabel)transform.FindChild("UI_PopupBase/Lb_Comment").GetComponent<UILabel>();
        lbDesc.text = mapData.StageHistory;

        UILabel lbRecommandAP = (UILabel)transform.FindChild("UI_PopupBase/LabelGroup/Lb_RecommandAPVal").GetComponent<UILabel>();
        lbRecommandAP.text = mapData.OptimalAtt.ToString();

        UILabel lbHp = transform.FindChild("UI_PopupBase/LabelGroup/Lb_RecommandHPVal").GetComponent<UILabel>();
   
        SetReward((int)mapData.StageIndex);

        UIButton btn = transform.Find("UI_PopupBase/UI_GroupButton/Bt_MakeRoom").GetComponent<UIButton>();
        UILabel lbMakeRoom = transform.Find("UI_PopupBase/UI_GroupButton/Bt_MakeRoom/Lb_MakeRoom").GetComponent<UILabel>();

        btn = transform.Find("UI_PopupBase/UI_GroupButton/Bt_QuickEnter").GetComponent<UIButton>();
        lbMakeRoom = transform.Find("UI_PopupBase/UI_GroupButton/Bt_QuickEnter/Lb_QuickEnter").GetComponent<UILabel>();
    }
    void SetReward(int stageIdx)
    {
        MapRewardInfoData iter = CDataManager.dyStageIndexMapRewardInfoData[stageIdx];
        if (iter != null)
        {
            UISprite[] spItemList = new UISprite[iter.strAtlasName.Count];
            UILabel[] lbItemList = new UILabel[iter.strAtlasName.Count];

            // Slots are found by index, so 3 reward entries fill UI_Item0 to UI_Item2. The sprite
            // and description lists are read at the same index and need at least as many entries
            // as the atlas list, and slots past the count keep what they showed before.
            for (int itemCount = 0; itemCount < iter.strAtlasName.Count; itemCount++)
            {
                spItemList[itemCount] = transform.Find("UI_PopupBase/UI_ItemGroup/UI_Item" + itemCount + "/Sp_Item").GetComponent<UISprite>();
                lbItemList[itemCount] = transform.Find("UI_PopupBase/UI_ItemGroup/UI_Item" + itemCount + "/Lb_Item").GetComponent<UILabel>();
                spItemList[itemCount].atlas = ResourceManager.instance.GetAtlas(iter.strAtlasName[itemCount]);
                spItemList[itemCount].spriteName = iter.strSpriteName[itemCount];
                lbItemList[itemCount].text = iter.strDescription[itemCount];
            }
        }
    }

    void SetButtonGroup()
    {
        UIButton btn = transform.Find("UI_PopupBase/UI_GroupButton/Bt_Open").GetComponent<UIButton>();
        // EventDelegate.Set replaces any handler already on the list, so calling this again does
        // not stack handlers.
        EventDelegate.Set(btn.onClick, ClickOpen);

        btn = transform.Find("UI_PopupBase/UI_GroupButton/Bt_Closed").GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, ClickClosed);

        btn = transform.Find("UI_PopupBase/UI_GroupButton/Bt_MakeRoom").GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, ClickMakeRoom);

        btn = transform.Find("UI_PopupBase/UI_GroupButton/Bt_QuickEnter").GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, ClickQuickEnter);
    }


    void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
    {
        UI_PopupRaidDungeonInfoContents table = go.AddComponent<UI_PopupRaidDungeonInfoContents>();

        // Row r uses entries 2r and 2r+1; for example, row 1 maps stages 20003 and 20004.
        MapData normalMap = MapManager.instance.GetMapDataByStageIndex((int)m_RaidStageIndex[(nRealIndex*2)].m_StageIndex);
        MapData heroicMap = MapManager.instance.GetMapDataByStageIndex((int)m_RaidStageIndex[(nRealIndex * 2)+1].m_StageIndex);
        
        // These are the same markers that the row's Init hides and that ClickRaidMap shows.
        GameObject normalBtn = go.transform.Find("UI_Content0/Sp_Select").gameObject;
        GameObject heroicBtn = go.transform.Find("UI_Content1/Sp_Select").gameObject;

        // The greyed sprite is taken from the normal entry and used for both, since each pair
        // shares one name.
        table.Init(normalMap, heroicMap, m_RaidStageIndex[nRealIndex*2].ListSpriteOn,
            m_RaidStageIndex[(nRealIndex * 2) + 1].ListSpriteOn, m_RaidStageIndex[nRealIndex * 2].ListSpriteOff,
            delegate
            {
                ClickRaidMap(normalMap, normalBtn);
            }, delegate
            {
                ClickRaidMap(heroicMap, heroicBtn);
            });

        // Auto-select must follow Init, which hides both markers. Selecting the normal map stores
        // its index, so the heroic test after it only matches a heroic index.
        if (RaidManager.instance.m_strLastDungeonIndex == normalMap.StageIndex) 
        { ClickRaidMap(normalMap, normalBtn); }
        if (RaidManager.instance.m_strLastDungeonIndex == heroicMap.StageIndex)
        { ClickRaidMap(heroicMap, heroicBtn); }
        // With no stored dungeon (0), the first row built selects its normal map. That call stores
        // the map's stage index in place of 0, so later rows skip this branch.
        if (RaidManager.instance.m_strLastDungeonIndex == 0)
        { ClickRaidMap(normalMap, normalBtn); }
    }
    void ClickOpen()
    {
        UISprite spCheck = transform.Find("UI_PopupBase/UI_GroupButton/Bt_Open/Sp_Check").GetComponent<UISprite>();
        // Open sets the flag true and moves the check mark from Closed to Open; ClickClosed does
        // the reverse.
        m_bCheckClose = true;
        spCheck.gameObject.SetActive(true);

        spCheck = transform.Find("UI_PopupBase/UI_GroupButton/Bt_Closed/Sp_Check").GetComponent<UISprite>();
        spCheck.gameObject.SetActive(false);      
    }
    void ClickClosed()
    {
        UISprite spCheck = transform.Find("UI_PopupBase/UI_GroupButton/Bt_Closed/Sp_Check").GetComponent<UISprite>();
        m_bCheckClose = false;
        spCheck.gameObject.SetActive(true);

        spCheck = transform.Find("UI_PopupBase/UI_GroupButton/Bt_Open/Sp_Check").GetComponent<UISprite>();
        spCheck.gameObject.SetActive(false);          
    }

    void ClickMakeRoom()
    {
        RaidManager.instance.InitDeleteMember();
        RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.RAID;
        NetworkManager.instance.networkSender.SendCreateMulti(RaidManager.instance.dungeonID, blame_messages.MultiMode.Hell, m_bCheckClose);
    }

    // Joins an open room of the chosen raid, as a made room is entered (ClickMakeRoom).
    void ClickQuickEnter()
    {
        RaidManager.instance.InitDeleteMember();
        RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.RAID;
        // Unlike ClickMakeRoom, this sends no open/closed flag and passes MultiMode.REAL instead
        // of Hell.
        NetworkManager.instance.networkSender.SendJoinMulti(RaidManager.instance.dungeonID, blame_messages.MultiMode.REAL);
    }

    void ClickRaidMap(MapData p_mapData, GameObject p_Select)
    {
        // Null only on the first selection after the scene loads.
        if (m_LastSelectRaid != null) { m_LastSelectRaid.SetActive(false); }
        m_LastSelectRaid = p_Select;
        m_LastSelectRaid.SetActive(true);
        SelectRaidDungeonInfo(p_mapData);
        // Stored in RaidManager so InitContent reselects this raid the next time the popup is
        // built.
        RaidManager.instance.m_strLastDungeonIndex = p_mapData.StageIndex;
    }

    void ClickCashShop()
    {
        // Shows the shop only when it is not already active, so a repeated click leaves an open
        // shop as it is.
        if (InGameManager.instance.m_uiShop.gameObject.activeSelf == false)
        {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
        }
    }

    public void ShowErrPopup()
    {
        // The second button opens the shop through ClickCashShop, while the first button, with the
        // localized cancel label, gets a null callback.
        PopupManager.instance.ShowPopupTwoButton("입장 시 필요한 [17c61b]모험AP[-]가 부족합니다.\n[17c61b]모험 AP[-]를 충전하시겠습니까", CDataManager.m_LocalText["cancel"], "상점 이동", null, ClickCashShop, "AP 부족");
    }
}
