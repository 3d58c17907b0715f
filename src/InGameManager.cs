using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObteVex;

/// <summary>
/// The flow manager of the battle field (eMAIN_FLOW.eINGAME). Initialize loads the stage: the map,
/// the spawn data, the player's hero and summons, the stage's NPCs, the in-game screens and the
/// stage's event triggers, then play starts. While playing it runs the event triggers and the
/// clock, spawns NPC groups, and handles NPC and player deaths, the revive offer, the stage's
/// clear and fail, and the move to the next floor (saved on the server first). The UI half of the
/// class is in InGameManager.UI.cs.
/// </summary>
public partial class InGameManager : BaseManager
{
	public enum eSTATUS
	{
		eNONE,		// 로딩 중 (아무도 움직이지 않음)
		ePLAY,		// 전투 중
		eEND,		// 스테이지 종료 (클리어/실패)
	}

	/// <summary>
	/// Why the game is being saved on the server; the server's reply continues from it.
	/// </summary>
	public enum eGAME_SAVE_STATE
	{
		NONE,
		LEVELUP,
		DIE,
		NPCGROUP_ALL_DIE,
		PUTINVENTORY,
		OPEN_GOLDBOX,
		NEXT_FLOOR,
		AGAIN,
		REBIRTH,
	}

	public enum ePVP_STATUS
	{
		NORMAL,
		MATCHING,
		MATCHED,
		BATTLEPLAY,
	}

	#region constants
	// 부활 팝업 대기 시간(초)
	public const float RISEN_WAIT_TIME = 10.0f;
	// 화면 페이드 시간(초), UI_Loading 과 같음
	public const float FADE_TIME = 1.0f;
	// 순차 스폰 간격(초)
	public const float NPC_SEQUENTIAL_SPAWN_TIME = 1.0f;
	// 자동 저장 간격(초)
	public const float AUTO_SAVE_TIME = 60.0f;
	// 메뉴가 열린 동안의 시간 배율
	public const float SLOW_TIME_SCALE = 0.1f;
	// 마지막 일격 연출 시간 배율과 시간(초)
	public const float LAST_ATTACK_TIME_SCALE = 0.3f;
	public const float LAST_ATTACK_TIME = 1.0f;
	// 아이템 팝업이 닫히기까지의 시간(초)
	public const float INVEN_CLOSE_DELAY_TIME = 0.3f;
	// 층(싱글 스테이지)의 스테이지 번호 = 10000 + 층
	public const int FLOOR_STAGE_INDEX_BASE = 10000;
	// 보스 등장 연출이 끝났을 때 트리거에 알리는 연출 번호
	public const int BOSS_SCENE_END_EVENT = 1;
	#endregion

