/*
 * Builds the pre-stage lobby for the map stored in MapManager.LastPlayMapData: Awake fills the
 * title, four buff-item toggles, the attack and defence comparison, the reward grid, the rank
 * stars and the chapter clear-reward gauge. The toggles write their state into the current
 * character's mShopInfos entry keyed by gModeName[0], which Awake loads first and
 * ClickSinglePlayStart saves before requesting dungeon entry. GetAttackText and GetDefenseText set
 * m_AttkPer and m_DefPer as a side effect, and Awake reads them afterwards to pick the difficulty
 * sprites. ReceiveFromServer updates the chapter count after a chapter reward reply and redraws
 * the gauge through InitChapterReward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_StageNewLobby : BaseScene
{
    private GameObject m_goOriginalContent;
    private List<UI_StageLobby_RewardContent> m_contents;
    private UITable m_table;

    private UILabel lbItemInfo;
    private uint m_buffItemTotalCost;
    private PlayerInfo m_PlayerInfo;
    private float m_AttkPer = 0;
    private float m_DefPer = 0;
    private Transform[] m_FxBtn = new Transform[4];

    private void Awake()
    {
        bool bClear = true;

        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        UILabel lbTitle = transform.Find("UI_BackGround/Sp_TopBar/Lb_Title").GetComponent<UILabel>();
        var nCurSubStageIndex = MapManager.instance.LastPlayMapData.curStageIndex;
        // A curStageIndex of 0 is shown as sub-stage 10, so theme 3 with index 0 gives a title
        // ending in 3-10.
        if (nCurSubStageIndex == 0) nCurSubStageIndex = 10;
        lbTitle.text = string.Format("{0} {1}-{2}", MapManager.instance.LastPlayMapData.StageName, MapManager.instance.LastPlayMapData.ThemeIndex, nCurSubStageIndex);
        lbItemInfo = transform.Find("UI_MiniShop/Sp_MiniShopBar/Lb_BuffItemDescription").GetComponent<UILabel>();

        m_PlayerInfo = PlayerManager.instance.m_PlayerInfo[0];
        CharacterLobbyInfo character = UserManager.instance.m_CurPlayingCharInfo;
        MapData mapData = MapManager.instance.LastPlayMapData;
        // The mode key gModeName[0] selects the mShopInfos entry; its saved buy flags must be
        // loaded here before the toggle loop reads them.
        string key = character.gModeName[0];
        character.LoadMiniShopBoughtData(key);
        // Fills each slot's icon and cost label before the toggles are wired.
        SetMiniShopBuff(mapData);

        for(int i = 0; i < 4; ++i)
        {
            UIToggle BuffItem = transform.Find("UI_MiniShop/UI_BuffItem" + i + "/Tg_BuffItem").GetComponent<UIToggle>();
            m_FxBtn[i] = transform.FindChild("UI_MiniShop/UI_BuffItem" + i + "/Tg_BuffItem/UI_Activate/Sp_Check/FX_UI_Button");

            // A per-iteration copy of i, because a C# for-loop variable is shared by every lambda
            // created in the loop; capturing i directly would make every handler see 4.
            int nIndex = i;
            // The toggle starts from the stored flag, and the change handler is attached only
            // after this assignment.
            BuffItem.value = character.mShopInfos[key].bMiniShopBuy[i];

            EventDelegate.Add(BuffItem.onChange, () =>
            {
                ChangeBuffItemInfo(nIndex, lbItemInfo, BuffItem, BuffItem.value);
            });
            
            // The glow effect mirrors the restored toggle state; ChangeBuffItemInfo keeps it in
            // step on later changes.
            GameObject fxBtn = BuffItem.transform.Find("UI_Activate/Sp_Check/FX_UI_Button").gameObject;
            
            if(BuffItem.value)
            {
                fxBtn.gameObject.SetActive(true);
            }
            else
            {
                fxBtn.gameObject.SetActive(false);
            }            
        }

        // 인벤토리 버튼
        UIButton bt_inven = transform.Find("UI_Buttons/Bt_Bag").GetComponent<UIButton>();
        // EventDelegate.Set replaces any earlier click handler instead of appending one.
        EventDelegate.Set(bt_inven.onClick, () =>
        {
            ClickInventory();
        });

        // 스킬 버튼
        UIButton bt_skill = transform.Find("UI_Buttons/Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Set(bt_skill.onClick, () =>
        {
            ClickSkill();
        });

        // 시작 버튼
        UIButton bt_start = transform.Find("UI_Buttons/Bt_Start").GetComponent<UIButton>();
        EventDelegate.Set(bt_start.onClick, () =>
        {
            ClickSinglePlayStart();
        });

        UILabel lbHp = transform.Find("UI_Buttons/Bt_Start/Sp_Ap/Lb_Value").GetComponent<UILabel>();

        // Auto-skill starts off on every lobby entry; checking toggle slot 3 is what turns it on.
        PlayerManager.instance.m_bAutoPlay_SKill = false;

        // 캐릭터 전투력 설정
        m_PlayerInfo.playerCharBase.damageCalculationData.DataSetting(m_PlayerInfo, m_PlayerInfo.playerCharBase.m_BuffController);

        UILabel lbAtk = transform.Find("UI_Difficulty/Lb_rcAtk_Value").GetComponent<UILabel>();
        lbAtk.text = GetAttackText();

        UILabel lbDef = transform.Find("UI_Difficulty/Lb_rcDef_Value").GetComponent<UILabel>();
        lbDef.text = GetDefenseText();

        // Valid only after both text getters ran. Example: attack 1,200 against an optimal 1,000
        // gives m_AttkPer 20 and, with m_DefPer 0, a sum of 20, which falls in the middle band.
        float m_SumPer = (m_AttkPer + m_DefPer);

        UISprite[] sp_ForePower = new UISprite[3];

        for (int i = 0; i < sp_ForePower.Length; ++i)
        {
            sp_ForePower[i] = transform.FindChild("UI_Difficulty/UI_Difficulty/UI_Diff" + i + "/Sp_Fore").GetComponent<UISprite>();
        }

        // Below -20 all three sprites show, above 20 only sprite 2, otherwise sprites 1 and 2; a
        // lower sum lights more sprites.
        if (m_SumPer < -20)
        {
            sp_ForePower[0].gameObject.SetActive(true);
            sp_ForePower[1].gameObject.SetActive(true);
            sp_ForePower[2].gameObject.SetActive(true);
        }
        else if (m_SumPer > 20)
        {
            sp_ForePower[0].gameObject.SetActive(false);
            sp_ForePower[1].gameObject.SetActive(false);
            sp_ForePower[2].gameObject.SetActive(true);
        }
        else
        {
            sp_ForePower[0].gameObject.SetActive(false);
            sp_ForePower[1].gameObject.SetActive(true);
            sp_ForePower[2].gameObject.SetActive(true);
        }

        m_table = transform.Find("UI_Reward/UI_Table/ScrollView/Table").GetComponent<UITable>();
        // The template stays hidden; CreateRewards clones it once per reward item.
        m_goOriginalContent = transform.Find("UI_Reward/UI_Table/Bt_ContentOriginal").gameObject;
        m_goOriginalContent.SetActive(false);

        m_contents = new List<UI_StageLobby_RewardContent>();
        List<ItemData> items = GetRewards();
        
        m_contents = CreateRewards(m_contents, items, m_goOriginalContent, m_table);

        // 레벨 Star
        for (int i = 0; i < 3; ++i)
        {
            // All three stars are hidden first so that only the rank count can turn stars back on.
            transform.Find("UI_BackGround/Sp_Star" + i).gameObject.SetActive(false);
        }

        // Stages with no rank entry keep every star hidden. Otherwise stars 0 to rank-1 show only
        // when LastPlayMapData.IsClear is true; a rank of 2 on a cleared stage lights stars 0 and
        // 1.
        if (UserManager.instance.m_CurPlayingCharInfo.m_StageRankDic.ContainsKey(MapManager.instance.LastPlayMapData.StageIndex))
        {
            for (int i = 0; i < UserManager.instance.m_CurPlayingCharInfo.m_StageRankDic[MapManager.instance.LastPlayMapData.StageIndex].rank; ++i)
            {
                transform.Find("UI_BackGround/Sp_Star" + i).gameObject.SetActive(MapManager.instance.LastPlayMapData.IsClear == bClear);
            }

            Debug.Log("## Rank Point = " + UserManager.instance.m_CurPlayingCharInfo.StarRankPoint);
        }

        InitChapterReward();
    }

    private void Start()
    {
        // Start runs after Awake, giving the description label its initial prompt even when
        // toggles were restored as bought.
        lbItemInfo.text = "버프아이템을 선택 해 주세요.";
    }

    private void Update()
    {
        // Pressing X marks the run for automatic clearing and requests dungeon entry directly,
        // without saving the mini-shop flags as ClickSinglePlayStart does.
        if (Input.GetKeyDown(KeyCode.X))
        {
            InGameManager.instance.m_bAutoClearSingleMode = true;
            NetworkManager.instance.networkSender.SendEnterDungeon(MapManager.instance.LastPlayMapData.StageIndex);
        }
    }

    public void ReceiveFromServer(blame_messages.ReceiveChapterRewardRepl message)
    {
        // The wallet value is formatted with n0, so 15000 shows with group separators, such as
        // 15,000 under an English culture.
        string strGetText = string.Format("{0}골드를 획득했습니다.", message.wallet.value.ToString("n0"));
        PopupManager.instance.ShowPopupOneButton(strGetText, CDataManager.m_LocalText["ok"]);

        // Only the first entry whose chapter_id matches the current theme is updated; without a
        // match the counts stay as they were, and the gauge is redrawn either way.
        for (int i = 0; i < UserManager.instance.ChapterCounts.Count; i++)
        {
            if (UserManager.instance.ChapterCounts[i].chapter_id == MapManager.instance.LastPlayMapData.ThemeIndex)
            {
                UserManager.instance.ChapterCounts[i].count = message.remain_chapter_count;
                break;
            }
        }

        InitChapterReward();
    }

    private List<ItemData> GetRewards()
    {
        PlayerInfo player = PlayerManager.instance.m_PlayerInfo[0];

        // Reward lists come from the stage's RewardStageData row, split by class.
        RewardStageData data = new RewardStageData(MapManager.instance.LastPlayMapData.StageIndex);

        List<ItemData> items = new List<ItemData>();

        // Warriors use Reward_Class1 and wizards Reward_Class2; for any other job the list stays
        // empty. Errors while generating wizard items are logged and the items produced so far are
        // kept.
        switch (player.jobType)
        {
            case eCharacter.eWarrior:
                for (int i = 0; i < data.Reward_Class1.Count; ++i)
                {
                    ItemData item = ItemManager.instance.GenerateItem(data.Reward_Class1[i]);
                    items.Add(item);
                }
                break;
            case eCharacter.eWizard:
                try
                {
                    for (int i = 0; i < data.Reward_Class2.Count; ++i)
                    {
                        ItemData item = ItemManager.instance.GenerateItem(data.Reward_Class2[i]);
                        items.Add(item);
                    }
                }
                catch(Exception err)
                {
                    Debug.Log("UI_StageNewLobby.Err = " + err.ToString());
                }               
                break;
        }

        // Sorts in place, so the returned reference can be ignored.
        GetSortItemByGrade(items);

        return items;
    }

    /// <summary>
    /// Destroys the previous widgets immediately so the table does not lay them out alongside the
    /// new ones in the same frame, then clones the hidden template once per item.
    /// </summary>
    private List<UI_StageLobby_RewardContent> CreateRewards(List<UI_StageLobby_RewardContent> prevContents, List<ItemData> items, GameObject goOriginalContent, UITable table)
    {
        for (int i = 0; i < prevContents.Count; ++i)
        {
            GameObject.DestroyImmediate(prevContents[i].gameObject);
        }

        List<UI_StageLobby_RewardContent> contents = new List<UI_StageLobby_RewardContent>();

        for (int i = 0; i < items.Count; ++i)
        {
            UI_StageLobby_RewardContent content = GameObject.Instantiate(goOriginalContent).AddComponent<UI_StageLobby_RewardContent>();

            // Column index wraps by table width: with 4 columns, item 5 gets column 1.
            int column = i % table.columns;

            content.Init(items[i], column);
            content.transform.parent = table.transform;
            // Reparenting keeps the clone's world scale, so the local scale is reset to match the
            // table.
            content.transform.localScale = Vector3.one;
            content.gameObject.SetActive(true);
            contents.Add(content);
        }

        // Positions are computed once, after every clone has been added.
        table.Reposition();

        return contents;
    }

    private List<ItemData> GetSortItemByGrade(List<ItemData> content)
    {
        // Ascending by Grade, lowest first; List.Sort is not stable, so equal grades may change
        // order.
        content.Sort(delegate (ItemData item1, ItemData item2)
        {
            return item1.Grade.CompareTo(item2.Grade);
        });

        return content;
    }

    /// <summary>
    /// Runs on each change of toggle nIndex: stores the new flag in the character's mShopInfos
    /// entry, syncs the glow effect and updates the description label and the auto-skill flag.
    /// </summary>
    private void ChangeBuffItemInfo(int nIndex, UILabel lbItemInfo, UIToggle toggle, bool bCheck)
    {
        var curMapData = MapManager.instance.LastPlayMapData;

        if(bCheck)
        {
            lbItemInfo.gameObject.SetActive(true);
            m_FxBtn[nIndex].gameObject.SetActive(true);
        }
        else
        {
            m_FxBtn[nIndex].gameObject.SetActive(false);
        }

        CharacterLobbyInfo character = UserManager.instance.m_CurPlayingCharInfo;

        string key = character.gModeName[0];
        // This write is what ClickSinglePlayStart later saves.
        character.mShopInfos[key].bMiniShopBuy[nIndex] = bCheck;

        GameObject fxBtn = toggle.transform.Find("UI_Activate/Sp_Check/FX_UI_Button").gameObject;

        if (toggle.value)
        {
            fxBtn.gameObject.SetActive(true);
        }
        else
        {
            fxBtn.gameObject.SetActive(false);
        }

        // Slots 0 to 2 take their text from the map's mini-shop description; slot 3 is auto-skill
        // and sets PlayerManager.m_bAutoPlay_SKill.
        if (bCheck)
        {
            switch(nIndex)
            {
                case 0:
                case 1:
                case 2:
                    lbItemInfo.text = curMapData.GetMiniShopDescription(curMapData, nIndex);
                    break;

                case 3:
                    lbItemInfo.text = "자동으로 스킬을 사용합니다.";
                    Debug.Log(bCheck);
                    PlayerManager.instance.m_bAutoPlay_SKill = bCheck;
                    break;
            }
        }
        else
        {
            if (nIndex == 3)
                PlayerManager.instance.m_bAutoPlay_SKill = false;
            // After unchecking, the label shows the first still-bought slot in order 0 to 3 and
            // returns; unchecking slot 1 while slots 2 and 3 stay bought shows slot 2's
            // description.
            for (int i = 0; i < 4; ++i)
            {
                if (UserManager.instance.m_CurPlayingCharInfo.mShopInfos[character.gModeName[0]].bMiniShopBuy[i])
                {
                    if(i < 3)
                    {
                        lbItemInfo.text = curMapData.GetMiniShopDescription(curMapData, i);
                    }
                    else
                    {
                        lbItemInfo.text = "자동으로 스킬을 사용합니다.";
                    }

                    return;
                }
            }
        }

        // Reached after checking a slot or when no slot is left bought; IsAllBuffItemOff then
        // resets the label to the prompt.
        if (curMapData.IsAllBuffItemOff(key))
        {
            lbItemInfo.text = "버프아이템을 선택해 주세요.";
        }
    }

    /// <summary>
    /// 적합성 미니샵 세팅
    /// </summary>
    private void SetMiniShopBuff(MapData mData)
    {
        // spIcon lives outside the loop because slot 3 looks up only its cost label and is passed
        // the icon reference left from slot 2.
        UISprite spIcon = null;
        UILabel lbValue;
        for (int i = 0; i < 3; ++i)
        {
            spIcon = transform.Find("UI_MiniShop/UI_BuffItem" + i + "/Sp_Icon").GetComponent<UISprite>();
            lbValue = transform.Find("UI_MiniShop/UI_BuffItem" + i + "/Lb_Cost").GetComponent<UILabel>();
            mData.SetMiniShopBuff(mData, ref spIcon, ref lbValue, i);
            // Accumulates all four slot prices; the field starts at 0 for each lobby instance.
            m_buffItemTotalCost += mData.MiniShopPrice[i];
        }

        lbValue = transform.Find("UI_MiniShop/UI_BuffItem3/Lb_Cost").GetComponent<UILabel>();
        mData.SetMiniShopBuff(mData, ref spIcon, ref lbValue, 3);
        m_buffItemTotalCost += mData.MiniShopPrice[3];
    }

    /// <summary>
    /// 공격력 문자열 가져오기
    /// </summary>
    private string GetAttackText()
    {
        // Level attack plus item attack, truncated to int.
        int nAttack = (int)(m_PlayerInfo.playerCharBase.damageCalculationData.nLV_ATTACK + m_PlayerInfo.playerCharBase.damageCalculationData.fITEM_ATTACK);
        int nOpAtt = (int)MapManager.instance.LastPlayMapData.OptimalAtt;
        int nDiff = nAttack - nOpAtt;
        // Only a strictly positive difference gets the plus sign and the [FF370A] colour; zero
        // shows as -0 in [008CFF]. Example: attack 950 against 1,000 returns 1,000
        // ([008CFF]-50[-]), with [-] closing the NGUI colour tag.
        string col = 0 < nDiff ? "[FF370A]" : "[008CFF]";
        string sign = 0 < nDiff ? "+" : "-";

        // Percentage difference from the optimum, read later by Awake; 950 against 1,000 gives -5.
        m_AttkPer = ((float)nDiff / nOpAtt) * 100;

        return string.Format("{0} ({1}{2}{3}[-])", nOpAtt.ToString("n0"), col, sign, Math.Abs(nDiff).ToString("n0"));
    }

    /// <summary>
    /// 방어력 문자열 가져오기
    /// </summary>
    private string GetDefenseText()
    {
        int nDef = (int)m_PlayerInfo.playerCharBase.damageCalculationData.fTOTAL_DEFENSE;
        // With the optimum fixed at 0, m_DefPer stays 0 and the text shows 0 plus the full
        // defence, such as 0 ([FF370A]+300[-]) for defence 300.
        int nOpDef = 0; // 맵마다 최적성 방어력이 메타에 없음
        int nDiff = nDef - nOpDef;
        string col = (0 < (nDef - nOpDef)) ? "[FF370A]" : "[008CFF]";
        string sign = (0 < (nDef - nOpDef)) ? "+" : "-";

        m_DefPer = (nOpDef != 0) ? ((float)nDiff / nOpDef) * 100 : 0;

        return string.Format("{0} ({1}{2}{3}[-])", nOpDef.ToString("n0"), col, sign, Math.Abs(nDiff).ToString("n0"));
    }

    private void ClickInventory()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);
    }

    private void ClickSkill()
    {
    }

    private void ClickSinglePlayStart()
    {
        CharacterLobbyInfo character = UserManager.instance.m_CurPlayingCharInfo;
        string key = character.gModeName[0];
        // Persists the toggle flags under the same mode key that Awake loaded, before requesting
        // dungeon entry.
        character.SaveMiniShopBoughtData(key);

        NetworkManager.instance.networkSender.SendEnterDungeon(MapManager.instance.LastPlayMapData.StageIndex);
    }

    private void ClickGoShop()
    {
        // Shows the shop on the stat-item tab only when it is not already open.
        if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
        {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
        }
    }

    /// <summary>
    /// Redraws the chapter clear-reward block; called from Awake and again after each reward reply.
    /// </summary>
    private void InitChapterReward()
    {
        UILabel lbChapter = transform.Find("UI_ClearReward/Lb_ChapterIdx").GetComponent<UILabel>();
        lbChapter.text = string.Format("CHAPTER{0}", MapManager.instance.LastPlayMapData.ThemeIndex);

        UILabel lbRewardGold = transform.Find("UI_ClearReward/Sp_ClearReward_GoldIcon/Lb").GetComponent<UILabel>();
        // The gold amount comes from the chapter reward table, 0 when the chapter has no row.
        lbRewardGold.text = string.Format("{0}", GetRewardValue(MapManager.instance.LastPlayMapData.ThemeIndex).ToString("n0"));

        UIButton btnContinent = transform.Find("UI_ClearReward/Btn_ClearReward").GetComponent<UIButton>();
        // Set rather than Add keeps a single click handler even though this method runs more than
        // once.
        EventDelegate.Set(btnContinent.onClick, () =>
        {
            NetworkManager.instance.networkSender.SendReceiveChapterRewardReq(MapManager.instance.LastPlayMapData.ThemeIndex);
        });
        
        int nCleatCount = GetRewardNumber(MapManager.instance.LastPlayMapData.ThemeIndex);
        UISlider slider = transform.Find("UI_ClearReward/Sl_ClearReward_GaugeBg").GetComponent<UISlider>();
        // Five clears fill the gauge: a count of 3 gives value 0.6 and text 3/5, with the block
        // sprite shown and the effect hidden until the count reaches 5.
        slider.value = ((float)nCleatCount / 5);

        UILabel lbProgress = transform.Find("UI_ClearReward/Lb_Progress").GetComponent<UILabel>();
        lbProgress.text = string.Format("{0}/5", nCleatCount);

        GameObject spBlock = transform.Find("UI_ClearReward/Btn_ClearReward/Sp_Block").gameObject;
        spBlock.SetActive(nCleatCount < 5);

        GameObject fxBtn = transform.Find("UI_ClearReward/Btn_ClearReward/FX_UI_Button").gameObject;

        if (nCleatCount >= 5)
        {
            fxBtn.SetActive(true);
        }
        else
        {
            fxBtn.SetActive(false);
        }
    }

    private int GetRewardNumber(int nChapterIndex)
    {
        // Returns the first matching chapter's count, or 0 when the chapter has no entry.
        for(int i = 0; i < UserManager.instance.ChapterCounts.Count; i++)
        {
            if (UserManager.instance.ChapterCounts[i].chapter_id == nChapterIndex)
            {
                return (int)UserManager.instance.ChapterCounts[i].count;
            }
        }
        return 0;
    }

    private long GetRewardValue(int nChapterIndex)
    {
        // Linear scan of the reward table; the first row with this chapter index wins.
        for(int i = 0; i < CExcelData_REWARD_CHAPTER_DATA.instance.REWARD_CHAPTER_DATABASE_nRecordCount; ++i)
        {
            if(CExcelData_REWARD_CHAPTER_DATA.instance.REWARD_CHAPTER_DATABASE_GetCHAPTER_INDEX(i) == nChapterIndex)
            {
                return CExcelData_REWARD_CHAPTER_DATA.instance.REWARD_CHAPTER_DATABASE_GetREWARD_VALUE(i);
            }
        }
        return 0;
    }
}
