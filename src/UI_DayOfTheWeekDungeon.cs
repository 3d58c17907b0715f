/*
 * Drives the day-of-the-week dungeon selection screen. Awake looks up every widget, restores the
 * chosen day and difficulty from DayOfTheWeekDungeonManager, and builds the buff item toggles. The
 * day tabs, difficulty tabs, stat comparison and entry button all read and write the manager's
 * eDayOfTheWeek, eDungeonLevel and nMapIndex. They look up rows in
 * CDataManager.dyEventMapDataList, which is indexed first by day and then by difficulty. Starting
 * either sends the entry request directly or first opens a reentry popup showing a cost.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using blame_messages;

public class UI_DayOfTheWeekDungeon : BaseScene
{
    /// <summary>
    /// Seven toggles where list index i stands for (DayoftheWeek)i. The same cast is used both when
    /// reading the selected tab and when activating a saved day.
    /// </summary>
    private List<UIToggle> m_tgDayOfTheWeekList;
    private UISprite m_spDayOfTheWeekEffect;

    private UILabel m_lbSelectDay;
    private UILabel m_lbSelectFreePassCount;
    private UILabel m_lbMyAttack;
    private UILabel m_lbMyHP;
    private UIButton m_btDayOfTheWeekChange;
    /// <summary>
    /// Four entries each, one per difficulty, where list index i stands for (DungeonLevel)i.
    /// </summary>
    private List<UILabel> m_lbLevelOfDifficultyAttackList;
    private List<UILabel> m_lbLevelOfDifficultyHPList;
    private List<UIToggle> m_tgLevelOfDifficultySelectList;

    /// <summary>
    /// One particle switch per buff item toggle, shown while that item is checked.
    /// </summary>
    private ParticleTurnSwitch[] m_FxButtons;

    private UILabel m_lbStageName;
    private UILabel m_lbStageDescription;
    private UIButton m_btBag;
    private UIButton m_btSkill;
    private UIButton m_btStart;

    private UISprite m_spClearReward;
    private UILabel m_lbClearRewardValue;
    private UILabel m_lbRewardValue;
    /// <summary>
    /// Arrow sprites flipped upside down by MyInformation when the player's stat is below the
    /// recommended value.
    /// </summary>
    private UISprite m_OptAtkArr;
    private UISprite m_OptHPArr;

    private UILabel m_lbBuffItemDescription;

    private void Awake()
    {
        StringBuilder sb = new StringBuilder();

        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);

        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        Transform left = transform.FindChild("UI_Left/UI_DayOfTheWeekTab");

        m_tgDayOfTheWeekList = new List<UIToggle>();
        // The builder is cleared before each name is formatted, so the paths are Tg_Day0 through
        // Tg_Day6.
        for (int i = 0; i < 7; ++i)
        {
            sb.Remove(0, sb.Length);
            sb.AppendFormat("Tg_Day{0}", i);
            m_tgDayOfTheWeekList.Add(left.FindChild(sb.ToString()).GetComponent<UIToggle>());
            EventDelegate.Add(m_tgDayOfTheWeekList[i].onChange, DayOfTheWeekTabChange);
        }

        // Day tabs start with their colliders off, so they cannot be clicked until the change
        // button calls DayOfTheWeekChangeClick.
        DayOfTheWeekTabToggleEnable(false);

        m_spDayOfTheWeekEffect = left.FindChild("Sp_Effect").GetComponent<UISprite>();
        m_spDayOfTheWeekEffect.gameObject.SetActive(false);

        left = transform.FindChild("UI_Left/UI_DayOftheWeekSelectDay");
        m_lbSelectDay = left.FindChild("UI_TabContents/Lb_SelectDay").GetComponent<UILabel>();
        m_lbSelectFreePassCount = left.FindChild("UI_TabContents/Lb_FreePassCountValue").GetComponent<UILabel>();
        m_lbMyAttack = left.FindChild("UI_TabContents/Lb_AttackValue").GetComponent<UILabel>();
        m_lbMyHP = left.FindChild("UI_TabContents/Lb_HPValue").GetComponent<UILabel>();
        UILabel m_lbMyLevel = left.FindChild("UI_TabContents/Sp_MyLevel/Lb_MyLevel").GetComponent<UILabel>();
        m_lbMyLevel.text = UserManager.instance.m_CurPlayingCharInfo.playerInfo.level.ToString();
        m_OptAtkArr = left.FindChild("UI_TabContents/Sp_AttackArr").GetComponent<UISprite>();
        m_OptHPArr = left.FindChild("UI_TabContents/Sp_HPArr").GetComponent<UISprite>();
        m_btDayOfTheWeekChange = left.FindChild("UI_TabContents/Bt_DayOfTheWeekChange").GetComponent<UIButton>();
        EventDelegate.Add(m_btDayOfTheWeekChange.onClick, () =>
        {
            DayOfTheWeekChangeClick();
        });

        m_lbLevelOfDifficultyAttackList = new List<UILabel>();
        m_lbLevelOfDifficultyHPList = new List<UILabel>();
        m_tgLevelOfDifficultySelectList = new List<UIToggle>();
        // Paths for difficulty i are built from UI_LevelOfDifficulty{i} for the labels and
        // Tg_LevelOfDifficulty{i} for the toggle. This fills the three lists in the same index
        // order.
        for (int i = 0; i < 4; ++i)
        {
            sb.Remove(0, sb.Length);
            sb.AppendFormat("UI_SelectDifficulty/UI_LevelOfDifficulty{0}/Lb_RecommendAttackValue", i);
            m_lbLevelOfDifficultyAttackList.Add(left.FindChild(sb.ToString()).GetComponent<UILabel>());
            sb.Remove(0, sb.Length);
            sb.AppendFormat("UI_SelectDifficulty/UI_LevelOfDifficulty{0}/Lb_RecommendHPValue", i);
            m_lbLevelOfDifficultyHPList.Add(left.FindChild(sb.ToString()).GetComponent<UILabel>());

            sb.Remove(0, sb.Length);
            sb.AppendFormat("UI_SelectDifficulty/Tg_LevelOfDifficulty{0}", i);
            m_tgLevelOfDifficultySelectList.Add(left.FindChild(sb.ToString()).GetComponent<UIToggle>());
            EventDelegate.Add(m_tgLevelOfDifficultySelectList[i].onChange, LevelOfDifficultyTabChange);
        }

        Transform right = transform.FindChild("UI_Right");
        m_lbStageName = right.FindChild("Lb_StageName").GetComponent<UILabel>();
        m_lbStageDescription = right.FindChild("Lb_StageDescription").GetComponent<UILabel>();

        m_lbBuffItemDescription = right.FindChild("Lb_BuffItemDescription").GetComponent<UILabel>();
        m_lbBuffItemDescription.text = "버프아이템을 선택해 주세요.";
        
        CharacterLobbyInfo charLobbyInfo = UserManager.instance.m_CurPlayingCharInfo;
        // Mode name slot 2 is the key used here for mini shop purchase data. ClickStart and
        // ChangeBuffItemInfo use the same slot.
        string m_strMode = charLobbyInfo.gModeName[2];
        charLobbyInfo.LoadMiniShopBoughtData(m_strMode);      

        m_btBag = right.FindChild("Bt_Bag").GetComponent<UIButton>();
        EventDelegate.Set(m_btBag.onClick, ClickInventory);
        m_btSkill = right.FindChild("Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Set(m_btSkill.onClick, ClickSkill);
        m_btStart = right.FindChild("Bt_Start").GetComponent<UIButton>();
        EventDelegate.Set(m_btStart.onClick, ClickStart);

        m_spClearReward = right.FindChild("Sp_ClearReward").GetComponent<UISprite>();
        m_lbClearRewardValue = m_spClearReward.transform.FindChild("Lb_Value").GetComponent<UILabel>();
        m_lbRewardValue = right.FindChild("Lb_RewardValue").GetComponent<UILabel>();

        // If the flag is already set, the day stored in the manager is restored. Otherwise the
        // flag is set and today's tab is shown.
        if (DayOfTheWeekDungeonManager.instance.bFirstDayOfTheWeek)
        {
            // DataSetting must run before GetMapDataByStageIndex below, because it sets nMapIndex
            // through SelectLevelOfDifficulty.
            DataSetting(DayOfTheWeekDungeonManager.instance.eDayOfTheWeek);
        }
        else
        {
            DayOfTheWeekDungeonManager.instance.bFirstDayOfTheWeek = true;
            DataSetting(DayOfTheWeekDungeonManager.instance.eToday);
        }

        MyInformation();

        // mData is captured here and in the buff toggle closures. A later difficulty change does
        // not refresh it.
        MapData mData = MapManager.instance.GetMapDataByStageIndex(DayOfTheWeekDungeonManager.instance.nMapIndex);

        SetMiniShopBuff(mData);

        m_FxButtons = new ParticleTurnSwitch[4];
        for (int i = 0; i < 4; ++i )
        {
            // The toggle is declared inside the loop, so each closure gets its own toggle.
            UIToggle tgBuffItem = transform.Find("UI_Right/UI_BuffItem" + i + "/Tg_BuffItem").GetComponent<UIToggle>();
            m_FxButtons[i] = tgBuffItem.transform.FindChild("UI_Activate/Sp_Check/FX_UI_Button").gameObject.AddComponent<ParticleTurnSwitch>();
            // The loop variable is shared by every pass of a for loop. Without this copy each
            // closure would see i after the loop, which is 4.
            int nIndex = i;
            // The toggle starts checked if that item was already bought for this mode, and its
            // effect is shown to match.
            tgBuffItem.value = charLobbyInfo.mShopInfos[m_strMode].bMiniShopBuy[i];
            m_FxButtons[i].gameObject.SetActive(tgBuffItem.value);
            EventDelegate.Add(tgBuffItem.onChange, () =>
            {
                ChangeBuffItemInfo(mData, nIndex, m_lbBuffItemDescription, tgBuffItem, tgBuffItem.value);
            });
        }

        eGAMEMODE nGameMode = eGAMEMODE.eDAILYDUNGEON;
        // Visiting the screen clears the daily dungeon new mark if it is set.
        if (UserManager.instance.m_CurPlayingCharInfo.GetModeNewMark(nGameMode))
            UserManager.instance.m_CurPlayingCharInfo.SetModeNewMark(nGameMode, false);
    }

    private void Start()
    {
        m_lbBuffItemDescription.text = "버프아이템을 선택 해 주세요.";
    }

    /// <summary>
    /// Enables or disables the BoxCollider on every day toggle, which decides whether the tabs can
    /// be clicked.
    /// </summary>
    private void DayOfTheWeekTabToggleEnable(bool p_bEnable)
    {
        for (int i = 0, iCount = m_tgDayOfTheWeekList.Count; i < iCount; ++i)
        {
            m_tgDayOfTheWeekList[i].GetComponent<BoxCollider>().enabled = p_bEnable;
        }
    }

    void DayOfTheWeekChangeClick()
    {
        m_spDayOfTheWeekEffect.gameObject.SetActive(true);
        DayOfTheWeekTabToggleEnable(true);
    }

    /// <summary>
    /// The loop takes the first toggle whose value is true, and its index becomes the new day.
    /// </summary>
    void DayOfTheWeekTabChange()
    {
        DayoftheWeek eBeforeTab = DayOfTheWeekDungeonManager.instance.eDayOfTheWeek;
        for (int i = 0, iCount = m_tgDayOfTheWeekList.Count; i < iCount; ++i)
        {
            if (m_tgDayOfTheWeekList[i].value)
            {
                DayOfTheWeekTabStateChange(eBeforeTab, (DayoftheWeek)i);
                break;
            }
        }
    }

    void DayOfTheWeekTabStateChange(DayoftheWeek p_eBeforeTab, DayoftheWeek p_eCurrentTab)
    {
        // Nothing happens if the picked day is already the stored one. This also covers an
        // onChange that lands on the current tab.
        if (p_eCurrentTab == DayOfTheWeekDungeonManager.instance.eDayOfTheWeek)
            return;

        // After a real change the tabs are locked again and the effect is hidden, so picking
        // another day means pressing the change button again.
        m_spDayOfTheWeekEffect.gameObject.SetActive(false);
        DayOfTheWeekTabToggleEnable(false);

        switch (p_eBeforeTab)
        {
            case DayoftheWeek.SUNDAY:
                break;
            case DayoftheWeek.MONDAY:
                break;
            case DayoftheWeek.TUESDAY:
                break;
            case DayoftheWeek.WEDNESDAY:
                break;
            case DayoftheWeek.THURSDAY:
                break;
            case DayoftheWeek.FRIDAY:
                break;
            case DayoftheWeek.SATURDAY:
                break;
        }

        // The new day must be stored first, because the settings and MyInformation calls below
        // read it from the manager.
        DayOfTheWeekDungeonManager.instance.eDayOfTheWeek = p_eCurrentTab;

        SelectDayOfTheWeekLevelOfDifficultySetting(p_eCurrentTab);
        MyInformation();
    }

    /// <summary>
    /// Shows the given day's label and difficulty data, checks its tab, and makes that tab's
    /// UI_Activate child visible and its UI_Deactivate child hidden.
    /// </summary>
    void DataSetting(DayoftheWeek p_eDayOfTheWeek)
    {
        SelectDayOfTheWeekLevelOfDifficultySetting(p_eDayOfTheWeek);
        m_tgDayOfTheWeekList[(int)p_eDayOfTheWeek].value = true;

        m_tgDayOfTheWeekList[(int)p_eDayOfTheWeek].transform.FindChild("UI_Activate").gameObject.SetActive(true);
        m_tgDayOfTheWeekList[(int)p_eDayOfTheWeek].transform.FindChild("UI_Deactivate").gameObject.SetActive(false);
    }

    void SelectDayOfTheWeekLevelOfDifficultySetting(DayoftheWeek p_eDayOfTheWeek)
    {
        switch (p_eDayOfTheWeek)
        {
            case DayoftheWeek.SUNDAY:
                m_lbSelectDay.text = "일요일";
                break;
            case DayoftheWeek.MONDAY:
                m_lbSelectDay.text = "월요일";
                break;
            case DayoftheWeek.TUESDAY:
                m_lbSelectDay.text = "화요일";
                break;
            case DayoftheWeek.WEDNESDAY:
                m_lbSelectDay.text = "수요일";
                break;
            case DayoftheWeek.THURSDAY:
                m_lbSelectDay.text = "목요일";
                break;
            case DayoftheWeek.FRIDAY:
                m_lbSelectDay.text = "금요일";
                break;
            case DayoftheWeek.SATURDAY:
                m_lbSelectDay.text = "토요일";
                break;
        }

        // The loop runs over the label count (4), so the row for each day needs at least four
        // difficulty entries. GetGoodsString formats each recommended value for display.
        for (int i = 0, iCount = m_lbLevelOfDifficultyAttackList.Count; i < iCount; ++i)
        {
            m_lbLevelOfDifficultyAttackList[i].text = UtilManager.instance.GetGoodsString(CDataManager.dyEventMapDataList[(int)p_eDayOfTheWeek][i].nOptmalAtt);
            m_lbLevelOfDifficultyHPList[i].text = UtilManager.instance.GetGoodsString(CDataManager.dyEventMapDataList[(int)p_eDayOfTheWeek][i].nOptimalHP);
        }

        // The difficulty and free pass display are refreshed too, because both depend on the
        // selected day.
        SelectLevelOfDifficulty(DayOfTheWeekDungeonManager.instance.eDungeonLevel);

        FreePassShow();
    }

    /// <summary>
    /// Shows the player's attack and max HP and compares each with the recommended values for the
    /// current day and difficulty.
    /// </summary>
    void MyInformation()
    {
        PlayerInfo playerInfo = PlayerManager.instance.GetMyPlayerInfo();
        int nMyAttack = 0;
        int nMyHP = 0;
        EventMapData eventMapData = CDataManager.dyEventMapDataList[(int)DayOfTheWeekDungeonManager.instance.eDayOfTheWeek][(int)DayOfTheWeekDungeonManager.instance.eDungeonLevel];

        // The damage data is recomputed with the current buffs before it is read, so the shown
        // values reflect the present equipment and buff state.
        playerInfo.playerCharBase.damageCalculationData.DataSetting(playerInfo, playerInfo.playerCharBase.m_BuffController);

        // The float values are truncated to int before display and comparison.
        nMyAttack = (int)playerInfo.playerCharBase.damageCalculationData.fITEM_ATTACK;
        m_lbMyAttack.text = nMyAttack.ToString();
        nMyHP = (int)playerInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT;
        m_lbMyHP.text = nMyHP.ToString();

        // A value equal to the recommended one counts as high. For example, attack 900 against a
        // recommendation of 1000 gets the flipped scale (1, -1, 1).
        if (nMyAttack >= eventMapData.nOptmalAtt)
        {
            m_OptAtkArr.transform.localScale = GetArrayScale(true);
        }
        else
        {
            m_OptAtkArr.transform.localScale = GetArrayScale(false);
        }

        if (nMyHP >= eventMapData.nOptimalHP)
        {
            m_OptHPArr.transform.localScale = GetArrayScale(true);
        }
        else
        {
            m_OptHPArr.transform.localScale = GetArrayScale(false);
        }

    }

    /// <summary>
    /// Returns (1, 1, 1) for high and (1, -1, 1) for low. The negative y flips the arrow sprite
    /// vertically.
    /// </summary>
    Vector3 GetArrayScale(bool bHigh)
    {
        Vector3 v3Value = new Vector3(1, 1, 1);
        if (!bHigh) v3Value.y = -1;
        return v3Value;
    }

    /// <summary>
    /// Same first-checked-toggle scan as the day tabs, mapping toggle index i to (DungeonLevel)i.
    /// </summary>
    void LevelOfDifficultyTabChange()
    {
        DungeonLevel eBeforeTab = DayOfTheWeekDungeonManager.instance.eDungeonLevel;
        for (int i = 0, iCount = m_tgLevelOfDifficultySelectList.Count; i < iCount; ++i)
        {
            if (m_tgLevelOfDifficultySelectList[i].value)
            {
                LevelOfDifficultyTabStateChange(eBeforeTab, (DungeonLevel)i);
                break;
            }
        }
    }

    void LevelOfDifficultyTabStateChange(DungeonLevel p_eBeforeTab, DungeonLevel p_eCurrentTab)
    {
        if (p_eCurrentTab == DayOfTheWeekDungeonManager.instance.eDungeonLevel)
            return;

        switch (p_eBeforeTab)
        {
            case DungeonLevel.HARD:
                break;
            case DungeonLevel.COMMON:
                break;
            case DungeonLevel.WHITE:
                break;
            case DungeonLevel.GREEN:
                break;
        }

        // The level is stored before SelectLevelOfDifficulty and MyInformation, which both read it
        // back from the manager.
        DayOfTheWeekDungeonManager.instance.eDungeonLevel = p_eCurrentTab;

        SelectLevelOfDifficulty(p_eCurrentTab);
        MyInformation();
    }

    void SelectLevelOfDifficulty(DungeonLevel p_eDungeonLevel)
    {
        switch (p_eDungeonLevel)
        {
            case DungeonLevel.HARD:
                break;
            case DungeonLevel.COMMON:
                break;
            case DungeonLevel.WHITE:
                break;
            case DungeonLevel.GREEN:
                break;
        }

        // The row comes from the day stored in the manager and the given difficulty.
        EventMapData eventMapData = CDataManager.dyEventMapDataList[(int)DayOfTheWeekDungeonManager.instance.eDayOfTheWeek][(int)p_eDungeonLevel];
        // nMapIndex is set to the row's start stage. SendEnterDayDungeon sends this value, and
        // Awake uses it to find the map data for the buff items.
        DayOfTheWeekDungeonManager.instance.nMapIndex = eventMapData.nStartStageIndex;

        m_lbStageName.text = eventMapData.strStageName;
        m_lbStageDescription.text = eventMapData.strDescription;

        // A missing reward entry (null) leaves the reward sprite and labels unchanged.
        MapRewardInfoData mapRewardInfoData = CDataManager.dyStageIndexMapRewardInfoData[eventMapData.nStartStageIndex]; 

        if (mapRewardInfoData != null)
        {
            // Every pass overwrites the same sprite and label, so with several entries only the
            // last atlas and sprite stay visible. The count shown is always the row's RewardCount.
            for (int i = 0; i < mapRewardInfoData.strAtlasName.Count; i++)
            {
                m_spClearReward.atlas = ResourceManager.instance.GetAtlas(mapRewardInfoData.strAtlasName[i]);
                m_spClearReward.spriteName = mapRewardInfoData.strSpriteName[i];
                m_lbClearRewardValue.text = string.Format ("x{0}", eventMapData.RewardCount);
            }
            // Needs at least one description entry.
            m_lbRewardValue.text = mapRewardInfoData.strDescription[0];
        }
    }

    void ClickInventory()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);
    }

    void ClickSkill()
    {
    }

    /// <summary>
    /// The selected day being today with the free pass unused is the only case that enters without
    /// a popup. Only that path saves the mini shop purchases first.
    /// </summary>
    void ClickStart()
    {
        bool bFreeMode = false;
        int nCost = 0;
        if(DayOfTheWeekDungeonManager.instance.eToday == DayOfTheWeekDungeonManager.instance.eDayOfTheWeek)
        {
            if(false == DayOfTheWeekDungeonManager.instance.bFreePassUse)
            {
                CharacterLobbyInfo charLobbyInfo = UserManager.instance.m_CurPlayingCharInfo;
                string m_strMode = charLobbyInfo.gModeName[2];
                charLobbyInfo.SaveMiniShopBoughtData(m_strMode);
                SendEnterDayDungeon();
                return;
            }

            // bFreeMode is true only when the selected day is today and the pass is already used.
            // It chooses nReentryPrice. Any other day uses nDifferentReentryPrice.
            bFreeMode = true;
        }

        EventMapData eventMapData = CDataManager.dyEventMapDataList[(int)DayOfTheWeekDungeonManager.instance.eDayOfTheWeek][(int)DayOfTheWeekDungeonManager.instance.eDungeonLevel];

        if( bFreeMode )
        {
            nCost = eventMapData.nReentryPrice;
        }
        else
        {
            nCost = eventMapData.nDifferentReentryPrice;
        }

        // The popup component is created first, then fetched and cast so it can show the cost and
        // call SendEnterDayDungeon on confirm.
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DayOftheWeekDungeonReentry);
        ((UI_DayOftheWeekDungeonReentry)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DayOftheWeekDungeonReentry)).PopupShow(nCost.ToString(), SendEnterDayDungeon);
    }

    void SendEnterDayDungeon()
    {
        NetworkManager.instance.networkSender.SendEnterDayDungeon(DayOfTheWeekDungeonManager.instance.eDayOfTheWeek, DayOfTheWeekDungeonManager.instance.eDungeonLevel, DayOfTheWeekDungeonManager.instance.nMapIndex);
    }

    /// <summary>
    /// Shows or hides the item's particle effect. The label shows whatever text ChooseMiniShopBuff
    /// returns for this item index and checked state under mode slot 2.
    /// </summary>
    void ChangeBuffItemInfo(MapData mData, int nIndex, UILabel lbItemInfo, UIToggle toggle, bool bCheck)
    {
        m_FxButtons[nIndex].gameObject.SetActive(bCheck);
        lbItemInfo.text = mData.ChooseMiniShopBuff(UserManager.instance.m_CurPlayingCharInfo.gModeName[2], nIndex, bCheck);
    }

    void SetMiniShopBuff(MapData mData)
    {
        UISprite spBuffIcon = null;
        UILabel lbBuffCost;

        // Items 0 to 2 get their icon and cost label filled by the map data.
        for (int i = 0; i < 3; ++i)
        {
            spBuffIcon = transform.Find("UI_Right/UI_BuffItem" + i + "/Sp_Icon").GetComponent<UISprite>();
            lbBuffCost = transform.Find("UI_Right/UI_BuffItem" + i + "/Lb_Cost").GetComponent<UILabel>();

            mData.SetMiniShopBuff(mData, ref spBuffIcon, ref lbBuffCost, i);
        }

        // For index 3 only the cost label is looked up. spBuffIcon still refers to the item 2 icon
        // from the last pass of the loop.
        lbBuffCost = transform.Find("UI_Right/UI_BuffItem3/Lb_Cost").GetComponent<UILabel>();
        mData.SetMiniShopBuff(mData, ref spBuffIcon, ref lbBuffCost, 3);
    }

    void FreePassShow()
    {
        // Shows "1/1" only when the selected day is today and the pass is unused. Any other day
        // shows "0/1".
        if (DayOfTheWeekDungeonManager.instance.eToday == DayOfTheWeekDungeonManager.instance.eDayOfTheWeek
            && !DayOfTheWeekDungeonManager.instance.bFreePassUse)
            m_lbSelectFreePassCount.text = "1/1";
        else
            m_lbSelectFreePassCount.text = "0/1"; 

    }

    void ClickGoShop()
    {
        // The shop opens on its stat item state only if it is not already active.
        if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
        {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
        }
    }
}
