using System.Collections.Generic;
using UnityEngine;
using ObteVex;

/// <summary>
/// Singleton that picks the gold dungeon stage from the player's level, tracks gold earned in a run
/// and builds the result screen.
/// </summary>
public class GoldDungeonManager : BaseManager
{
    private List<int> m_nStageIndexList;        // 골드던전 스테이지 인덱스 리스트
    private uint m_nKillMonsterRewardGold;      // 몬스터에게서 얻는 골드
    private int m_nClearRewardGold;             // 클리어시 얻는 골드

    private uint m_nGold;                       // 인게임내 획득 골드
    public uint m_nTotalGold { get; set; }      // 총 획득 골드
    private int m_nKillMonsterCount;            // 계산에 사용
    private readonly int m_nMaxWave = 5;        // 몇 라운드까지 있는지
    private bool m_bWaveClearComponent = false; // WaveClearComponent를 했는지
    private bool m_bTimeStop = true;            // 시간 멈추는지 아닌지

    private List<KeyCode> m_kcKeyCodeList;      // 골드던전 게임 클리어시 나오는 보너스 스킬

    #region 싱글턴
    /// <summary>
    /// Created lazily by the instance getter, which also calls Initialize once, so the stage list
    /// exists before first use.
    /// </summary>
    private static GoldDungeonManager m_Instance = null;
    public static GoldDungeonManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                // When MainManager is absent the manager is created with new instead of as a
                // component, so Unity component calls made on that object will not behave as on an
                // attached one.
                if (MainManager.instance != null)
                {
                    m_Instance = BaseManager.CreateManager(typeof(GoldDungeonManager).Name).AddComponent<GoldDungeonManager>();
                }
                else
                {
                    m_Instance = new GoldDungeonManager();
                }
                m_Instance.Initialize();
            }
            return m_Instance;
        }
    }
    #endregion
    public override void Initialize()
    {
        m_nStageIndexList = new List<int>();
        // The stage list keeps the MapDatas order; GetStageIndex scans it from the end, so the
        // data must list gold dungeon stages by rising open level.
        for (int i = 0, iMax = CDataManager.MapDatas.Count; i < iMax; ++i)
        {
            // 골드 던전인 스테이지 골드던전 스테이지 리스트에 넣어줌
            if (CDataManager.MapDatas[i].ModeType == eMAP_MODE_TYPE.eGOLDDUNGEON)
            {
                m_nStageIndexList.Add(CDataManager.MapDatas[i].StageIndex);
            }
        }

        // Only two bonus skills; GoldDungeonbonus draws index 0 or 1 from this list, so it must
        // keep at least two entries.
        m_kcKeyCodeList = new List<KeyCode>();
        m_kcKeyCodeList.Add(KeyCode.E);
        m_kcKeyCodeList.Add(KeyCode.Q);
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    public override void Process()
    {
    }

    // 일시정지 내에서 확인, 종료가 맞는지 확인하는 메서드
    public void ClickPauseConfirm()
    {
        // Time scale is restored first because the pause screen may have set it to 0, and the
        // lobby would otherwise stay frozen.
        Time.timeScale = 1;
        InGameManager.instance.m_eStatus = InGameManager.eSTATUS.eEND;
        SceneManager.instance.GoDirectToMyLobby();
        EventTriggerManager.instance.Destroy();

        EffectResourcesManager.instance.m_EffectResObj.Clear();
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
        // 던전에서 타운으로 올때는 다시 Town 카메라로 돌려줘야 한다.
        CameraManager CameraManagerComp = Camera.main.GetComponent<CameraManager>();
        CameraManagerComp.RollBackCameraDistMode();

        SpawnDataManager.instance.InitSpawnData();

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    public void EnterDungeon()
    {
        SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
        NpcManager.instance.ClearLists();
        // The stage index is looked up through dyMapDataSequenceIndex; a stage missing from that
        // map throws here.
        SpawnDataManager.instance.EventTriggerIndex = GetStageIndex();
        MapManager MapManagerComp = MapManager.instance;
        MapManagerComp.m_strSceneMapName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)GetStageIndex()]);
        m_nKillMonsterRewardGold = 0;   // 몬스터 사냥으로 얻은 골드
        m_nClearRewardGold = (int)CExcelData_MAP_DATA.instance.MAP_DATABASE_GetREWARD_GOLD(CDataManager.dyMapDataSequenceIndex[(uint)GetStageIndex()]);     // 클리어시 얻는 골드
        // Sets offline mode before switching the game mode and main flow, so the in-game scene
        // starts with the offline setting.
        InGameManager.instance.m_bOffLine = true;   // 오프라인 모드로 진입했으므로 소켓매니저로 간다.
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eGOLD_DUNGEON);  // 골드던전에 들어왔으므로 모드를 바꿔준다.
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);        // 인게임으로 이동
    }

    /// <summary>
    /// Call before each entry; the totals are only ever added to, so stale values would carry into
    /// the next run.
    /// </summary>
    public void InitReward()
    {
        m_nKillMonsterRewardGold = 0;   // 몬스터 사냥으로 얻은 골드
        m_nClearRewardGold = 0;         // 클리어시 얻는 골드
        m_nGold = 0;                    // 인게임내 골드 획득량 초기화
        m_nTotalGold = 0;               // 총 획득량 초기화
        m_nKillMonsterCount = 0;        // 몬스터 사냥 수 초기화
    }

    // 스테이지 번호 가져오기
    public int GetStageIndex()
    {
        int nMinLevel = 1;
        long nLevel = PlayerManager.instance.GetMyPlayerInfo().level;
        // Walks from the last stage back and returns the first one whose open level the player has
        // reached. For example, with open levels 1, 10 and 20 and player level 15, this returns
        // the second stage.
        for (int i = m_nStageIndexList.Count - 1; i >= 0; --i)
        {
            nMinLevel = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetOPEN_LEVEL(CDataManager.dyMapDataSequenceIndex[(uint)m_nStageIndexList[i]]);
            if (nMinLevel <= nLevel)
            {
                return m_nStageIndexList[i];
            }
        }
        // Fallback when no stage is open for the player's level or the list is empty.
        return 35000;
    }

    // 골드 획득 메서드
    public void GoldGain()
    {
        m_nKillMonsterCount++;
        // m_nGold is a running sum, and each kill adds one kill's reward to the total. With 10
        // gold per kill, three kills give m_nGold 30 and m_nTotalGold 30.
        m_nGold += m_nKillMonsterRewardGold;
        m_nTotalGold += m_nKillMonsterRewardGold;
        ((UI_InGamePause)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGamePause)).AddGold(m_nKillMonsterRewardGold);
    }

    // 골드던전 결과창 보여주기
    public void ShowDungeonResult()
    {
        // 다 깻으면 클리어 골드 추가
        int nClearRewardGold = 0;
        UI_GoldDungeonResult goldDungeonResult = (UI_GoldDungeonResult)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.GoldDungeonResult);
        // Clear gold counts only when a boss exists and is dead; otherwise the result screen shows
        // 0 clear gold.
        if (NpcManager.instance.NpcBoss != null && NpcManager.instance.NpcBoss.m_CharState == CHAR_STATE.DEATH)
        {
            nClearRewardGold = m_nClearRewardGold;
        }
        // The game duration is cut to whole seconds by the int cast.
        goldDungeonResult.SetData((int)InGameManager.instance.m_fGameDurationTime, m_nTotalGold, nClearRewardGold);
        goldDungeonResult.gameObject.SetActive(true);

        MissionManager.instance.CheckMission(eMISSION_KIND.eCLEAR_GOLD_DUNGEON);
    }

    #region 속성
    public List<int> nStageIndexList
    {
        get { return m_nStageIndexList; }
        set { m_nStageIndexList = value; }
    }
    public uint nKillMonsterRewardGold
    {
        get { return m_nKillMonsterRewardGold; }
        set { m_nKillMonsterRewardGold = value; }
    }
    public int nClearRewardGold
    {
        get { return m_nClearRewardGold; }
        set { m_nClearRewardGold = value; }
    }
    public uint nGold
    {
        get { return m_nGold; }
        set { m_nGold = value; }
    }
    public int nKillMonsterCount
    {
        get { return m_nKillMonsterCount; }
        set { m_nKillMonsterCount = value; }
    }
    public int nMaxWave
    {
        get { return m_nMaxWave; }
    }
    public bool bWaveClearComponent
    {
        get { return m_bWaveClearComponent; }
        set { m_bWaveClearComponent = value; }
    }
    public bool bTimeStop
    {
        get { return m_bTimeStop; }
        set { m_bTimeStop = value; }
    }
    public List<KeyCode> kcKeyCodeList
    {
        get { return m_kcKeyCodeList; }
        set { m_kcKeyCodeList = value; }
    }
    #endregion
}
