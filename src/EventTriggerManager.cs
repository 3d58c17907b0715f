/*
 * Runs a stage's table of event triggers. Initialize loads the rows for the current trigger index,
 * builds one EventTriggerChecker per row, and sets up cutscenes, buffs and music. Process then
 * polls the checkers on every update while m_bTriggerCheckStart is set. Each checker that reaches
 * RUN_TRIGGER has its action dispatched through RunAction to one Run_ method, is closed, and opens
 * or closes the rows named in its TriggerON and TriggerOff lists. Row order matters, because
 * one-based TriggerIndex values are read as list positions and the last reset row and last
 * boss-scene row are remembered by position. Cutscene end callbacks and talk endings append ids to
 * EndScenEventTrigger, a list that every checker holds.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;


/// <summary>
/// Lazily created singleton. After CleanEventTrigger the checker list is null and Process does
/// nothing, so Initialize must run again for a new stage.
/// </summary>
public class EventTriggerManager : BaseManager
{
    /// <summary>
    /// Capacity of the two parallel extra-group arrays. The shift step in SetDieGroupArrAsIndex
    /// writes slots 0 and 1 directly, so it relies on this being exactly two.
    /// </summary>
    private const int EXTRA_GROUP_MAX = 2;
    /// <summary>
    /// Marks an unused slot in the extra-group arrays. It is also the not-found result of the index
    /// searches below.
    /// </summary>
    private const int EMPTY_VALUE = -1;

    /// <summary>
    /// One checker per row of m_CurDatas, in the same order, so a position here matches a row
    /// position there. A reset row replaces this list wholesale, and CleanEventTrigger sets it to
    /// null.
    /// </summary>
    public List<EventTriggerChecker> m_eventTriggerCheckers;
    /// <summary>
    /// Trigger rows for the stage, looked up in Initialize by SpawnDataManager's EventTriggerIndex.
    /// </summary>
    private List<EventTriggerData> m_CurDatas;

    public GameObject m_goVictoryAni;

    /// <summary>
    /// Position of the last RESET_CONDITION_STATUS row, or 0 if there is none. Run_ResetExtraGroup
    /// resets this checker, and InitExtraGroupArr reads the two rows just before it.
    /// </summary>
    private int m_ResetIndex;
    /// <summary>
    /// Position of the last START_SCENE_EVENT row, or 0 if there is none. A reset revives spawn
    /// rows below this position, and the boss button closes every row before it.
    /// </summary>
    private int m_BossTriggerIndex;
    /// <summary>
    /// Raised by a reset row that found a next trigger. It is read through IsResetChecker and
    /// cleared by SetResetChecker or CleanEventTrigger.
    /// </summary>
    private bool m_bResetChecker;
    /// <summary>
    /// Gate for Process: true after Initialize, false after InvokeStop.
    /// </summary>
    public bool m_bTriggerCheckStart;

    public float StartTime;
    public float second;

    public int[] m_ExtraGroupArr;   // dieGroupArr
    /// <summary>
    /// Parallel to m_ExtraGroupArr. Each slot holds the one-based TriggerIndex of the row that
    /// spawned the recorded group, or EMPTY_VALUE. Code subtracts one from it to reach that row's
    /// checker.
    /// </summary>
    public int[] m_TgrIdxExtraGrp;

    /// <summary>
    /// One-based TriggerIndex of the last spawn row that ran. Run_Spawn sets it and
    /// SetDieGroupArrAsIndex reads it.
    /// </summary>
    private int m_CurTriggerDataIndex;

    /// <summary>
    /// True after TurnOnBossTriggerByButtonBoss jumps straight to the boss; CleanEventTrigger
    /// clears it.
    /// </summary>
    public bool m_bPressButtonBoss;

    private static EventTriggerManager m_Instance;

    private int preTargetIdx;

    public static EventTriggerManager instance
    {
        // On first access the manager is created. While playing, it is a component added to the
        // GameObject from BaseManager.CreateManager; outside play mode, it is a plainly
        // constructed object.
        get
        {
            if (m_Instance == null)
            {
                if (Application.isPlaying)
                {
                    m_Instance = BaseManager.CreateManager(typeof(EventTriggerManager).Name).AddComponent<EventTriggerManager>();
                }
                else
                {
                    m_Instance = new EventTriggerManager();
                }
            }

            return m_Instance;
        }
    }


    /// <summary>
    /// Taken from the main camera in Initialize. Run_MissionComplete switches its view mode before
    /// playing the victory cutscene.
    /// </summary>
    public CameraManager m_cameraManager { get; private set; }

    /// <summary>
    /// Assigned only when a boss NPC exists at Initialize. Otherwise it keeps its value, which is
    /// null on a fresh instance or after CleanEventTrigger.
    /// </summary>
    public CinemaDirector.Cutscene Cutscene_Boss { get; private set; }

    public CinemaDirector.Cutscene Cutscene_BossDie { get; private set; }

    public CinemaDirector.Cutscene Cutscene_Victory { get; private set; }

    /// <summary>
    /// True from the start of a TALK_EVENT until its talk UI calls back.
    /// </summary>
    public bool IsTalking { get; private set; }

    /// <summary>
    /// 각 연출 끝나고 특정 시점에 가서 끝나는 것을 오버라이딩 하기 위해 추가
    /// </summary>
    public List<int> EndScenEventTrigger { get; private set; }

    /// <summary>
    /// Order matters here. The empty EndScenEventTrigger list must exist before
    /// GetEventTriggerCheckers, because each checker is built holding that list. The boss and reset
    /// positions are zeroed first, since the build only overwrites them on a match. Both
    /// extra-group arrays must hold EMPTY_VALUE before InitExtraGroupArr, which leaves them
    /// untouched when there is no boss row.
    /// </summary>
    public override void Initialize()
    {
        EndScenEventTrigger = new List<int>();

        m_CurDatas = CDataManager.dyEventTriggerData[(uint)SpawnDataManager.instance.EventTriggerIndex];

        m_BossTriggerIndex = 0;
        m_ResetIndex = 0;

        m_eventTriggerCheckers = GetEventTriggerCheckers();

        m_cameraManager = Camera.main.GetComponent<CameraManager>();

        m_bResetChecker = false;

        m_ExtraGroupArr = new int[EXTRA_GROUP_MAX];
        m_TgrIdxExtraGrp = new int[EXTRA_GROUP_MAX];
        for (int i = 0; i < EXTRA_GROUP_MAX; ++i)
        {
            m_ExtraGroupArr[i] = EMPTY_VALUE;
            m_TgrIdxExtraGrp[i] = EMPTY_VALUE;
        }
        
        InitExtraGroupArr();

        m_bPressButtonBoss = false;

        // Polling starts enabled; only InvokeStop turns it off.
        m_bTriggerCheckStart = true;

        // The victory cutscene is chosen for the local player and may be null; Run_MissionComplete
        // and VictorySceneEndEvent check for that.
        Cutscene_Victory = CinemaSceneManager.instance.GetVictoryCutscene(PlayerManager.instance.GetMyPlayerInfo());

        // Boss and boss-death cutscenes are fetched only when the stage has a boss NPC.
        if (NpcManager.instance.NpcBoss != null)
        {
            Cutscene_Boss = CinemaSceneManager.instance.GetBossCutscene(SpawnDataManager.instance.EventTriggerIndex, m_CurDatas);
            Cutscene_BossDie = CinemaSceneManager.instance.GetBossDieCutscene();
        }

        // With no boss cutscene, Unity's FindObjectOfType returns the first active
        // CinemaDirector.Cutscene it finds, and that one is deactivated.
        if (Cutscene_Boss == null)
        {
            CinemaDirector.Cutscene cs = (CinemaDirector.Cutscene)FindObjectOfType(typeof(CinemaDirector.Cutscene));

            if (cs != null)
            {
                cs.gameObject.SetActive(false);
            }
        }

        // Each ADD_BUFF_AREA row's ActionValue is parsed as a skill index and registered on the
        // local player's character base through InitBuffSkill. If a value is not an integer,
        // int.Parse throws FormatException and Initialize stops before InitMode runs.
        for (int i = 0; i < m_CurDatas.Count; ++i)
        {
            if (m_CurDatas[i].ActionType == EventTriggerData.eACTION_TYPE.ADD_BUFF_AREA)
            {
                int nSkillBuff = int.Parse(m_CurDatas[i].ActionValue);

                PlayerManager.instance.GetMyPlayerInfo().playerCharBase.InitBuffSkill(nSkillBuff);
            }
        }

        // 시련의 탑, 요일 던전, 골드 던전, 챕터, 시나리오: 미니샵에서 산 버프
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON)
        {
            TrialDungeonManager.instance.ApplyMiniShopBuffs(PlayerManager.instance.GetMyPlayerInfo().playerCharBase, CommonValue.eSHOPINFOMODE.TRIAL_DUNGEON, TrialDungeonManager.instance.curTrialDungeonIdx);
        }
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON)
        {
            TrialDungeonManager.instance.ApplyMiniShopBuffs(PlayerManager.instance.GetMyPlayerInfo().playerCharBase, CommonValue.eSHOPINFOMODE.DAY_DUNGEON, DayOfTheWeekDungeonManager.instance.nMapIndex);
        }
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eGOLD_DUNGEON)
        {
            TrialDungeonManager.instance.ApplyMiniShopBuffs(PlayerManager.instance.GetMyPlayerInfo().playerCharBase, CommonValue.eSHOPINFOMODE.GOLD_DUNGEON, GoldDungeonManager.instance.GetStageIndex());
        }
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER || SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_SCENARIO)
        {
            // The entry paid for its first floor only: the floors after it go up without buying.
            TrialDungeonManager.instance.ApplyMiniShopBuffs(PlayerManager.instance.GetMyPlayerInfo().playerCharBase, CommonValue.eSHOPINFOMODE.MAIN_SHOP, MapManager.instance.LastPlayMapData.StageIndex);
            UserManager.instance.m_CurPlayingCharInfo.InitMiniShopBuyInfo(UserManager.instance.m_CurPlayingCharInfo.gModeName[(int)CommonValue.eSHOPINFOMODE.MAIN_SHOP]);
        }

        // Music and mode-specific setup run last, after the triggers and buffs are ready.
        InitMode();
    }

    /// <summary>
    /// Called on every manager update. Nothing happens after InvokeStop, or once CleanEventTrigger
    /// has set the checker list to null.
    /// </summary>
    public override void Process()
    {
        if (!m_bTriggerCheckStart)
        {
            return;
        }

        if (m_eventTriggerCheckers != null)
        { 
            CheckTrigger(m_eventTriggerCheckers);
        }
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    /// <summary>
    /// Stops the victory cutscene if one was set, then clears the boss-cutscene flag and resets the
    /// cutscene manager.
    /// </summary>
    public void VictorySceneEndEvent()
    {
        if (Cutscene_Victory != null)
        {
            CinemaSceneManager.instance.CutSceneStop(Cutscene_Victory);
        }

        CinemaSceneManager.instance.m_bBossCutScenePlaying = false;
        CinemaSceneManager.instance.InitCutScene();
    }

    /// <summary>
    /// Called with an end-event id when the boss cutscene finishes. Summons resume, the UI returns,
    /// and the id is appended to EndScenEventTrigger so checkers holding that list can see the
    /// scene ended. Clearing m_bBossCutScenePlaying also lets a held MISSION_COMPLETE row run on
    /// the next CheckTrigger pass.
    /// </summary>
    public void BossSceneEndEvent(int nEndEvent)
    {
        CinemaSceneManager.instance.CutSceneStop(Cutscene_Boss);

        NpcManager.instance.SetSummonAllWork(true);

        InGameManager.instance.SetActiveAllUI(true);

        EndScenEventTrigger.Add(nEndEvent);

        CinemaSceneManager.instance.m_bBossCutScenePlaying = false;
    }

    /// <summary>
    /// The flag is raised before the death scene plays, which holds any MISSION_COMPLETE row in
    /// CheckTrigger until BossDieSceneStop clears it. With no boss NPC, nothing happens.
    /// </summary>
    public void BossDieSceneStart()
    {
        if (NpcManager.instance.NpcBoss == null)
        {
            return;
        }

        CinemaSceneManager.instance.m_bBossCutScenePlaying = true;
        InGameManager.instance.m_uiSummon.SetActivePlayerSummonInfo(false);
        CinemaSceneManager.instance.BossDieSceneStart(Cutscene_BossDie);
    }

    public void BossDieSceneStop()
    {
        CinemaSceneManager.instance.CutSceneStop(Cutscene_BossDie);

        CinemaSceneManager.instance.m_bBossCutScenePlaying = false;
    }

    public bool IsResetChecker()
    {
        return m_bResetChecker;
    }

    public void SetResetChecker(bool bChecker)
    {
        m_bResetChecker = bChecker;
    }

    /// <summary>
    /// Returns the first slot holding EMPTY_VALUE, or EMPTY_VALUE when both slots are in use.
    /// </summary>
    private int GetEmptyIdxOfDieGroupArr()
    {
        for(int i=0; i<m_ExtraGroupArr.Length; ++i)
        {
            if(m_ExtraGroupArr[i] == EMPTY_VALUE)
            {
                return i;
            }
        }
        return EMPTY_VALUE;
    }

    /// <summary>
    /// Records groupNum as an extra group of the last spawn row, but only if that row's action is
    /// SPAWN or RESET_CONDITION_STATUS. The two slots act as a queue: free slots fill first, then
    /// the oldest entry is dropped. Example: from [-1,-1], groups 5, 7 and 9 give [5,-1], then
    /// [5,7], then [7,9]. m_TgrIdxExtraGrp shifts the same way with the trigger indexes.
    /// </summary>
    public void SetDieGroupArrAsIndex(int groupNum)
    {
        // m_CurTriggerDataIndex holds a one-based TriggerIndex from Run_Spawn, so its row sits at
        // list position index minus one; this only lines up while trigger indexes match list order.
        if(m_CurTriggerDataIndex < 1 || m_CurTriggerDataIndex > m_CurDatas.Count)
        {
            return;
        }

        if (m_CurDatas[m_CurTriggerDataIndex - 1].ActionType == EventTriggerData.eACTION_TYPE.SPAWN ||
            m_CurDatas[m_CurTriggerDataIndex - 1].ActionType == EventTriggerData.eACTION_TYPE.RESET_CONDITION_STATUS)
        {
            int emptyIdx = GetEmptyIdxOfDieGroupArr();

            if (emptyIdx != EMPTY_VALUE)
            {
                m_ExtraGroupArr[emptyIdx] = groupNum;
                m_TgrIdxExtraGrp[emptyIdx] = m_CurTriggerDataIndex;
            }
            else
            {
                m_ExtraGroupArr[0] = m_ExtraGroupArr[1];
                m_ExtraGroupArr[1] = groupNum;

                m_TgrIdxExtraGrp[0] = m_TgrIdxExtraGrp[1];
                m_TgrIdxExtraGrp[1] = m_CurTriggerDataIndex;
            }
        }
    }

    /// <summary>
    /// Closes every checker before clearing the list and nulling the reference. It then resets the
    /// boss-button and reset flags, drops EndScenEventTrigger and the camera reference, and
    /// destroys the boss and boss-death cutscene objects before calling Destroy.
    /// </summary>
    public void CleanEventTrigger()
    {
        if (m_eventTriggerCheckers != null)
        {
            for (int i = 0; i < m_eventTriggerCheckers.Count; i++)
            {
                m_eventTriggerCheckers[i].SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);
            }
            m_eventTriggerCheckers.Clear();
        }
        m_bPressButtonBoss = false;
        SetResetChecker(false);
        m_eventTriggerCheckers = null;
        EndScenEventTrigger = null;

        m_cameraManager = null;

        // Only the two boss cutscenes are destroyed here; the victory cutscene reference is kept.
        if (Cutscene_Boss != null)
        {
            DestroyObject(Cutscene_Boss.gameObject);
        }
        
        if (Cutscene_BossDie != null)
        {
            DestroyObject(Cutscene_BossDie.gameObject);
        }

        Cutscene_Boss = null;
        Cutscene_BossDie = null;

        Destroy();
    }

    /// <summary>
    /// Stops trigger polling and cancels any Run_ResetExtraGroup still pending from a reset row's
    /// three-second Invoke.
    /// </summary>
    public void InvokeStop()
    {
        m_bTriggerCheckStart = false;

        CancelInvoke("Run_ResetExtraGroup");
    }

    #region 처리 함수들
    /// <summary>
    /// Only fills the slots when a boss trigger exists; otherwise the arrays keep whatever they
    /// held, which right after Initialize is EMPTY_VALUE in every slot.
    /// </summary>
    private void InitExtraGroupArr()
    {
        // Example: with m_ResetIndex = 6, slot 0 takes the first action target of row 4 and slot 1
        // that of row 5. Their trigger slots become 5 and 6, the one-based indexes of those rows.
        // This needs m_ResetIndex of at least 2, and each of those rows needs at least one action
        // target.
        if (m_BossTriggerIndex > 0)
        {
            for (int i = 0; i < m_ExtraGroupArr.Length; ++i)
            {
                m_ExtraGroupArr[i] = m_CurDatas[m_ResetIndex - EXTRA_GROUP_MAX + i].ActionTargets[0];
                m_TgrIdxExtraGrp[i] = m_ResetIndex - 1 + i;
            }
        }
    }

    /// <summary>
    /// Builds one checker per row, in row order, and records the positions of the last reset row
    /// and the last boss-scene row in the same pass. A later match overwrites an earlier one. Every
    /// checker receives the current EndScenEventTrigger list.
    /// </summary>
    private List<EventTriggerChecker> GetEventTriggerCheckers()
    {
        List<EventTriggerChecker> eventTriggerCheckers = new List<EventTriggerChecker>();

        for (int i = 0; i < m_CurDatas.Count; ++i)
        {
            EventTriggerChecker checker = new EventTriggerChecker(m_CurDatas[i], EndScenEventTrigger);

            eventTriggerCheckers.Add(checker);

            if (m_CurDatas[i].ActionType == EventTriggerData.eACTION_TYPE.RESET_CONDITION_STATUS)
            {
                m_ResetIndex = i;
            }
            else if (m_CurDatas[i].ActionType == EventTriggerData.eACTION_TYPE.START_SCENE_EVENT)
            {
                m_BossTriggerIndex = i;
            }
        }

        return eventTriggerCheckers;
    }

    /// <summary>
    /// Fires every checker in RUN_TRIGGER, in list order, within one pass. RunAction may replace
    /// m_eventTriggerCheckers when a reset row rebuilds it. So after the action, the checker is
    /// closed in the passed list and again at the same position in the current member list, and
    /// TurnOnNextTrigger opens rows in both. A held MISSION_COMPLETE checker keeps its state and is
    /// retried on the next update.
    /// </summary>
    private void CheckTrigger(List<EventTriggerChecker> checkers)
    {
        for (int i = 0; i < checkers.Count; ++i)
        {
            if (checkers[i].GetState() == EventTriggerChecker.eSTATE.RUN_TRIGGER)
            {
                // The clear waits for the boss's death scene to end (BossDieSceneStop); the boss's drop comes back in it.
                if (checkers[i].EventData.ActionType == EventTriggerData.eACTION_TYPE.MISSION_COMPLETE && CinemaSceneManager.instance.m_bBossCutScenePlaying)
                {
                    continue;
                }

                RunAction(checkers[i]);

                checkers[i].SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);

                // 임무 완료되는 조건 체크인 경우에 제외
                if (checkers[i].EventData.ActionType != EventTriggerData.eACTION_TYPE.MISSION_COMPLETE)
                {
                    m_eventTriggerCheckers[i].SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);
                }

                // Opens run before closes, so a row named in both lists ends up closed if its
                // TriggerOff roll passes.
                TurnOnNextTrigger(checkers, checkers[i].EventData.TriggerON);

                TurnOffNextTrigger(checkers, checkers[i].EventData.TriggerOff);
            }
        }
    }

    /// <summary>
    /// Dispatches on the row's ActionType to one Run_ handler. NONE, and any type without a case,
    /// does nothing.
    /// </summary>
    public void RunAction(EventTriggerChecker checker)
    {
        switch (checker.EventData.ActionType)
        {
            case EventTriggerData.eACTION_TYPE.NONE:
                break;

            #region NPC.그룹 스폰
            case EventTriggerData.eACTION_TYPE.SPAWN:
                Run_Spawn(checker.EventData);
                break;
            #endregion

            #region NPC.상태 변화
            case EventTriggerData.eACTION_TYPE.CHANGE_STATE:
                Run_ChangeState(checker.EventData);
                break;
            #endregion

            #region NPC.특정 위치로 이동
            case EventTriggerData.eACTION_TYPE.MOVE_AREA:
                Run_MoveArea(checker.EventData);
                break;
            #endregion

            #region NPC.범위 어빌리티 추가
            case EventTriggerData.eACTION_TYPE.ADD_BUFF_AREA:
                Run_AddBuffArea(checker.EventData, checker.Area);
                break;
            #endregion

            #region NPC.영웅등장
            case EventTriggerData.eACTION_TYPE.HERO_RESPAWN:
                Run_HeroRespawn(checker.EventData);
                break;
            #endregion

            #region MAP.이벤트 연출 시작/종료
            case EventTriggerData.eACTION_TYPE.START_SCENE_EVENT:
                Run_StartSceneEvent(checker.EventData, Cutscene_Boss);

                // After the boss scene starts, the first hero's AI is cast to AutoAI. If its
                // motion can change, auto play is set to ending, and it is stopped outright only
                // when the AI controller has a queued action it can cancel.
                // SetSummonAllStop(false) is then called; BossSceneEndEvent later calls
                // SetSummonAllWork(true).
                if (PlayerManager.instance.playerInfoList[0].playerObj != null)
                {
                    AI hero_ai = PlayerManager.instance.playerInfoList[0].playerObj.GetComponent<AI>();
                    AutoAI autoAi = (AutoAI)hero_ai;
                    if (autoAi.CheckMontionStateChange())
                    {
                        autoAi.SetAutoPlayState(AutoAI.eAutoProcessState.eEnding);
                        if (hero_ai.GetAIController().GetActionCount() > 0 && hero_ai.GetAIController().IsCurActionCancelAble())
                        {
                            autoAi.StopAutoPlay();
                        }
                    }
                }

                NpcManager.instance.SetSummonAllStop(false);
                break;
            #endregion

            #region MISSION.Clear
            case EventTriggerData.eACTION_TYPE.MISSION_COMPLETE:
                Run_MissionComplete(checker.EventData, Cutscene_Victory, m_cameraManager);
                break;
            #endregion

            #region FAIl.조건에 의한 Fail
            case EventTriggerData.eACTION_TYPE.MISSION_FAIL:
                Run_MissionFail(checker.EventData);
                break;
            #endregion

            #region MISSION.텍스트 설명
            case EventTriggerData.eACTION_TYPE.PRINT_TEXT:
                Run_PrintText(checker.EventData);
                break;
            #endregion

            #region MISSION.목표 지점 카운트
            case EventTriggerData.eACTION_TYPE.TARGET_POINT:
                Run_TargetPoint(checker.EventData);
                break;
            #endregion

            #region NPC.사망
            case EventTriggerData.eACTION_TYPE.KILL:
                Run_Kill(checker.EventData);
                break;
            #endregion

            #region 다음 스테이지
            case EventTriggerData.eACTION_TYPE.NEXT_STAGE:
                Run_NextStage(checker.EventData);
                break;
            #endregion

            #region
            case EventTriggerData.eACTION_TYPE.RESET_CONDITION_STATUS:
                Run_ResetConditionState(checker);
                break;
            #endregion

            #region 확장 그룹 리셋
            case EventTriggerData.eACTION_TYPE.RESET_EXTRA_GROUP:
                Run_ResetExtraGroup();
                break;
            #endregion
        }
    }

    /// <summary>
    /// NPC activates each listed spawn group at once. NPC_SEQUENTIAL instead turns on
    /// InGameManager's sequential spawning, stamped with the current Time.time. Both record the
    /// row's TriggerIndex for SetDieGroupArrAsIndex.
    /// </summary>
    private void Run_Spawn(EventTriggerData data)
    {
        switch ((EventTriggerData.eACTION_TYPE_SPAWN)data.ActionKind)
        {
            case EventTriggerData.eACTION_TYPE_SPAWN.NPC:
                int turnOnNextIndex = -1;
                m_CurTriggerDataIndex = data.TriggerIndex;
                for (int i = 0; i < data.ActionTargets.Count; i++)
                {
                    turnOnNextIndex = GetTurnOnNextTriggerIndex(data.TriggerON);
                    InGameManager.instance.SetActiveNpcGroupSpawn(true, data.ActionTargets[i]);
                    // preTargetIdx ends up holding the row's last target.
                    preTargetIdx = data.ActionTargets[i];
                }
                break;
            case EventTriggerData.eACTION_TYPE_SPAWN.NPC_SEQUENTIAL:
                InGameManager.instance.m_bNpcSpawnSeq = true;
                InGameManager.instance.m_NpcSpnedSeqTime = Time.time;

                m_CurTriggerDataIndex = data.TriggerIndex;
                // Each pass overwrites m_NpcSpawnGrpID, so with targets [3, 4] it ends as 4.
                for (int i = 0; i < data.ActionTargets.Count; i++)
                {
                    InGameManager.instance.m_NpcSpawnGrpID = data.ActionTargets[i];
                }
                break;
        }

    }

    /// <summary>
    /// Every case scans all monsters against every action target by spawner id, so a monster whose
    /// id is listed twice is handled twice. A and B fire animator triggers on every child Animator.
    /// BATTLE and NON_BATTLE set the NPC battle type, and NON_BATTLE also clears the monster's
    /// attack target.
    /// </summary>
    private void Run_ChangeState(EventTriggerData data)
    {
        switch ((EventTriggerData.eACTION_TYPE_CHANGE_STATE)data.ActionKind)
        {
            case EventTriggerData.eACTION_TYPE_CHANGE_STATE.A:

                List<CharacterBase> AMonsterBaseList = NpcManager.instance.GetMonsterCharObjects();

                for (int i = 0; i < AMonsterBaseList.Count; ++i)
                {
                    for (int t = 0; t < data.ActionTargets.Count; ++t)
                    {
                        if (AMonsterBaseList[i].m_nSpawnerId == data.ActionTargets[t])
                        {
                            Animator[] aniBossArr = AMonsterBaseList[i].GetComponentsInChildren<Animator>();
                            if (aniBossArr != null)
                            {
                                for (int j = 0; j < aniBossArr.Length; ++j)
                                {
                                    aniBossArr[j].SetTrigger("StateA");
                                }
                            }
                        }
                    }
                }
                break;
            case EventTriggerData.eACTION_TYPE_CHANGE_STATE.B:

                List<CharacterBase> BMonsterBaseList = NpcManager.instance.GetMonsterCharObjects();

                uint nNpcCode = 0;

                for (int i = 0; i < BMonsterBaseList.Count; ++i)
                {
                    for (int t = 0; t < data.ActionTargets.Count; ++t)
                    {
                        if (BMonsterBaseList[i].m_nSpawnerId == data.ActionTargets[t])
                        {
                            Animator[] aniBossArr = BMonsterBaseList[i].GetComponentsInChildren<Animator>();
                            // A result of 0 means no NPC code was found, and the scenario count is
                            // then skipped.
                            nNpcCode = NpcManager.instance.GetNpcBySpawnerID(BMonsterBaseList[i].m_nSpawnerId);

                            if (aniBossArr != null)
                            {
                                for (int j = 0; j < aniBossArr.Length; ++j)
                                {
                                    // The count call sits inside the animator loop, so a monster
                                    // with two Animators adds to the scenario count twice.
                                    aniBossArr[j].SetTrigger("StateB");

                                    if (nNpcCode != 0)
                                    {
                                        QuestManager.instance.SetScenarioCurCountByNpcCode(nNpcCode);
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            case EventTriggerData.eACTION_TYPE_CHANGE_STATE.BATTLE:

                List<CharacterBase> stopMonsterBaseList = NpcManager.instance.GetMonsterCharObjects();

                for (int i = 0; i < stopMonsterBaseList.Count; ++i)
                {
                    for (int t = 0; t < data.ActionTargets.Count; ++t)
                    {
                        if (stopMonsterBaseList[i].m_nSpawnerId == data.ActionTargets[t])
                        {
                            // A null m_CharAi casts to null and is skipped by the check below.
                            NpcAI npcAI = (NpcAI)stopMonsterBaseList[i].m_CharAi;

                            if (npcAI != null)
                            {
                                npcAI.GetNpcProp().Battle_Type = eNPC_BATTLE_TYPE.eBATTLE;
                            }
                        }
                    }
                }
                break;
            case EventTriggerData.eACTION_TYPE_CHANGE_STATE.NON_BATTLE:

                List<CharacterBase> muMonsterBaseList = NpcManager.instance.GetMonsterCharObjects();

                for (int i = 0; i < muMonsterBaseList.Count; ++i)
                {
                    for (int t = 0; t < data.ActionTargets.Count; ++t)
                    {
                        if (muMonsterBaseList[i].m_nSpawnerId == data.ActionTargets[t])
                        {
                            NpcAI npcAI = (NpcAI)muMonsterBaseList[i].m_CharAi;

                            if (npcAI != null)
                            {
                                npcAI.GetNpcProp().Battle_Type = eNPC_BATTLE_TYPE.eNON_BATTLE;
                                muMonsterBaseList[i].attackTarget = null;
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Jumps to the boss. It closes every checker before the boss row, kills all NPCs, hides the
    /// InGameInfo UI, and sets the boss row's status to ONCE. It relies on m_BossTriggerIndex from
    /// GetEventTriggerCheckers; with no boss row that value is 0, so only position 0 is opened.
    /// </summary>
    public void TurnOnBossTriggerByButtonBoss()
    {
        for (int i = 0; i < m_BossTriggerIndex; ++i)
        {
            m_eventTriggerCheckers[i].SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);
        }

        NpcManager.instance.SetAllNpcDie();

        m_bPressButtonBoss = true;

        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameInfo).gameObject.SetActive(false);

        m_eventTriggerCheckers[m_BossTriggerIndex].SetStatus(EventTriggerData.eCONDITION_STATUS.ONCE);
    }

    /// <summary>
    /// Unlike most handlers, this reads ConditionTargets rather than ActionTargets. MOVE hands the
    /// row to each NPC through SetEventTriggerData. WARP teleports each NPC that is found to the
    /// position of the scene object named by ActionValue.
    /// </summary>
    private void Run_MoveArea(EventTriggerData data)
    {
        switch ((EventTriggerData.eACTION_TYPE_MOVE_AREA)data.ActionKind)
        {
            case EventTriggerData.eACTION_TYPE_MOVE_AREA.MOVE:
                for (int i = 0; i < data.ConditionTargets.Count; i++)
                {
                    CharacterBase charBase = NpcManager.instance.GetNpcByIndex(data.ConditionTargets[i]);
                    charBase.SetEventTriggerData(data);
                }
                break;
            case EventTriggerData.eACTION_TYPE_MOVE_AREA.WARP:
                for (int i = 0; i < data.ConditionTargets.Count; i++)
                {
                    CharacterBase charBase = NpcManager.instance.GetNpcByIndex(data.ConditionTargets[i]);
                    if (charBase != null)
                    {
                        NpcAI npcAI = charBase.m_MyObj.GetComponent<NpcAI>();
                        // GameObject.Find matches by name among active objects.
                        Vector3 pos = GameObject.Find(data.ActionValue).transform.position;
                        // Navigation is switched off around the direct transform write and
                        // switched back on after it.
                        npcAI.SetNaveMeshEnabled(false);
                        charBase.m_MyObj.transform.position = pos;
                        npcAI.SetNaveMeshEnabled(true);
                    }
                }
                break;
        }

    }

    /// <summary>
    /// Every case parses ActionValue as the skill index and casts that skill from the first
    /// player's character base. The color-group list and spawn counter are created once per call
    /// and passed by ref to each target, so all targets buffed by one row share them. The cases
    /// differ only in who is targeted.
    /// </summary>
    private void Run_AddBuffArea(EventTriggerData data, AreaChecker areaChecker)
    {

        switch ((EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA)data.ActionKind)
        {
            // SELF targets whatever the row's AreaChecker currently lists, keeping only active
            // objects that have a CharacterBase with an AI.
            case EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA.SELF:
                {
                    int skillIndex = int.Parse(data.ActionValue);

                    List<long> hpEffectColorGroup = new List<long>();  // HP 색션을 통일 시키기위해. 데미지 분산 처리를 통일 시킨다.
                    int hpEffetSpawnCount = 0;

                    CharacterBase CharSrc = PlayerManager.instance.m_PlayerInfo[0].playerCharBase;
                    List<GameObject> ObjTargets = areaChecker.Targets;

                    for (int i = 0; i < ObjTargets.Count; i++)
                    {
                        GameObject objTarget = ObjTargets[i];

                        if (objTarget != null && objTarget.activeSelf)
                        {
                            CharacterBase charTarget = objTarget.GetComponent<CharacterBase>();

                            if (charTarget != null && charTarget.m_CharAi != null)
                            {
                                charTarget.BuffLinkSkill(CharSrc, CharSrc.GetAttackInfo(skillIndex).skillinfo, 0, false, ref hpEffectColorGroup, ref hpEffetSpawnCount);
                            }
                        }
                    }
                }
                break;

            // HERO_GROUP matches players by objID; a player whose id appears twice in
            // ActionTargets is buffed twice.
            case EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA.HERO_GROUP:
                {
                    int skillIndex = int.Parse(data.ActionValue);

                    List<long> hpEffectColorGroup = new List<long>();  // HP 색션을 통일 시키기위해. 데미지 분산 처리를 통일 시킨다.
                    int hpEffetSpawnCount = 0;

                    CharacterBase CharSrc = PlayerManager.instance.m_PlayerInfo[0].playerCharBase;

                    for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; ++i)
                    {
                        GameObject objTarget = PlayerManager.instance.m_PlayerInfo[i].playerObj;

                        if (objTarget != null && objTarget.activeSelf)
                        {
                            for (int j = 0; j < data.ActionTargets.Count; ++j)
                            {
                                if (PlayerManager.instance.m_PlayerInfo[i].objID == data.ActionTargets[j])
                                {
                                    PlayerManager.instance.m_PlayerInfo[i].playerCharBase.BuffLinkSkill(CharSrc, CharSrc.GetAttackInfo(skillIndex).skillinfo, 0, false, ref hpEffectColorGroup, ref hpEffetSpawnCount);
                                }
                            }
                        }
                    }
                }
                break;

            // TARGET_NPC matches spawned NPCs by Npc_Code.
            case EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA.TARGET_NPC:
                {
                    int skillIndex = int.Parse(data.ActionValue);

                    List<long> hpEffectColorGroup = new List<long>();  // HP 색션을 통일 시키기위해. 데미지 분산 처리를 통일 시킨다.
                    int hpEffetSpawnCount = 0;

                    CharacterBase CharSrc = PlayerManager.instance.m_PlayerInfo[0].playerCharBase;

                    List<CharacterBase> CharTargets = NpcManager.instance.GetNpcTargetsBySpwaned();

                    for (int i = 0; i < CharTargets.Count; ++i)
                    {
                        if (CharTargets[i].m_CharAi != null)
                        {
                            for (int j = 0; j < data.ActionTargets.Count; ++j)
                            {
                                if (CharTargets[i].m_CharAi.GetNpcProp().Npc_Code == data.ActionTargets[j])
                                {
                                    CharTargets[i].BuffLinkSkill(CharSrc, CharSrc.GetAttackInfo(skillIndex).skillinfo, 0, false, ref hpEffectColorGroup, ref hpEffetSpawnCount);
                                }
                            }
                        }
                    }
                }
                break;

            // NPC_GROUP skips group ids missing from m_NpcSpawnGroupInfos and buffs only ALIVE
            // members.
            case EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA.NPC_GROUP:
                {
                    int skillIndex = int.Parse(data.ActionValue);

                    List<long> hpEffectColorGroup = new List<long>();  // HP 색션을 통일 시키기위해. 데미지 분산 처리를 통일 시킨다.
                    int hpEffetSpawnCount = 0;

                    CharacterBase CharSrc = PlayerManager.instance.m_PlayerInfo[0].playerCharBase;

                    for (int j = 0; j < data.ActionTargets.Count; ++j)
                    {
                        if (NpcManager.instance.m_NpcSpawnGroupInfos.ContainsKey(data.ActionTargets[j]))
                        {
                            List<CharacterBase> charBaseList = NpcManager.instance.m_NpcSpawnGroupInfos[data.ActionTargets[j]].m_NpcObjects;

                            for (int i = 0; i < charBaseList.Count; ++i)
                            {
                                if (charBaseList[i].chrState == CHAR_STATE.ALIVE)
                                {
                                    charBaseList[i].BuffLinkSkill(CharSrc, CharSrc.GetAttackInfo(skillIndex).skillinfo, 0, false, ref hpEffectColorGroup, ref hpEffetSpawnCount);
                                }
                            }
                        }
                    }
                }
                break;

            // ALL_NPC buffs every spawned NPC that has an AI.
            case EventTriggerData.eACTION_TYPE_ADD_BUFF_AREA.ALL_NPC:
                {
                    int skillIndex = int.Parse(data.ActionValue);

                    List<long> hpEffectColorGroup = new List<long>();  // HP 색션을 통일 시키기위해. 데미지 분산 처리를 통일 시킨다.
                    int hpEffetSpawnCount = 0;

                    CharacterBase CharSrc = PlayerManager.instance.m_PlayerInfo[0].playerCharBase;

                    List<CharacterBase> CharTargets = NpcManager.instance.GetNpcTargetsBySpwaned();

                    for (int i = 0; i < CharTargets.Count; ++i)
                    {
                        if (CharTargets[i].m_CharAi != null)
                        {
                            CharTargets[i].BuffLinkSkill(CharSrc, CharSrc.GetAttackInfo(skillIndex).skillinfo, 0, false, ref hpEffectColorGroup, ref hpEffetSpawnCount);
                        }
                    }
                }
                break;
        }
    }

    private void Run_HeroRespawn(EventTriggerData data)
    {
        switch ((EventTriggerData.eACTION_TYPE_HERO_RESPAWN)data.ActionKind)
        {
            case EventTriggerData.eACTION_TYPE_HERO_RESPAWN.THIS_POSITION:
                break;
            case EventTriggerData.eACTION_TYPE_HERO_RESPAWN.AREA:
                break;
        }
    }

    /// <summary>
    /// BOSS resets each active player's camera animator, attack-combo queue and hold flags. Only if
    /// a boss NPC exists does it play the boss cutscene and close the shop, inventory and menu UI;
    /// all in-game UI is hidden either way. TALK_EVENT opens the talk UI for the group in the first
    /// action target and does the rest of its work in the talk callback.
    /// </summary>
    private void Run_StartSceneEvent(EventTriggerData data, CinemaDirector.Cutscene cutscene_Boss)
    {
        switch ((EventTriggerData.eACTION_TYPE_START_SCENE_EVENT)data.ActionKind)
        {
            case EventTriggerData.eACTION_TYPE_START_SCENE_EVENT.BOSS:

                for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; ++i)
                {
                    if (PlayerManager.instance.m_PlayerInfo[i].playerObj != null && PlayerManager.instance.m_PlayerInfo[i].playerObj.activeSelf)
                    {
                        PlayerManager.instance.m_PlayerInfo[i].playerCharBase.CameraAnimatorInit();
                        if (PlayerManager.instance.m_PlayerInfo[i].playerCharBase.m_charController != null)
                        {
                            PlayerManager.instance.m_PlayerInfo[i].playerCharBase.m_charController.m_AtkComboQueue.Clear();
                            PlayerManager.instance.m_PlayerInfo[i].playerCharBase.m_charController.m_bAtkComboHold = false;
                            PlayerManager.instance.m_PlayerInfo[i].playerCharBase.m_charController.m_bAtkComboHoldAgn = false;
                        }
                    }
                }
                
                // 보스 대사 연출
                if (NpcManager.instance.NpcBoss != null)
                {
                    NpcManager.instance.NpcBoss.SetChangeMotionState(MOTION_STATE.eMOTION_ETC);

                    // In raid mode the cutscene plays where it already stands. Otherwise it moves
                    // one unit in front of the boss, facing the boss's direction; for example, a
                    // boss at (0,0,5) facing +z puts it at (0,0,6).
                    if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
                    {
                        RaidManager.instance.SetRaidCutScene(false);
                    }
                    else
                    {
                        cutscene_Boss.transform.position = NpcManager.instance.NpcBoss.transform.position + (NpcManager.instance.NpcBoss.transform.forward * 1.0f);
                        cutscene_Boss.transform.eulerAngles = NpcManager.instance.NpcBoss.transform.eulerAngles;
                    }

                    CinemaSceneManager.instance.CutScenePlay(cutscene_Boss);

                    InGameManager.instance.m_uiGoldShopPopup.SetActive(false);
                    InGameManager.instance.m_uiGoldShopButton.SetActive(false);

                    if (InGameManager.instance.m_uiInven.GetActiveInventory())
                    {
                        InGameManager.instance.m_uiInven.ClickInvenClose();
                    }

                    InGameManager.instance.SetMenuUIActive(false);
                    // timeScale is forced back to 1 here, whatever value it held before.
                    Time.timeScale = 1.0f;
                }

                InGameManager.instance.SetActiveAllUI(false);
                break;
            case EventTriggerData.eACTION_TYPE_START_SCENE_EVENT.TALK_EVENT:
                UI_Talk talk = (UI_Talk)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Talk);
                UI_InGameScenario igscenario = (UI_InGameScenario)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameScenario);

                IsTalking = true;

                // This callback runs when the talk ends. It restores the scenario UI, removes the
                // talk UI, appends the talk group id to EndScenEventTrigger so checkers can react,
                // and clears IsTalking.
                talk.Init(TalkManager.instance.DicTalkDatasByGroupIndex[(uint)data.ActionTargets[0]], delegate() {
                    if (igscenario != null)
                    {
                        igscenario.gameObject.SetActive(true);
                    }
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    EndScenEventTrigger.Add(data.ActionTargets[0]);
                    IsTalking = false;

                    if( SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON )
                    {
                        TrialDungeonManager.instance.m_bStartTimer = true;      // 시나리오가 끝나면 timer 측정 시작
                    }

                    // 시스템 가이드 시나리오가 종료시 오토 플레이 설정
                    if (PlayerManager.instance.playerInfoList[0].playerObj != null)
                    {
                        AI hero_ai = PlayerManager.instance.playerInfoList[0].playerObj.GetComponent<AI>();
                        // Auto play is restored only for modes whose flag is set in
                        // m_bCheckAutoInMpde, which is indexed by the game mode's enum value.
                        if (PlayerManager.instance.m_bCheckAutoInMpde[(int)SceneManager.instance.GetCurGameMode()] == true)
                        {
                            ((AutoAI)hero_ai).SetAutoPlayState(AutoAI.eAutoProcessState.eReady);
                        }
                    }
                }
                );
                break;
        }
    }

    /// <summary>
    /// Plays the victory cutscene at the first player when one exists, hides the timer, and stops
    /// the game-time check. It then sends exactly one clear request, chosen by game mode.
    /// </summary>
    private void Run_MissionComplete(EventTriggerData data, CinemaDirector.Cutscene cutscene_Victory, CameraManager cameraManager)
    {
        if (cutscene_Victory != null)
        {
            cameraManager.ChangeCameraMode(CameraManager.CAMERA_VIEW.eNONE);
            Transform playerPos = PlayerManager.instance.m_PlayerInfo[0].playerObj.transform;
            CinemaSceneManager.instance.SetCutSceneTransform(cutscene_Victory, playerPos);
            CinemaSceneManager.instance.CutScenePlay(cutscene_Victory);
        }
        
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Timer) != null)
        {
            SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Timer).gameObject.SetActive(false);
        }

        // 게임 시간 체크 중지
        InGameManager.instance.m_bCheckTime = false;

        // 데몬의 사당 연결
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON)
        {
            NetworkManager.instance.networkSender.SendClearDayDungeon();
        }
        // 시나리오 던전 연결
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_SCENARIO)
        {
            // The scenario is flagged finished before the completion request for the current
            // quest's ScenarioIndex is sent.
            int nIndex = QuestManager.instance.CurrentQuest.ScenarioIndex;
            QuestManager.instance.m_bFinishScenario = true;
            NetworkManager.instance.networkSender.SendCompleteScenarioReq(nIndex);
        }
        // 시련 던전 네트워크 연결
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON)
        {
            // The clear's reply holds the new gold total: the gold picked up goes first.
            InGameManager.instance.SetSimpleCharacterInfo(InGameManager.eGAME_SAVE_STATE.NONE);
            NetworkManager.instance.networkSender.SendClearTrialDungeonReq(true);
        }
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eGOLD_DUNGEON)
        {
            // The gold sent is the collected total plus the clear reward, for example 1200 + 300 =
            // 1500. The gold fail path sends the total without the reward.
            NetworkManager.instance.networkSender.SendClearGoldDungeon(true, GoldDungeonManager.instance.nKillMonsterCount, GoldDungeonManager.instance.m_nTotalGold + (uint)GoldDungeonManager.instance.nClearRewardGold);
        }
        else
        {
            // Modes with no dedicated request, chapters among them, finish through the local item
            // manager (which sends a chapter's clear).
            InGameItemManager.instance.ClearDungeon();
        }
    }

    /// <summary>
    /// A few steps run for every fail kind: hide the timer, play the first player's death motion,
    /// take each living monster with an NPC AI out of battle, and set the game status to END.
    /// Taking a monster out of battle clears its target, turns navigation off, switches it to the
    /// ETC motion and hides its HP bar. Only SCENARIO, GOLD and TRIAL add mode-specific results.
    /// </summary>
    private void Run_MissionFail(EventTriggerData data)
    {
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Timer) != null)
        {
            SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Timer).gameObject.SetActive(false);
        }

        PlayerManager.instance.m_PlayerInfo[0].playerCharBase.SetChangeMotionState(MOTION_STATE.eMOTION_DIE);

        List<CharacterBase> mons = NpcManager.instance.GetMonsterCharObjects();
        for (int i = 0; i < mons.Count; ++i)
        {
            if (mons[i].m_CharState == CHAR_STATE.ALIVE)
            {
                NpcAI npcAI = (NpcAI)mons[i].m_CharAi;
                if (npcAI != null)
                {
                    npcAI.GetNpcProp().Battle_Type = eNPC_BATTLE_TYPE.eNON_BATTLE;
                    npcAI.SetNaveMeshEnabled(false);

                    mons[i].attackTarget = null;
                    mons[i].SetChangeMotionState(MOTION_STATE.eMOTION_ETC);
                    mons[i].m_hpBar.TurnOff();
                }
            }
        }

        // The status is set to END after the monsters are stopped and before any mode-specific
        // result UI or request.
        InGameManager.instance.m_eStatus = InGameManager.eSTATUS.eEND;

        switch ((EventTriggerData.eACTION_TYPE_MISSION_FAIL)data.ActionKind)
        {
            case EventTriggerData.eACTION_TYPE_MISSION_FAIL.DUNGEON:
                break;
            case EventTriggerData.eACTION_TYPE_MISSION_FAIL.RAID:
                break;
            case EventTriggerData.eACTION_TYPE_MISSION_FAIL.BATTLE:
                break;
            case EventTriggerData.eACTION_TYPE_MISSION_FAIL.SCENARIO:

                NpcManager.instance.SelDeleteDamageUI();
                UI_ScenarioFail scenarioFail = (UI_ScenarioFail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ScenarioFail);

                // The cast truncates the duration, so 95.8 seconds is reported as 95.
                int playTime = (int)InGameManager.instance.m_fGameDurationTime;
                int currentGainExp = InGameManager.instance.m_nCurretnGainExp;
                scenarioFail.Init(playTime, currentGainExp);
                break;
            case EventTriggerData.eACTION_TYPE_MISSION_FAIL.GOLD:
                NetworkManager.instance.networkSender.SendClearGoldDungeon(true, GoldDungeonManager.instance.nKillMonsterCount, GoldDungeonManager.instance.m_nTotalGold);
                break;
            case EventTriggerData.eACTION_TYPE_MISSION_FAIL.TRIAL:
                TrialDungeonManager.instance.ShowMissionFailResult();
                break;
        }
    }

    /// <summary>
    /// SELF shows the Text UI with ActionValue parsed as an unsigned text id. uint.Parse throws
    /// FormatException on non-numeric text and OverflowException on negative values.
    /// </summary>
    void Run_PrintText(EventTriggerData data)
    {
        switch ((EventTriggerData.eACTION_TYPE_PRINT_TEXT)data.ActionKind)
        {
            case EventTriggerData.eACTION_TYPE_PRINT_TEXT.SELF:

                UI_Text txtUI = (UI_Text)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Text);
                txtUI.Init(uint.Parse(data.ActionValue));

                break;
            case EventTriggerData.eACTION_TYPE_PRINT_TEXT.HERO_GROUP:
                break;
            case EventTriggerData.eACTION_TYPE_PRINT_TEXT.ALL:
                break;
        }
    }

    void Run_TargetPoint(EventTriggerData data)
    {
        switch ((EventTriggerData.eACTION_TYPE_TARGET_POINT)data.ActionKind)
        {
            case EventTriggerData.eACTION_TYPE_TARGET_POINT.ACCUMULATE:
                break;
            case EventTriggerData.eACTION_TYPE_TARGET_POINT.DEDUCTION:
                break;
        }
    }

    /// <summary>
    /// Kills by setting current HP to zero and then calling CheckDie with a normal death.
    /// TARGET_GROUP skips ids missing from m_NpcSpawnGroupInfos.
    /// </summary>
    void Run_Kill(EventTriggerData data)
    {
        switch ((EventTriggerData.eACTION_TYPE_KILL)data.ActionKind)
        {
            case EventTriggerData.eACTION_TYPE_KILL.TARGET_NPC:
                for (int i = 0; i < data.ActionTargets.Count; i++)
                {
                    CharacterBase charBase = NpcManager.instance.GetNpcByIndex(data.ActionTargets[i]);
                    charBase.damageCalculationData.fCURRENT_HIT_POINT = 0;
                    charBase.CheckDie(DIE_TYPE.eDIE_NORMAL);
                }
                break;

            case EventTriggerData.eACTION_TYPE_KILL.TARGET_GROUP:
                for (int i = 0; i < data.ActionTargets.Count; i++)
                {
                    if (NpcManager.instance.m_NpcSpawnGroupInfos.ContainsKey(data.ActionTargets[i]))
                    {
                        List<CharacterBase> charBaseList = NpcManager.instance.m_NpcSpawnGroupInfos[data.ActionTargets[i]].m_NpcObjects;
                        for (int j = 0; j < charBaseList.Count; j++)
                        {
                            charBaseList[j].damageCalculationData.fCURRENT_HIT_POINT = 0;
                            charBaseList[j].CheckDie(DIE_TYPE.eDIE_NORMAL);
                        }
                    }
                }
                break;

            case EventTriggerData.eACTION_TYPE_KILL.ALL_ENEMY_NPC:

                List<CharacterBase> AllNpcList = NpcManager.instance.GetMonsterCharObjects();

                for (int i = 0; i < AllNpcList.Count; ++i)
                {
                    NpcAI npcAI = (NpcAI)AllNpcList[i].m_CharAi;
                    // Only hostile NPCs with an NpcAI are killed here; zone-wall objects and
                    // non-hostile NPCs survive ALL_ENEMY_NPC.
                    if (npcAI != null && npcAI.GetNpcProp().Npc_Type != eNPC_TYPE.eZONEWALL_OBJ && npcAI.GetNpcProp().Identity_Fnd == eTargetState.eHOSTILE)
                    {
                        AllNpcList[i].damageCalculationData.fCURRENT_HIT_POINT = 0;
                        AllNpcList[i].CheckDie(DIE_TYPE.eDIE_NORMAL);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Destroys this manager before asking the day-of-the-week dungeon manager for the stage in the
    /// first action target.
    /// </summary>
    void Run_NextStage(EventTriggerData data)
    {
        Destroy();
        DayOfTheWeekDungeonManager.instance.NextStage(data.ActionTargets[0]);
    }

    /// <summary>
    /// Rebuilds every checker from the rows, which returns all rows to their starting state and
    /// re-records the reset and boss positions. The first nonzero TriggerON target of the reset
    /// row, read without its probability, decides the rest; if there is none (-1), nothing else
    /// happens. Otherwise rows before that trigger are closed, and spawn groups from it up to the
    /// boss row are marked alive unless they are recorded extra groups. The extra groups' own rows
    /// are also closed, and Run_ResetExtraGroup is scheduled three seconds later.
    /// </summary>
    private void Run_ResetConditionState(EventTriggerChecker checker)
    {
        if (m_eventTriggerCheckers != null)
        {
            int turnOnNextIndex = GetTurnOnNextTriggerIndex(checker.EventData.TriggerON);
            int resetChekerIdx = EMPTY_VALUE;

            // The new list replaces the member reference, but CheckTrigger keeps iterating the old
            // checkers for the rest of its pass.
            m_eventTriggerCheckers = GetEventTriggerCheckers();

            resetChekerIdx = GetCheckIdxByChecker(m_eventTriggerCheckers, checker);

            if (turnOnNextIndex != -1)
            {
                // Before the revive, the first player's attack target is cleared, the reset flag
                // is raised and the spawn waypoint index returns to 1.
                PlayerManager.instance.m_PlayerInfo[0].playerCharBase.attackTarget = null;
                m_bResetChecker = true;
                SpawnDataManager.instance.m_WayPointIdx = 1;

                // turnOnNextIndex is one-based, so with a value of 4, positions 0 to 2 are closed
                // and trigger 4, at position 3, stays as rebuilt.
                for (int i = 0; i < turnOnNextIndex - 1; ++i)
                {
                    m_eventTriggerCheckers[i].SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);
                }

                // 웨이브 그룹 제외하고 Npc 살아있는 상태로 초기화.. 
                for (int i = turnOnNextIndex - 1; i < m_BossTriggerIndex; ++i)
                {
                    // Example: next trigger 4 with the boss row at position 9 scans rows 3 to 8.
                    if (m_CurDatas[i].ActionType == EventTriggerData.eACTION_TYPE.SPAWN)
                    {
                        for (int j = 0; j < m_CurDatas[i].ActionTargets.Count; ++j) // 각 그룹별로
                        {
                            int groupNum = m_CurDatas[i].ActionTargets[j];
                            
                            if (CanResetNpcAlive(groupNum) && NpcManager.instance.m_NpcSpawnGroupInfos.ContainsKey(groupNum)) // dieGroupArr에 해당 그룹번호가 포함되어 있지 않을 경우에만 Reset
                            {
                                // Members are marked ALIVE and removed from the NPC manager's
                                // spawned list; Run_ResetExtraGroup only sets the state.
                                for (int k = 0; k < NpcManager.instance.m_NpcSpawnGroupInfos[groupNum].m_NpcObjects.Count; ++k)
                                {
                                    NpcManager.instance.m_NpcSpawnGroupInfos[groupNum].m_NpcObjects[k].m_CharState = CHAR_STATE.ALIVE;
                                    NpcManager.instance.NpcSpwanedListRemove(NpcManager.instance.m_NpcSpawnGroupInfos[groupNum].m_NpcObjects[k]);
                                }
                            }
                        }
                    }
                }
                
                // 추가 Group 제외
                for (int i = 0; i < m_TgrIdxExtraGrp.Length; ++i)
                {
                    // Only positive trigger indexes are used, since empty slots hold -1; each
                    // checker sits one position below its one-based index.
                    if(m_TgrIdxExtraGrp[i] > 0)
                    {
                        m_eventTriggerCheckers[m_TgrIdxExtraGrp[i] - 1].SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);
                    }
                }

                // Invoke counts scaled game time, and InvokeStop cancels the call if it has not
                // fired yet.
                Invoke("Run_ResetExtraGroup", 3.0f);
            }
        }
    }

    /// <summary>
    /// Marks every member of each recorded extra group ALIVE, then resets the checkers of the rows
    /// that spawned them and the reset row's checker at m_ResetIndex. Finally it re-seeds both
    /// arrays from the rows before the reset row through InitExtraGroupArr. A stage with no boss
    /// row keeps the groups already recorded.
    /// </summary>
    private void Run_ResetExtraGroup()
    {
        for (int i = 0; i < m_ExtraGroupArr.Length; ++i)
        {
            if (m_ExtraGroupArr[i] != EMPTY_VALUE)
            {
                // The group dictionary is indexed directly, so each recorded group id must be
                // present in m_NpcSpawnGroupInfos.
                for (int j = 0; j < NpcManager.instance.m_NpcSpawnGroupInfos[m_ExtraGroupArr[i]].m_NpcObjects.Count; ++j)
                {
                    NpcManager.instance.m_NpcSpawnGroupInfos[m_ExtraGroupArr[i]].m_NpcObjects[j].m_CharState = CHAR_STATE.ALIVE;
                }
            }
        }

        for(int i = 0; i < m_TgrIdxExtraGrp.Length; ++i)
        {
            // After InitExtraGroupArr has run with no boss trigger, unfilled slots keep their
            // initial EMPTY_VALUE and are skipped by this check.
            if(m_TgrIdxExtraGrp[i] != EMPTY_VALUE)
            {
                // The checker position is the one-based trigger index minus one; for example,
                // trigger 6 resets position 5.
                m_eventTriggerCheckers[m_TgrIdxExtraGrp[i] - 1].ResetChecker();
            }
        }

        m_eventTriggerCheckers[m_ResetIndex].ResetChecker();
        InitExtraGroupArr();
    }

    /// <summary>
    /// Stops the title music, then picks background music by game mode. Modes not listed in the
    /// switch start no music here.
    /// </summary>
    void InitMode()
    {
        SoundManager.instance.Stop("Title_Music", 0.4f);
        switch (SceneManager.instance.GetCurGameMode())
        {
            case SceneManager.eGAMEMODE.eMODE_CHAPTER:
                // For example, theme index 3 plays "Chapter_3".
                string themeName = "Chapter_" + MapManager.instance.LastPlayMapData.ThemeIndex;
                SoundManager.instance.PlayMusic(themeName);
                break;
            case SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON:
                SoundManager.instance.PlayMusic("Chapter_1");
                break;
            case SceneManager.eGAMEMODE.eMODE_RAID:
            case SceneManager.eGAMEMODE.eMODE_PVP:
            case SceneManager.eGAMEMODE.eMODE_FREEFIGHT:
            case SceneManager.eGAMEMODE.eGOLD_DUNGEON:
                SoundManager.instance.PlayMusic("Riad_Music");
                break;
        }

        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER)
        {
            // Chapter mode starts with hero auto play off and all in-game UI hidden.
            AI hero_ai = PlayerManager.instance.playerInfoList[0].playerObj.GetComponent<AI>();
            ((AutoAI)hero_ai).SetAutoPlayState(AutoAI.eAutoProcessState.eNone);
            
            InGameManager.instance.HideUI();
            InGameManager.instance.SetActiveAllUI(false);
            
            Transform playerPos = PlayerManager.instance.m_PlayerInfo[0].playerObj.transform;
        }
        else if(SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNPC_TEST_TOOL)
        {
            // NPC test tool mode gets a new scene object carrying the tool's controller,
            // registered with NpcTestToolManager.
            GameObject controller = new GameObject("NpcTestToolController");
            NpcTestToolManager.instance.npcTestToolController = controller.AddComponent<NpcTestToolController>();
        }
    }

    /// <summary>
    /// Each entry rolls Random.Range(0, 100), an integer from 0 to 99, against its probability: 100
    /// always opens, 0 never does, and 30 opens on 30 of the 100 values. A hit sets the checker
    /// with that TriggerIndex to ONCE in the passed list and, when found, in
    /// m_eventTriggerCheckers. The two lists differ once a reset row has rebuilt the member list.
    /// </summary>
    private void TurnOnNextTrigger(List<EventTriggerChecker> checkers, List<EventTriggerData.On> ons)
    {
        for (int i = 0; i < ons.Count; i++)
        {
            if (Random.Range(0, 100) < ons[i].m_nProbability)
            {
                EventTriggerChecker nextChecker = GetChecker(checkers, ons[i].m_nTriggerIndex);
                nextChecker.SetStatus(EventTriggerData.eCONDITION_STATUS.ONCE);

                int originalTriggers = GetCheckerIdxByIndex(checkers, ons[i].m_nTriggerIndex);

                if (originalTriggers != -1)
                {
                    m_eventTriggerCheckers[originalTriggers].SetStatus(EventTriggerData.eCONDITION_STATUS.ONCE);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first nonzero trigger index in the list, regardless of probability, or -1 when
    /// every entry is zero or the list is empty.
    /// </summary>
    private int GetTurnOnNextTriggerIndex(List<EventTriggerData.On> ons)
    {
        for (int i = 0; i < ons.Count; i++)
        {
            if (ons[i].m_nTriggerIndex != 0)
            {
                return ons[i].m_nTriggerIndex;
            }
        }

        return -1;
    }

    /// <summary>
    /// Uses the same roll as TurnOnNextTrigger but closes the row, and only in the passed list.
    /// </summary>
    private void TurnOffNextTrigger(List<EventTriggerChecker> checkers, List<EventTriggerData.Off> offs)
    {
        for (int i = 0; i < offs.Count; i++)
        {
            if (Random.Range(0, 100) < offs[i].m_nProbability)
            {
                EventTriggerChecker nextChecker = GetChecker(checkers, offs[i].m_nTriggerIndex);
                nextChecker.SetStatus(EventTriggerData.eCONDITION_STATUS.CLOSED);
            }
        }
    }

    /// <summary>
    /// Linear search by TriggerIndex: the first match wins, and a missing index returns null. The
    /// two index searches below return EMPTY_VALUE instead.
    /// </summary>
    private EventTriggerChecker GetChecker(List<EventTriggerChecker> checkers, int nTriggerIndex)
    {
        for (int i = 0; i < checkers.Count; i++)
        {
            if (checkers[i].EventData.TriggerIndex == nTriggerIndex)
            {
                return checkers[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Compares TriggerIndex rather than references, so it finds the rebuilt checker for a row
    /// taken from the old list.
    /// </summary>
    private int GetCheckIdxByChecker(List<EventTriggerChecker> checkers, EventTriggerChecker curChecker)
    {
        for (int i = 0; i < checkers.Count; i++)
        {
            if (checkers[i].EventData.TriggerIndex == curChecker.EventData.TriggerIndex)
            {
                return i;
            }
        }

        return EMPTY_VALUE;
    }

    private int GetCheckerIdxByIndex(List<EventTriggerChecker> checkers, int nTriggerIndex)
    {
        for (int i = 0; i < checkers.Count; i++)
        {
            if (checkers[i].EventData.TriggerIndex == nTriggerIndex)
            {
                return i;
            }
        }

        return EMPTY_VALUE;
    }

    /// <summary>
    /// Finds a row by its TriggerIndex rather than by position; returns null when absent.
    /// </summary>
    private EventTriggerData GetTriggerData(int nTriggerIndex)
    {
        for (int i = 0; i < m_CurDatas.Count; ++i)
        {
            if (m_CurDatas[i].TriggerIndex == nTriggerIndex)
            {
                return m_CurDatas[i];
            }
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Returns false when the group is one of the recorded extra groups, which
    /// Run_ResetConditionState leaves for Run_ResetExtraGroup to revive.
    /// </summary>
    private bool CanResetNpcAlive(int groupNum)
    {
        for (int i = 0; i < m_ExtraGroupArr.Length; ++i)
        {
            if(m_ExtraGroupArr[i] == groupNum)
            {
                return false;
            }
        }
        return true;
    }
}