	private static InGameManager m_Instance;
	public static InGameManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(InGameManager).Name).AddComponent<InGameManager>();
				}
				else
				{
					m_Instance = new InGameManager();
				}
			}
			return m_Instance;
		}
	}

	#region state
	public eSTATUS m_eStatus = eSTATUS.eNONE;
	public eGAME_SAVE_STATE m_GameSaveState = eGAME_SAVE_STATE.NONE;
	ePVP_STATUS m_ePvpStatus = ePVP_STATUS.NORMAL;

	public bool m_bOffLine = true;
	public bool m_bHostPlay;
	public bool m_bPauseAll;
	public bool m_StopTimer;
	public bool m_bIngameFail;
	public bool m_bFinishFloor;
	public bool m_bAutoNextFloor;
	public bool m_bAutoClearSingleMode;
	public bool m_bAutoBoss;
	public bool m_bRibirthPopup;
	public bool m_bRisenPopup;
	public bool m_bLevelUp;
	public bool m_WarpInFinish;
	public bool m_SlowTimeScale_Flag;
	public bool m_bRebirthStart;
	public bool m_bNpcSpawnSeq;
	public bool m_bCheckTime;
	public bool m_bStartCheckLoadTime;
	public bool m_lastAtkEvent;
	public bool m_TutoialStart_Popup;
	public bool m_MailNew;
	public bool[] m_MailBoxTapNew = new bool[3];

	public float m_fGameDurationTime;
	public float m_RisenTimer;
	public float m_NpcSpnedSeqTime;
	public float m_TrialDungeonPTime;
	public int m_NpcSpawnGrpID;

	public int m_fadeOutStep;
	public int m_PreThemeIdx;
	public int m_CurTheme;

	// 획득 보상 (이번 스테이지)
	public int m_nTotalGainExp;
	public int m_nCurretnGainExp;
	public double m_TotalGainGold;
	public int m_TotalGainCoin;
	public int m_TotalGainCash;
	public ItemData m_BossDropItem;
	public ItemData dropItem;
	public eDROP_TYPE m_BossDropType;
	public SummonData m_BossDropPet;

	// 환생 보상
	public double m_RebirthGoldRewardInifo;
	public double m_RebirthCoinReward;
	public Dictionary<int, PotionData> m_RebirthPotionReward = new Dictionary<int, PotionData>();

	// 랭킹
	public List<blame_messages.RankerInfo> m_CurGroupRankers = new List<blame_messages.RankerInfo>();
	public List<blame_messages.RankGradeInfo> m_GroupRankers = new List<blame_messages.RankGradeInfo>();
	public blame_messages.RankerInfo m_MyRankers = new blame_messages.RankerInfo();

	bool m_bNetworkPause;
	bool m_bAutoSave;
	float m_fAutoSaveTimer;
	float m_fFadeTimer;
	float m_fTimeScaleBeforePause = 1.0f;
	float m_fTimeScaleBeforeSlow = 1.0f;
	bool m_bStageLoading;
	#endregion

	#region BaseManager
	/// <summary>
	/// Entering the battle field: the stage loads, then play starts.
	/// </summary>
	public override void Initialize()
	{
		m_eStatus = eSTATUS.eNONE;
		m_bIngameFail = false;
		m_bFinishFloor = false;
		m_fadeOutStep = 0;
		m_bOffLine = IsSingleMode(SceneManager.instance.GetCurGameMode());
		ResetStageRewards();

		MonoBehaviour runner = MainManager.instance != null ? (MonoBehaviour)MainManager.instance : this;
		runner.StartCoroutine(LoadStage(true));
	}

	public override void Process()
	{
		if (m_bStageLoading)
		{
			return;
		}

		UpdateFade();

		if (m_eStatus != eSTATUS.ePLAY || DontMoveEveryOne())
		{
			return;
		}

		if (m_bCheckTime)
		{
			m_fGameDurationTime += Time.deltaTime;
			// 시련의 탑의 시간 (대화 중에는 멈춘다)
			m_TrialDungeonPTime = m_fGameDurationTime;
			PlayerInfo playerInfo = GetMyPlayerInfo();
			if (playerInfo != null)
			{
				playerInfo.m_PlayTime += Time.deltaTime;
				playerInfo.m_TotalPlayTime += Time.deltaTime;
			}
		}

		UpdateSequentialSpawn();
		UpdateAutoSave();

		EventTriggerManager.instance.Process();
	}

	/// <summary>
	/// Leaving the battle field: the floor is cleared away and play stops.
	/// </summary>
	public override void Destroy()
	{
		// A fight played on this client ends with its record saved (on the server and in the local
		// copy): a give-up or a dungeon's end sends no floor save.
		if (m_bOffLine && GetMyPlayerInfo() != null)
		{
			LocalDBManager.instance.PutCharacterData(GetMyPlayerInfo());
			LocalDBManager.instance.PutAllUserGoodsData();
			LocalDBManager.instance.SaveLocalDB();
			SetSimpleCharacterInfo(eGAME_SAVE_STATE.NONE);
		}
		CleanUpFloor();
		m_eStatus = eSTATUS.eNONE;
		RestoreTimeScale();
		LowEnergyMode.Instance.SetPossible(ELowEnergyModePossible.DISABLE);
	}
	#endregion

	#region stage
	/// <summary>
	/// Modes played on this client alone (the client works the fights out); raid, PvP and free
	/// fight are played through the server.
	/// </summary>
	public static bool IsSingleMode(SceneManager.eGAMEMODE p_eMode)
	{
		switch (p_eMode)
		{
			case SceneManager.eGAMEMODE.eMODE_RAID:
			case SceneManager.eGAMEMODE.eMODE_PVP:
			case SceneManager.eGAMEMODE.eMODE_FREEFIGHT:
				return false;
		}
		return true;
	}

	void ResetStageRewards()
	{
		m_fGameDurationTime = 0;
		m_nTotalGainExp = 0;
		m_nCurretnGainExp = 0;
		m_TotalGainGold = 0;
		m_TotalGainCoin = 0;
		m_TotalGainCash = 0;
		m_BossDropItem = null;
		dropItem = null;
		m_BossDropPet = null;
		m_BossDropType = eDROP_TYPE.GOLD;
	}

	/// <summary>
	/// The map of the stage being played (the raid or PvP dungeon, else the last chosen stage).
	/// </summary>
	public MapData GetCurrentMapData()
	{
		if (IsSingleMode(SceneManager.instance.GetCurGameMode()) == false)
		{
			MapData raidMap = RaidManager.instance.GetMapDataCurRaidDungeon();
			if (raidMap != null)
			{
				return raidMap;
			}
		}
		return MapManager.instance.LastPlayMapData;
	}

	/// <summary>
	/// Loads the stage. With p_bLoadMap the map scene is loaded and the heroes built; without, the
	/// floor is set up again on the map already loaded (the next floor of the same theme).
	/// </summary>
	IEnumerator LoadStage(bool p_bLoadMap)
	{
		m_bStageLoading = true;
		m_eStatus = eSTATUS.eNONE;
		LowEnergyMode.Instance.SetPossible(ELowEnergyModePossible.DISABLE);
		SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);

		MapData mapData = GetCurrentMapData();
		if (p_bLoadMap)
		{
			m_Loading = (UI_Loading)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Loading);
			if (m_Loading == null)
			{
				m_Loading = (UI_Loading)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Loading);
			}
			if (string.IsNullOrEmpty(MapManager.instance.m_strSceneMapName) && mapData != null)
			{
				MapManager.instance.m_strSceneMapName = mapData.StageFileName;
			}
			m_CurTheme = mapData != null ? mapData.ThemeIndex : 0;
			if (m_PreThemeIdx == 0)
			{
				m_PreThemeIdx = m_CurTheme;
			}
			yield return MainManager.instance.StartCoroutine(MapManager.instance.LoadGameMap());
			new SimpleCheatObject("Cheat");
		}

		SetUpFloor(mapData, p_bLoadMap);
		m_bStageLoading = false;
	}

	/// <summary>
	/// Everything of one floor: spawn data, heroes (built or put back at the start), NPCs, summons,
	/// screens and triggers; then play starts.
	/// </summary>
	void SetUpFloor(MapData p_MapData, bool p_bCreateHeroes)
	{
		SpawnDataManager.instance.InitSpawnData();
		if (p_MapData != null)
		{
			SpawnDataManager.instance.EventTriggerIndex = p_MapData.EventTriggerIndex;
			SpawnDataManager.instance.SpawnDataLoad(p_MapData.SpawnBinFile, false);
		}

		if (p_bCreateHeroes)
		{
			// 영웅을 만들 때 하단 버튼 UI를 찾으므로 UI가 먼저
			CreateInGameUI();
			CreateHeroes();
		}
		else
		{
			PlaceHeroesAtStart();
		}

		NpcManager.instance.LoadStageNpcs();
		CreateSummons();

		EventTriggerManager.instance.Initialize();

		if (m_uiInGameInfo != null && p_MapData != null && SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER)
		{
			m_uiInGameInfo.ResetKillCount(Mathf.Max(1, p_MapData.KillCount));
		}

		StartPlay();
	}

	void CreateHeroes()
	{
		PlayerManager playerManager = PlayerManager.instance;
		if (IsSingleMode(SceneManager.instance.GetCurGameMode()))
		{
			playerManager.CreatePlayers(PlayerManager.MYPLAYER_INDEX, SceneManager.eMAP_CREATE_TYPE.IN_GAME);
		}
		else
		{
			for (int i = 0; i < playerManager.m_PlayerInfo.Count; ++i)
			{
				playerManager.CreatePlayers(i, SceneManager.eMAP_CREATE_TYPE.IN_GAME);
				// The server's object id (BroadcastPutObjectsRepl) names the hero in the fight's messages.
				playerManager.m_PlayerInfo[i].playerCharBase.m_IngameObjectID = (int)playerManager.m_PlayerInfo[i].objID;
			}
			if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP)
			{
				((UI_InGamePvPCharacterInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InGamePvPCharacterInfo)).Init();
			}
			else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_FREEFIGHT)
			{
				UI_InGameFreeFightInfo freeFightInfo = (UI_InGameFreeFightInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InGameFreeFightInfo);
				for (int i = 0; i < playerManager.m_PlayerInfo.Count; ++i)
				{
					freeFightInfo.AddUserInfo(playerManager.m_PlayerInfo[i]);
				}
			}
		}

		for (int i = 0; i < playerManager.m_PlayerInfo.Count; ++i)
		{
			CharacterBase hero = playerManager.m_PlayerInfo[i].playerCharBase;
			if (hero != null)
			{
				hero.SetRevivalPosition(hero.m_MyObj.position);
				hero.damageCalculationData.fCURRENT_HIT_POINT = hero.damageCalculationData.fMAX_HIT_POINT;
			}
		}
	}

	/// <summary>
	/// The next floor: the local hero goes back to the stage's start point, healed.
	/// </summary>
	void PlaceHeroesAtStart()
	{
		PlayerInfo playerInfo = GetMyPlayerInfo();
		if (playerInfo == null || playerInfo.playerCharBase == null)
		{
			return;
		}
		CharacterBase hero = playerInfo.playerCharBase;
		List<HeroSpawnerData> heroSpawners = SpawnDataManager.instance.HeroSpawnerDataList;
		if (heroSpawners != null && heroSpawners.Count > 0)
		{
			hero.m_MyObj.localPosition = heroSpawners[0].m_v3Position;
			hero.m_MyObj.localEulerAngles = heroSpawners[0].m_v3EulerAngles;
		}
		hero.SetRevivalPosition(hero.m_MyObj.position);
		if (hero.m_CharState == CHAR_STATE.DEATH)
		{
			hero.SetCharRevival();
		}
		hero.damageCalculationData.fCURRENT_HIT_POINT = hero.damageCalculationData.fMAX_HIT_POINT;
		hero.m_ComboCount = 0;
		hero.SetChangeMotionState(MOTION_STATE.eMOTION_WARP_IN);
	}

	/// <summary>
	/// The summons equipped in the summon slots join the hero.
	/// </summary>
	void CreateSummons()
	{
		NpcManager npcManager = NpcManager.instance;
		for (int i = 0; i < npcManager.m_PlayerEquipSummonProp.Length; ++i)
		{
			NpcInfo.NpcProp prop = npcManager.m_PlayerEquipSummonProp[i];
			if (prop == null)
			{
				continue;
			}
			// A summon that fell on the last floor stands again here (HasSummonObject brings its object back).
			prop.Summon_Check_Die = false;
			if (HasSummonObject(prop))
			{
				continue;
			}
			NpcInfo.NpcModelList model = npcManager.GetNpcModel(prop);
			GameObject goSummon = npcManager.LoadPlayerSummonPrefabObj(model.Model_Data_route + "/" + model.Model_Prefabs_Name, prop, model, prop.Summon_nContentIndex, true, null);
			// An equipped pet (as the summon screen's equip does): its abilities count and it gains exp.
			if (!PetManager.Instance.EquipPets.ContainsKey(prop.Summon_nContentIndex))
			{
				PetManager.Instance.EquipPet(prop, goSummon.GetComponent<CharacterBase>().damageCalculationData);
			}
		}
		npcManager.SetSummonAllWork(true);
		if (m_uiIngameSummonInfo != null)
		{
			m_uiIngameSummonInfo.GameStartSummonSlot();
		}
	}

	static bool HasSummonObject(NpcInfo.NpcProp p_Prop)
	{
		List<CharacterBase> summons = NpcManager.instance.m_PlayerSummonObjs;
		for (int i = 0; i < summons.Count; ++i)
		{
			if (summons[i] != null && summons[i].m_CharAi != null && summons[i].m_CharAi.GetNpcProp() == p_Prop)
			{
				summons[i].gameObject.SetActive(true);
				NpcManager.instance.SetEquipRefresh(summons[i]);
				return true;
			}
		}
		return false;
	}

	void StartPlay()
	{
		m_eStatus = eSTATUS.ePLAY;
		LowEnergyMode.Instance.SetPossible(ELowEnergyModePossible.ENABLE);
		m_bCheckTime = true;
		m_bFinishFloor = false;
		m_WarpInFinish = true;
		m_bIngameFail = false;
		m_bRisenPopup = false;
		m_lastAtkEvent = false;

		if (m_Loading != null)
		{
			m_Loading.gameObject.SetActive(true);
			m_Loading.SetFade(UI_Loading.eSTATE.IN);
		}

		// The triggers hid the fight's screens for the stage's start scene, whose end brings them
		// back (CinemaSceneEvent); a floor that plays none starts with them at once.
		if (IsCutscenePlaying() == false)
		{
			SetActiveAllUI(true);
		}

		// Online the loading screen waits for the server's word that every player's map is loaded.
		if (m_bOffLine == false)
		{
			m_Loading = (UI_Loading)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Loading);
			NetworkManager.instance.networkSender.SendCompleteMultiLoadReq();
			return;
		}

		PlayerInfo playerInfo = GetMyPlayerInfo();
		if (playerInfo != null && playerInfo.playerCharBase != null && playerInfo.playerCharBase.m_CharAi != null)
		{
			SceneManager.eGAMEMODE eMode = SceneManager.instance.GetCurGameMode();
			bool bAuto = PlayerManager.instance.m_bAutoPlay ||
						 (PlayerManager.instance.m_bCheckAutoInMpde != null && (int)eMode < PlayerManager.instance.m_bCheckAutoInMpde.Length && PlayerManager.instance.m_bCheckAutoInMpde[(int)eMode]);
			if (bAuto)
			{
				playerInfo.playerCharBase.m_CharAi.SetAutoPlayState(AutoAI.eAutoProcessState.eReady);
			}
		}
	}

	static bool IsCutscenePlaying()
	{
		CinemaDirector.Cutscene[] cutscenes = FindObjectsOfType<CinemaDirector.Cutscene>();
		for (int i = 0; i < cutscenes.Length; ++i)
		{
			if (cutscenes[i].State == CinemaDirector.Cutscene.CutsceneState.Playing)
			{
				return true;
			}
		}
		return false;
	}

	static PlayerInfo GetMyPlayerInfo()
	{
		List<PlayerInfo> players = PlayerManager.instance.m_PlayerInfo;
		return (players != null && players.Count > 0) ? players[PlayerManager.MYPLAYER_INDEX] : null;
	}

	/// <summary>
	/// Takes the floor down: its triggers, NPCs, dropped coins, damage numbers and summons' work.
	/// The heroes stay.
	/// </summary>
	public void CleanUpFloor()
	{
		m_bNpcSpawnSeq = false;
		m_bCheckTime = false;
		m_bFinishFloor = false;
		m_lastAtkEvent = false;

		if (EventTriggerManager.instance.m_eventTriggerCheckers != null)
		{
			EventTriggerManager.instance.InvokeStop();
			EventTriggerManager.instance.CleanEventTrigger();
		}
		NpcManager.instance.SetSummonAllStop(false);
		NpcManager.instance.ClearLists();
		NpcManager.instance.DestroyDropObjects();
		DamageUIManager.instance.RemoveDamageGroupPool();

		PlayerInfo playerInfo = GetMyPlayerInfo();
		if (playerInfo != null && playerInfo.playerCharBase != null)
		{
			CharacterBase hero = playerInfo.playerCharBase;
			hero.attackTarget = null;
			if (hero.m_CharAi != null && hero.m_CharAi.GetAIController() != null)
			{
				hero.m_CharAi.GetAIController().RemoveAllAction();
			}
			if (hero.m_BuffController != null)
			{
				hero.m_BuffController.DelBuffCondition(BuffController.eBuffDeleteCondition.eSTAGEOUT);
			}
		}
	}

	/// <summary>
	/// The floor the idle tower is played at: the player's floor, kept within the floors the map
	/// table has (the last one repeats beyond it).
	/// </summary>
	public int GetModefiedCurrentFloor()
	{
		PlayerInfo playerInfo = GetMyPlayerInfo();
		int iFloor = playerInfo != null ? Mathf.Max(1, playerInfo.m_CurFloor) : 1;
		if (CDataManager.MapDataDic == null || CDataManager.MapDataDic.Count == 0)
		{
			return iFloor;
		}
		while (iFloor > 1 && CDataManager.MapDataDic.ContainsKey(FLOOR_STAGE_INDEX_BASE + iFloor) == false)
		{
			--iFloor;
		}
		return iFloor;
	}

	/// <summary>
	/// The floor was cleared (all its monsters or its boss): the player moves up a floor. The
	/// progress is saved on the server; its reply starts the fade to the next floor.
	/// </summary>
	public void NextFloor()
	{
		m_eStatus = eSTATUS.eEND;
		m_bCheckTime = false;

		PlayerInfo playerInfo = GetMyPlayerInfo();
		if (playerInfo != null)
		{
			++playerInfo.m_CurFloor;
			if (playerInfo.m_CurFloor > playerInfo.m_MaxFloor)
			{
				playerInfo.m_MaxFloor = playerInfo.m_CurFloor;
			}
		}
		m_GameSaveState = eGAME_SAVE_STATE.NEXT_FLOOR;
		SaveOnServer(playerInfo != null ? playerInfo.m_CurFloor : 0);
	}

	/// <summary>
	/// The next-floor button of the clear screen.
	/// </summary>
	public void SetNextFloor()
	{
		if (m_GameSaveState == eGAME_SAVE_STATE.NEXT_FLOOR)
		{
			return;
		}
		NextFloor();
	}

	/// <summary>
	/// Puts the player on the floor of that stage and saves it (a rebirth sends the player back).
	/// </summary>
	public void SetNextFloorInfos(int p_iStageIndex, int p_iStageSelect)
	{
		PlayerInfo playerInfo = GetMyPlayerInfo();
		if (playerInfo != null)
		{
			playerInfo.m_CurFloor = Mathf.Max(1, p_iStageIndex - FLOOR_STAGE_INDEX_BASE);
		}
		SaveOnServer(p_iStageSelect);
	}

	/// <summary>
	/// The player tries the floor again (its progress is saved first).
	/// </summary>
	public void RetryFloor()
	{
		m_GameSaveState = eGAME_SAVE_STATE.AGAIN;
		PlayerInfo playerInfo = GetMyPlayerInfo();
		SaveOnServer(playerInfo != null ? playerInfo.m_CurFloor : 0);
	}

	void SaveOnServer(int p_iStageSelect)
	{
		LocalDBManager.instance.PutCharacterData(GetMyPlayerInfo());
		LocalDBManager.instance.PutAllUserGoodsData();
		LocalDBManager.instance.SaveVersion();
		LocalDBManager.instance.SaveLocalDB();
		LocalDBManager.instance.SetSaveVersionNSendPutInCharInfo(p_iStageSelect);
	}

	/// <summary>
	/// The next stage is of another theme (another map): the battle field is loaded again.
	/// </summary>
	public void GoNextTheme()
	{
		MapData mapData = MapManager.instance.LastPlayMapData;
		m_PreThemeIdx = mapData.ThemeIndex;
		m_CurTheme = mapData.ThemeIndex;
		m_fadeOutStep = 0;
		CleanUpFloor();
		MapManager.instance.m_strSceneMapName = mapData.StageFileName;
		SpawnDataManager.instance.EventTriggerIndex = mapData.EventTriggerIndex;
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
	}

	/// <summary>
	/// While the screen fades out for the next floor (m_fadeOutStep 1), the old floor stays; once
	/// dark, the next floor is set up on the same map and the screen fades in.
	/// </summary>
	void UpdateFade()
	{
		if (m_fadeOutStep != 1)
		{
			m_fFadeTimer = 0;
			return;
		}
		m_fFadeTimer += Time.unscaledDeltaTime;
		if (m_fFadeTimer < FADE_TIME)
		{
			return;
		}
		m_fadeOutStep = 0;
		m_fFadeTimer = 0;
		CleanUpFloor();
		ResetStageRewards();
		SetUpFloor(GetCurrentMapData(), false);
	}
	#endregion

	#region NPC spawn
	/// <summary>
	/// An event trigger spawns (true) a group of the stage's NPCs.
	/// </summary>
	public void SetActiveNpcGroupSpawn(bool p_bActive, int p_iGroup)
	{
		if (p_bActive)
		{
			NpcManager.instance.SpawnGroup(p_iGroup);
			return;
		}
		NpcManager.NpcSpawnGroupInfo groupInfo;
		if (NpcManager.instance.m_NpcSpawnGroupInfos.TryGetValue(p_iGroup, out groupInfo))
		{
			for (int i = 0; i < groupInfo.m_NpcObjects.Count; ++i)
			{
				NpcManager.instance.NpcSpwanedListRemove(groupInfo.m_NpcObjects[i]);
				groupInfo.m_NpcObjects[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// A sequential spawn brings the group's NPCs in one after another.
	/// </summary>
	void UpdateSequentialSpawn()
	{
		if (m_bNpcSpawnSeq == false || Time.time - m_NpcSpnedSeqTime < NPC_SEQUENTIAL_SPAWN_TIME)
		{
			return;
		}
		m_NpcSpnedSeqTime = Time.time;
		if (NpcManager.instance.SpawnNextOfGroup(m_NpcSpawnGrpID) == false)
		{
			m_bNpcSpawnSeq = false;
		}
	}
	#endregion

	#region deaths
	/// <summary>
	/// An NPC died. Offline its drop and experience are given; the kill counts toward the floor's
	/// boss gauge.
	/// </summary>
	public void OnNpcDie(CharacterBase p_Npc)
	{
		NpcAI npcAI = p_Npc.m_CharAi as NpcAI;
		NpcInfo.NpcProp prop = npcAI != null ? npcAI.m_NpcProp : null;
		if (prop == null)
		{
			return;
		}

		PlayerInfo playerInfo = GetMyPlayerInfo();
		if (playerInfo != null && prop.Identity_Fnd != eTargetState.eFRIENDLY)
		{
			++playerInfo.m_KillMonsterCount;
			++playerInfo.m_MaxKillMonsterCount;
			// The raid's boss counts on the raid's end screen (UI_RaidEnd).
			if (prop.Npc_Class != eNPC_CLASS.eRAIDBOSS)
				MissionManager.instance.CheckMission_NpcType(prop);
		}

		if (m_bOffLine && prop.Identity_Fnd != eTargetState.eFRIENDLY)
		{
			if (prop.Drop_Id != 0 && CDataManager.m_NpcDropDataDic.ContainsKey((int)prop.Drop_Id))
			{
				InGameItemManager.instance.SetNpcDropReward(p_Npc.m_MyObj.position, prop);
			}
			uint unExp = NpcManager.instance.GetNpcExp(prop.Npc_Code);
			if (unExp > 0)
			{
				m_nCurretnGainExp += (int)unExp;
				InGameItemManager.instance.GainExp(unExp);
			}
		}

		// 보스가 죽으면 보스 사망 연출
		if (p_Npc == NpcManager.instance.NpcBoss)
		{
			EventTriggerManager.instance.BossDieSceneStart();
		}

		if (m_uiInGameInfo != null && p_Npc != NpcManager.instance.NpcBoss && prop.Npc_Type == eNPC_TYPE.eMONSTER)
		{
			m_uiInGameInfo.SetKillCount();
		}
	}

	/// <summary>
	/// A hero died. The local hero's run stops; its death motion plays first
	/// (OnPlayerDieMotionEnd). In PvP the match decides.
	/// </summary>
	public void OnPlayerDie(CharacterBase p_Player)
	{
		if (p_Player.charUniqID != PlayerManager.MYPLAYER_INDEX)
		{
			return;
		}
		m_bCheckTime = false;
		NpcManager.instance.SetSummonAllWork(false);
	}

	/// <summary>
	/// The local hero's death motion ended: offline it is offered a revive, which, declined or run
	/// out, fails the stage; online the server decides.
	/// </summary>
	public void OnPlayerDieMotionEnd(CharacterBase p_Player)
	{
		if (m_eStatus != eSTATUS.ePLAY)
		{
			return;
		}
		switch (SceneManager.instance.GetCurGameMode())
		{
			case SceneManager.eGAMEMODE.eMODE_PVP:
			case SceneManager.eGAMEMODE.eMODE_FREEFIGHT:
				return;
			case SceneManager.eGAMEMODE.eMODE_RAID:
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth);
				return;
		}
		p_Player.ShowRisenPopup();
	}

	/// <summary>
	/// The local hero is back: the fight goes on.
	/// </summary>
	public void OnPlayerRevival(CharacterBase p_Player)
	{
		m_bRisenPopup = false;
		if (m_eStatus == eSTATUS.ePLAY)
		{
			m_bCheckTime = true;
			NpcManager.instance.SetSummonAllWork(true);
		}
	}

	/// <summary>
	/// The stage is lost: everything stops, the run's record is saved on the server and the fail
	/// screen shows the time, experience and gold of the run.
	/// </summary>
	public void StageFail()
	{
		if (m_eStatus == eSTATUS.eEND && m_bIngameFail)
		{
			return;
		}
		m_eStatus = eSTATUS.eEND;
		m_bIngameFail = true;
		m_bCheckTime = false;
		m_bRisenPopup = false;

		NpcManager.instance.SetNpcActionStop();
		NpcManager.instance.SetSummonAllStop(false);
		EventTriggerManager.instance.InvokeStop();

		// 골드, 요일, 시련, 시나리오 던전은 각자의 실패로 (UI_InGamePause의 포기, 임무 실패 트리거와 같이)
		switch (SceneManager.instance.GetCurGameMode())
		{
			case SceneManager.eGAMEMODE.eGOLD_DUNGEON:
				NetworkManager.instance.networkSender.SendClearGoldDungeon(true, GoldDungeonManager.instance.nKillMonsterCount, GoldDungeonManager.instance.m_nTotalGold);
				return;
			case SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON:
				((UI_DayOfTheWeekFail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DayOfTheWeekFail)).Init((int)m_fGameDurationTime);
				return;
			case SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON:
				TrialDungeonManager.instance.ShowMissionFailResult();
				return;
			case SceneManager.eGAMEMODE.eMODE_SCENARIO:
				((UI_ScenarioFail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ScenarioFail)).Init((int)m_fGameDurationTime, m_nCurretnGainExp);
				return;
		}

		SetSimpleCharacterInfo(eGAME_SAVE_STATE.DIE);

		UI_StageFail uiStageFail = (UI_StageFail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.StageFail);
		uiStageFail.Init((int)m_fGameDurationTime, m_nTotalGainExp, (int)m_TotalGainGold);
	}

	/// <summary>
	/// Sends the player's record (level, experience, play time, kills, gold, pets) to the server;
	/// its reply continues from p_eState.
	/// </summary>
	public void SetSimpleCharacterInfo(eGAME_SAVE_STATE p_eState)
	{
		m_GameSaveState = p_eState;
		NetworkManager.instance.networkSender.SendSimpleCharacterInfoReq();
	}
	#endregion

	#region pause and time
	/// <summary>
	/// Nobody moves while the game is paused, waits for the server or is not playing yet.
	/// </summary>
	public bool DontMoveEveryOne()
	{
		return m_bPauseAll || m_bNetworkPause || m_eStatus == eSTATUS.eNONE;
	}

	/// <summary>
	/// Whether a menu may open now: only while playing, not paused, not in a boss scene or a
	/// revive offer, with the hero alive.
	/// </summary>
	public bool CanAccessState()
	{
		if (m_eStatus != eSTATUS.ePLAY || m_bPauseAll || m_bNetworkPause || m_bRisenPopup || m_bFinishFloor)
		{
			return false;
		}
		if (CinemaSceneManager.instance.m_bBossCutScenePlaying)
		{
			return false;
		}
		PlayerInfo playerInfo = GetMyPlayerInfo();
		return playerInfo == null || playerInfo.playerCharBase == null || playerInfo.playerCharBase.m_CharState != CHAR_STATE.DEATH;
	}

	/// <summary>
	/// The game waits for a server reply (true) or goes on (false).
	/// </summary>
	public void NetworkPause(bool p_bPause)
	{
		m_bNetworkPause = p_bPause;
	}

	public void PauseGame()
	{
		if (m_bPauseAll)
		{
			return;
		}
		m_bPauseAll = true;
		m_fTimeScaleBeforePause = Time.timeScale;
		Time.timeScale = 0;
	}

	public void ResumeGame()
	{
		if (m_bPauseAll == false)
		{
			return;
		}
		m_bPauseAll = false;
		Time.timeScale = m_fTimeScaleBeforePause;
	}

	/// <summary>
	/// A menu over the battle slows the game down (true) until it closes (false).
	/// </summary>
	public void SlowTimeScale(bool p_bSlow)
	{
		if (p_bSlow == m_SlowTimeScale_Flag)
		{
			return;
		}
		m_SlowTimeScale_Flag = p_bSlow;
		if (p_bSlow)
		{
			m_fTimeScaleBeforeSlow = Time.timeScale;
			Time.timeScale = SLOW_TIME_SCALE;
		}
		else
		{
			Time.timeScale = m_fTimeScaleBeforeSlow;
		}
	}

	void RestoreTimeScale()
	{
		m_bPauseAll = false;
		m_SlowTimeScale_Flag = false;
		m_lastAtkEvent = false;
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// The winning blow of a match plays slowed down for a moment.
	/// </summary>
	public void SetLastAttackEffect()
	{
		m_lastAtkEvent = true;
		Time.timeScale = LAST_ATTACK_TIME_SCALE;
		MonoBehaviour runner = MainManager.instance != null ? (MonoBehaviour)MainManager.instance : this;
		runner.StartCoroutine(EndLastAttackEffect());
	}

	IEnumerator EndLastAttackEffect()
	{
		yield return new WaitForSecondsRealtime(LAST_ATTACK_TIME);
		m_lastAtkEvent = false;
		if (m_bPauseAll == false && m_SlowTimeScale_Flag == false)
		{
			Time.timeScale = 1.0f;
		}
	}

	/// <summary>
	/// While on, the player's record is saved on the server every minute of play.
	/// </summary>
	public void SetAutoSave(bool p_bOn)
	{
		m_bAutoSave = p_bOn;
		m_fAutoSaveTimer = 0;
	}

	void UpdateAutoSave()
	{
		if (m_bAutoSave == false || m_bOffLine == false)
		{
			return;
		}
		m_fAutoSaveTimer += Time.deltaTime;
		if (m_fAutoSaveTimer >= AUTO_SAVE_TIME && m_GameSaveState == eGAME_SAVE_STATE.NONE)
		{
			m_fAutoSaveTimer = 0;
			SetSimpleCharacterInfo(eGAME_SAVE_STATE.NONE);
		}
	}

	public float GetInvenCloseDelayTime()
	{
		return INVEN_CLOSE_DELAY_TIME;
	}

	/// <summary>
	/// The coupon server closed the connection: a game paused for the coupon goes on.
	/// </summary>
	public void CouponServerDisconnect()
	{
		NetworkPause(false);
	}
	#endregion

	#region characters
	/// <summary>
	/// The character with that object id (heroes, summons, NPCs), or null.
	/// </summary>
	public CharacterBase FindCharacterBase(long p_lObjectID)
	{
		List<PlayerInfo> players = PlayerManager.instance.m_PlayerInfo;
		for (int i = 0; players != null && i < players.Count; ++i)
		{
			if (players[i].playerCharBase != null && players[i].playerCharBase.m_IngameObjectID == p_lObjectID)
			{
				return players[i].playerCharBase;
			}
		}
		List<CharacterBase> summons = NpcManager.instance.m_PlayerSummonObjs;
		for (int i = 0; i < summons.Count; ++i)
		{
			if (summons[i] != null && summons[i].m_IngameObjectID == p_lObjectID)
			{
				return summons[i];
			}
		}
		List<CharacterBase> npcs = NpcManager.instance.GetMonsterCharObjects();
		for (int i = 0; i < npcs.Count; ++i)
		{
			if (npcs[i].m_IngameObjectID == p_lObjectID)
			{
				return npcs[i];
			}
		}
		return null;
	}

	/// <summary>
	/// An item the server dropped for the player (the boss's drop is shown on the clear screen).
	/// </summary>
	public void SetDropItem(ItemData p_Item)
	{
		if (p_Item == null)
		{
			return;
		}
		NpcManager.instance.m_dropItems.Add(new DropItemInfo(p_Item, eREWARD_TYPE.ITEM));
	}

	/// <summary>
	/// The boss's entrance scene ended (or was skipped): the fight goes on.
	/// </summary>
	public void SetEndSceneEvent()
	{
		if (EventTriggerManager.instance.Cutscene_Boss != null && EventTriggerManager.instance.EndScenEventTrigger != null)
		{
			EventTriggerManager.instance.BossSceneEndEvent(BOSS_SCENE_END_EVENT);
		}
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.SkipCinema);
		SetActiveAllUI(true);
	}

	/// <summary>
	/// A new character is played: the tower starts over from its theme.
	/// </summary>
	public void SetCharacterChangeDatas()
	{
		CleanUpFloor();
		m_PreThemeIdx = 0;
		m_CurTheme = 0;
		m_bRebirthStart = false;
		m_GameSaveState = eGAME_SAVE_STATE.NONE;
		ResetStageRewards();
	}

	/// <summary>
	/// Everything of the battle field is forgotten (logging in again).
	/// </summary>
	public void InitInGameDatas()
	{
		CleanUpFloor();
		m_eStatus = eSTATUS.eNONE;
		m_GameSaveState = eGAME_SAVE_STATE.NONE;
		m_ePvpStatus = ePVP_STATUS.NORMAL;
		m_bHostPlay = false;
		m_bIngameFail = false;
		m_bAutoNextFloor = false;
		m_bRisenPopup = false;
		m_bRibirthPopup = false;
		m_bNetworkPause = false;
		m_fadeOutStep = 0;
		m_PreThemeIdx = 0;
		m_CurGroupRankers.Clear();
		m_GroupRankers.Clear();
		ResetStageRewards();
		RestoreTimeScale();
	}

	/// <summary>
	/// The result of the tutorial's start question: play the tutorial (true) or skip it all.
	/// </summary>
	public void TutorialSkip(bool p_bPlayTutorial)
	{
		m_TutoialStart_Popup = false;
		if (p_bPlayTutorial == false)
		{
			TutorialManager.instance.SetAllTutoialComplete();
		}
		ResumeGame();
	}
	#endregion

	#region rebirth
	/// <summary>
	/// What a rebirth now gives: the gold of every floor climbed this life, a rebirth stone per
	/// floor above the rebirth floor, and the current floor's potion.
	/// </summary>
	public void SetRebirthRewardTotalGold()
	{
		PlayerInfo playerInfo = GetMyPlayerInfo();
		m_RebirthGoldRewardInifo = 0;
		m_RebirthCoinReward = 0;
		m_RebirthPotionReward.Clear();
		if (playerInfo == null)
		{
			return;
		}

		for (int iFloor = 1; iFloor <= playerInfo.m_CurFloor; ++iFloor)
		{
			MapData mapData = MapManager.instance.GetMapDataByStageIndex(FLOOR_STAGE_INDEX_BASE + iFloor);
			if (mapData != null)
			{
				m_RebirthGoldRewardInifo += mapData.RewardGold;
			}
		}
		m_RebirthCoinReward = Mathf.Max(0, playerInfo.m_CurFloor - (int)playerInfo.m_lRebirthFloor);

		MapData curMap = MapManager.instance.GetMapDataByStageIndex(FLOOR_STAGE_INDEX_BASE + playerInfo.m_CurFloor);
		if (curMap != null && curMap.RewardPotion_code != 0 && curMap.RewardPotion_count > 0)
		{
			m_RebirthPotionReward.Add(curMap.RewardPotion_code, PlayerManager.instance.GetPotionData(curMap.RewardPotion_code, curMap.RewardPotion_count));
		}
	}

	/// <summary>
	/// The player is reborn: the server gives the reward (its reply holds the new gold total, so the
	/// record with the gold picked up goes first) and the floor to start again from.
	/// </summary>
	public void SetRebirth()
	{
		m_bRibirthPopup = false;
		m_bRebirthStart = true;
		SetSimpleCharacterInfo(eGAME_SAVE_STATE.NONE);
		NetworkManager.instance.networkSender.SendRebirthReward();
	}
	#endregion

	#region PvP
	public ePVP_STATUS GetPvpStatus()
	{
		return m_ePvpStatus;
	}

	public void SetPvpStatus(ePVP_STATUS p_eStatus)
	{
		m_ePvpStatus = p_eStatus;
	}

	/// <summary>
	/// The PvP countdown ended: both heroes fight on their own.
	/// </summary>
	public void SetPvpMode()
	{
		m_eStatus = eSTATUS.ePLAY;
		m_bFinishFloor = false;
		m_bCheckTime = true;
		SetPvpStatus(ePVP_STATUS.BATTLEPLAY);
		PlayerManager.instance.SetPvpPlayersAI();
	}

	/// <summary>
	/// The other players' equipment is put on their heroes.
	/// </summary>
	public void LoadAllOtherPlayerItems()
	{
		List<PlayerInfo> players = PlayerManager.instance.m_PlayerInfo;
		for (int i = 1; players != null && i < players.Count; ++i)
		{
			PlayerInfo playerInfo = players[i];
			if (playerInfo.playerObj == null || playerInfo.curEquipItems == null || playerInfo.curEquipItems.m_dicItems == null)
			{
				continue;
			}
			foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> pair in playerInfo.curEquipItems.m_dicItems)
			{
				if (pair.Value != null)
				{
					CharacterFactory.EquipParts(playerInfo, playerInfo.playerObj, pair.Value, pair.Key, SceneManager.eMAP_CREATE_TYPE.IN_GAME);
				}
			}
		}
	}
	#endregion
}
