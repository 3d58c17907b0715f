/*
 * Sets up the world map screen. Awake shows the top info bar and back button, then wires each game
 * mode tile to its action. Through SetGameModeOpen, each tile shows either its unlock button or a
 * lock with the required level, and MainManager new-mark keys of the form mode name plus "_New"
 * drive the badges. Raid tiles use m_iStageAndBoss to turn a stage index into a boss index.
 * SetRaidDungeon opens the raid info popup and stores the stage in RaidManager. Start reads that
 * stage to reopen the popup for quick play or invites, and OnDestroy clears the quick play flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_WorldMap : BaseScene
{

    //레이드 스테이지 인덱스와 보스 인덱스.
    private Dictionary<int, uint> m_iStageAndBoss;
    /// <summary>
    /// Must run before Start, which reads the m_iStageAndBoss dictionary filled near the end of
    /// this method.
    /// </summary>
    public void Awake()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);

        UIButton btnGameMode = transform.Find("SkyCastle/Sp_UnLock").GetComponent<UIButton>();
        UISprite spGameModeDeactive = transform.Find("SkyCastle/Sp_Lock").GetComponent<UISprite>();
        // Both SkyCastle's lock sprite and its whole tile are hidden; its button gets no handler
        // and no level check.
        spGameModeDeactive.gameObject.SetActive(false);
        UnityEngine.Transform skyCastelTransform = transform.Find("SkyCastle");
        skyCastelTransform.gameObject.SetActive(false);

        // Concatenating an enum uses its member name, so this key is "eFREEFIGHT_New"; the other
        // modes build their keys the same way.
        string freeFightNewKey = eGAMEMODE.eFREEFIGHT + "_New";
        btnGameMode = transform.Find("FreeFight/Sp_UnLock").GetComponent<UIButton>();
        spGameModeDeactive = transform.Find("FreeFight/Sp_Lock").GetComponent<UISprite>();
        // The same three locals are reused for every tile below, and each block looks all three up
        // again before passing them on.
        UILabel lbGameModeDeactive = transform.Find("FreeFight/Sp_Lock/lb_limit").GetComponent<UILabel>();
        
        EventDelegate.Set(btnGameMode.onClick, () =>
        {
            // Clicking sends a free fight info request over the network rather than changing the
            // scene directly.
            NetworkManager.instance.networkSender.SendFreeFightInfo();
        });
        SetGameModeOpen(eGAMEMODE.eFREEFIGHT, ref btnGameMode, ref spGameModeDeactive, ref lbGameModeDeactive);
        GameObject newMarkFreeFight = transform.FindChild("FreeFight/Sp_New").gameObject;
        newMarkFreeFight.SetActive(MainManager.instance.GetNewMark(freeFightNewKey));

        string pvpNewKey = eGAMEMODE.ePVP + "_New";
        btnGameMode = transform.Find("PvP/Sp_UnLock").GetComponent<UIButton>();
        spGameModeDeactive = transform.Find("PvP/Sp_Lock").GetComponent<UISprite>();
        lbGameModeDeactive = transform.Find("PvP/Sp_Lock/lb_limit").GetComponent<UILabel>();
        EventDelegate.Set(btnGameMode.onClick, () =>
        {
            NetworkManager.instance.networkSender.SendPvpInfo();
        });
        SetGameModeOpen(eGAMEMODE.ePVP, ref btnGameMode, ref spGameModeDeactive, ref lbGameModeDeactive);
        GameObject newMarkPvp = transform.FindChild("PvP/Sp_New").gameObject;
        newMarkPvp.SetActive(MainManager.instance.GetNewMark(pvpNewKey));

        string trialDungeonNewKey = eGAMEMODE.eTRIALDUNGEON + "_New";
        btnGameMode = transform.Find("TrialDungeon/Sp_UnLock").GetComponent<UIButton>();
        spGameModeDeactive = transform.Find("TrialDungeon/Sp_Lock").GetComponent<UISprite>();
        lbGameModeDeactive = transform.Find("TrialDungeon/Sp_Lock/lb_limit").GetComponent<UILabel>();
        EventDelegate.Set(btnGameMode.onClick, () =>
        {
            SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.TrialTowerLobby);
        });
        SetGameModeOpen(eGAMEMODE.eTRIALDUNGEON, ref btnGameMode, ref spGameModeDeactive, ref lbGameModeDeactive);
        GameObject newMarkTrialDungeon = transform.FindChild("TrialDungeon/Sp_New").gameObject;
        newMarkTrialDungeon.SetActive(MainManager.instance.GetNewMark(trialDungeonNewKey));

        string dailyDungeonNewKey = eGAMEMODE.eDAILYDUNGEON + "_New";
        btnGameMode = transform.Find("DailyDungeon/Sp_UnLock").GetComponent<UIButton>();
        spGameModeDeactive = transform.Find("DailyDungeon/Sp_Lock").GetComponent<UISprite>();
        lbGameModeDeactive = transform.Find("DailyDungeon/Sp_Lock/lb_limit").GetComponent<UILabel>();
        EventDelegate.Set(btnGameMode.onClick, () =>
        {
            DayOfTheWeekDungeonManager.instance.LobbyDungeonJoin();
        });
        SetGameModeOpen(eGAMEMODE.eDAILYDUNGEON, ref btnGameMode, ref spGameModeDeactive, ref lbGameModeDeactive);
        GameObject newMarkDailyDungeon = transform.FindChild("DailyDungeon/Sp_New").gameObject;
        newMarkDailyDungeon.SetActive(MainManager.instance.GetNewMark(dailyDungeonNewKey));

        // The gold dungeon gets a level check and a handler but no new-mark badge.
        btnGameMode = transform.Find("GoldDungeon/Sp_UnLock").GetComponent<UIButton>();
        spGameModeDeactive = transform.Find("GoldDungeon/Sp_Lock").GetComponent<UISprite>();
        lbGameModeDeactive = transform.Find("GoldDungeon/Sp_Lock/lb_limit").GetComponent<UILabel>();
        EventDelegate.Set(btnGameMode.onClick, () =>
        {
            SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.GoldDungeonLobby);
        });
        SetGameModeOpen(eGAMEMODE.eGOLDDUNGEON, ref btnGameMode, ref spGameModeDeactive, ref lbGameModeDeactive);

        GameObject newMarkBossRaid = null;

        // Maps a raid stage index to a boss index, so 20001 gives 2001. Start indexes this with
        // RaidManager's last dungeon index, so that index must be one of these four keys or the
        // lookup throws KeyNotFoundException.
        m_iStageAndBoss = new Dictionary<int, uint>();
        m_iStageAndBoss.Add(20000, 2000u);
        m_iStageAndBoss.Add(20001, 2001u);
        m_iStageAndBoss.Add(20002, 2002u);
        m_iStageAndBoss.Add(20003, 2003u);

        // Raid01, Raid03 and Raid04 get no level check, so they keep their prefab
        // state; Raid04 opens the battle lobby (its carousel holds the NPC test tool).
        btnGameMode = transform.Find("Raid01/Sp_UnLock").GetComponent<UIButton>();
        spGameModeDeactive = transform.Find("Raid01/Sp_Lock").GetComponent<UISprite>();
        lbGameModeDeactive = transform.Find("Raid01/Sp_Lock/lb_limit").GetComponent<UILabel>();

        string raidNewKey = eGAMEMODE.eRAID + "_New";
        btnGameMode = transform.Find("Raid02/Sp_UnLock").GetComponent<UIButton>();
        spGameModeDeactive = transform.Find("Raid02/Sp_Lock").GetComponent<UISprite>();
        lbGameModeDeactive = transform.Find("Raid02/Sp_Lock/lb_limit").GetComponent<UILabel>();
        SetGameModeOpen(eGAMEMODE.eRAID, ref btnGameMode, ref spGameModeDeactive, ref lbGameModeDeactive);
        // Runs after SetGameModeOpen, so its visibility wins. The tile stays locked when stage
        // 20001 has no map data, even if the level is high enough. The level label then keeps
        // whatever text it had, because SetGameModeOpen only writes it when the level is too low.
        SetRaidActive(eGAMEMODE.eRAID, ref btnGameMode, ref spGameModeDeactive, ref lbGameModeDeactive);
        EventDelegate.Set(btnGameMode.onClick, () =>
        {
            // Raid02 always opens stage 20001 with boss 2001 through the map above.
            SetRaidDungeon(m_iStageAndBoss[20001], 20001);
        });
        newMarkBossRaid = transform.FindChild("Raid02/Sp_New").gameObject;
        newMarkBossRaid.SetActive(MainManager.instance.GetNewMark(raidNewKey));

        btnGameMode = transform.Find("Raid03/Sp_UnLock").GetComponent<UIButton>();
        spGameModeDeactive = transform.Find("Raid03/Sp_Lock").GetComponent<UISprite>();
        lbGameModeDeactive = transform.Find("Raid03/Sp_Lock/lb_limit").GetComponent<UILabel>();


        btnGameMode = transform.Find("Raid04/Sp_UnLock").GetComponent<UIButton>();
        spGameModeDeactive = transform.Find("Raid04/Sp_Lock").GetComponent<UISprite>();
        lbGameModeDeactive = transform.Find("Raid04/Sp_Lock/lb_limit").GetComponent<UILabel>();
        EventDelegate.Set(btnGameMode.onClick, () =>
        {
            SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.BattleLobby);
        });


        btnGameMode = transform.Find("UI_Buttons/Btn_Inventory").GetComponent<UIButton>();
        EventDelegate.Set(btnGameMode.onClick, () =>
        {
            SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);
        });

        btnGameMode = transform.Find("UI_Buttons/Btn_Skill").GetComponent<UIButton>();
        EventDelegate.Set(btnGameMode.onClick, () =>
        {
        });
    }

    private void Start()
    {
        // Runs after Awake, so the map exists. QUICK and INVITE reopen the popup for the stage
        // stored by the last SetRaidDungeon call; RETRY and every other value do nothing.
        switch(RaidManager.instance.m_eQuickPlay)
        {
            case RaidManager.eRaidQuickPlay.QUICK:
                SetRaidDungeon(m_iStageAndBoss[RaidManager.instance.m_strLastDungeonIndex], RaidManager.instance.m_strLastDungeonIndex);
                break;
            case RaidManager.eRaidQuickPlay.RETRY:
                break;
            case RaidManager.eRaidQuickPlay.INVITE:
                SetRaidDungeon(m_iStageAndBoss[RaidManager.instance.m_strLastDungeonIndex],RaidManager.instance.m_strLastDungeonIndex);
                break;
        }
    }

    private void OnDestroy()
    {
        // Resets quick play so a later world map does not reopen the popup in Start; the reset is
        // skipped when RaidManager has no instance.
        if (RaidManager.instance != null)
        {
            RaidManager.instance.m_eQuickPlay = RaidManager.eRaidQuickPlay.NONE;
        }
    }

    //레이드 던전.
    private void SetRaidDungeon(uint bossIdx,int stageIdx)
    {
        // The stage index picks the map data, and bossIdx is converted through NpcManager's index
        // table into the NPC code for the popup. A Raid02 click, for example, passes bossIdx 2001
        // and stageIdx 20001.
        MapData mapData = MapManager.instance.GetMapDataByStageIndex(stageIdx);
        int nBossCode = (int)NpcManager.instance.m_NpcDataIndexs[bossIdx];
        SetPopupRaidDungeonInfo(mapData, nBossCode);

        // Stored after the popup opens so Start can reuse it on a later visit under QUICK or
        // INVITE.
        RaidManager.instance.m_strLastDungeonIndex = stageIdx;
    }

    private void SetRaidActive(eGAMEMODE mode, ref UIButton refBtn, ref UISprite refSpr, ref UILabel refLb)
    {
        // Checks stage 20001 whatever mode is passed, and applies the same level rule as
        // SetGameModeOpen without setting the label text.
        MapData mapData = MapManager.instance.GetMapDataByStageIndex(20001);
        int nNeedLevel = CExcelData_MODE_OPEN_LEVEL.instance.MODE_OPEN_LEVELBASE_GetOPEN_LEVEL((byte)((byte)mode - 1));

        if(mapData != null)
        {
            if (UserManager.instance.m_CurPlayingCharInfo.playerInfo.level >= nNeedLevel)
            {
                refBtn.gameObject.SetActive(true);
                refLb.gameObject.SetActive(false);
                refSpr.gameObject.SetActive(false);
            }
            else
            {
                refBtn.gameObject.SetActive(false);
                refSpr.gameObject.SetActive(true);
                refLb.gameObject.SetActive(true);
            }
        }
        else
        {
            refBtn.gameObject.SetActive(false);
            refSpr.gameObject.SetActive(true);
            refLb.gameObject.SetActive(true);
        }
    }

    private void SetGameModeOpen(eGAMEMODE mode, ref UIButton refBtn, ref UISprite refSpr, ref UILabel refLb)
    {
        // The level table entry is the mode's numeric value minus one, so a mode with value 3
        // reads entry 2.
        int nNeedLevel = CExcelData_MODE_OPEN_LEVEL.instance.MODE_OPEN_LEVELBASE_GetOPEN_LEVEL((byte)((byte)mode - 1));
        if (UserManager.instance.m_CurPlayingCharInfo.playerInfo.level >= nNeedLevel)
        {
            refBtn.gameObject.SetActive(true);
            refLb.gameObject.SetActive(false);
            refSpr.gameObject.SetActive(false);
        }
        else
        {
            // The lock label shows the needed level, so 15 gives "15레벨 이상"; the button is hidden
            // and the lock is shown.
            refLb.text = nNeedLevel + "레벨 이상";
            refBtn.gameObject.SetActive(false);
            refSpr.gameObject.SetActive(true);
            refLb.gameObject.SetActive(true);
        }
    }

    private void SetPopupRaidDungeonInfo(MapData mapData, int nBossCode)
    {
        // SetSceneState returns the new scene object, which is cast here to the popup type so Init
        // can receive the map data and boss code.
        UI_PopupRaidDungeonInfo popup = (UI_PopupRaidDungeonInfo)SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.PopupRaidDungeonInfo);

        popup.Init(mapData, nBossCode);
    }

}
