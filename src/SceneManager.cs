using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Loads one scene UI at a time, keeps a back stack of earlier states, and owns the named UI
/// panels.
/// </summary>
public class SceneManager : ObteVex.BaseManager
{
	//////////////////////////////////
	// 씬 상태
	public enum eSCENE_STATE
	{
		WAIT,

		LOGO,
		Title,                        //타이틀
		Patch,                        //Patch
		NickName,
		MainLobby,                    //메인씬

		Lobby,                        //로비
		ChapterSelect,                //챕터 선택
		StageSelect,
		SelectReward,                //보상 선택
		ShowReward,                    //보상 보여주기
		Smithy,                        //대장간
		CharacterLobby,              //캐릭터 로비
		CreateCharacter,            //캐릭터 생성
		Jewely,                        //보주
		JewelyUse,                  //보주 사용
		StageNewLobby,
		Village,
		SoulStoneManagement,        //영혼석 관리
		QuestBook,
		PvpManagement,              //대결 관리
		WorldMap,                    //마을에서의 세계맵
		BattleLobby,
		FreeFightManagement,        //자유전투관리
		RaidLobby,                  //레이드 로비
		Inventory,					//인벤토리
		BlacksmithShop,				// 대장간
		DayOfTheWeekDungeon,		// 금, 토, 일요일 던전
		GoldDungeonLobby,           // 골드던전 대기실
		TrialTowerLobby,            // 시련의 탑 대기실
		Scenario,					// 스토리 모드
		ChangeCharacter,			// 캐릭터 변경
		Friend,						// 친구
        Mission,                    // 미션
        Shop,                       // 상점
        MyLobby,                    // 나의방
		Blank,						// 빈 씬
		AttendNew,
		PopupRaidDungeonInfo,

		MAX,
	}
	
	//////////////////////////////////
	// UI 종류
	public enum eCOMPONENT
	{
		TopInfo,						// UI_TopInfo
		StagePopup,					//스테이지 정보
		DPad,
		InGameButtons,
		InGameMenu,
		InGameCharacterInfo,
		InGameSummonInfo,
		InGamePause,                // 인게임 정지
		InGameLevelUpItems,         // 인게임 레벨업 아이템
		InGameInfo,
		InGameTopInfo,
		Loading,                            // 로딩
		BattleEnd,                      // 전투 종료
		Combo,                          // 인게임 콤보
		LookForwardArea,                // 인게임 UI 가이드
		DeleteCharacterPopup,       // 캐릭터 삭제
		BackButton,                     // 뒤로가기 버튼
		GetSkillPopup,              // 레벨업 스킬 뽑기
		DecompositionResult,        // 분해 결과창
		PromotionResult,            // 승급 결과창
		WorkmanshipLayer,           // 세공하면 나오는 레이어
		Fade,                       // 페이드 인/아웃
		JewelyUseResult_Success,    // 보주 성공
		JewelyUseResult_Fail,       // 보주 실패
		CompositionLayer,           // 조합
		GetDropItem,                // 아이템 획득 팝업
		BossHP,                     // 보스 체력바
		Boss,                       // 보스 캐릭터 상세정보
		RaidEnd,					// 전투 종료(RAID)
		Indicator,					// 인디케이터(RAID)
		Version,					// 버전(RAID)
		CameraGaugeControl,			// 카메라 제어(인게임)
		InGamePvPCharacterInfo,		// 인게임 PvP 캐릭터 정보
		PvpLobby,					// 대결 로비
		PvpHighRankers,				// 대결 순위
		PvpEnd,						// 대결 종료
		PvpReadyCountDown,			// 대결 준비 카운트 다운
		SetServer,					// 서버 설정

		CameraViewChange,				// 카메라 시점 변경+
		Quest,								// 퀘스트 창	+
		InGameFreeFightInfo,			// 난전 인게임 정보
		FreeFightEnd,					// 난전 종료
		GoldDungeonWave,				// 골드 던전 wave 변화 팝업+
		GoldDungeonWaveClear,			// 골드 던전 wave 클리어 팝업+
		GoldDungeonResult,				// 골드 던전 결과창
		RevivalPopup,					// 부활 팝업
		JewelPopup,              // 보주 주사위 팝업+
		VillageCharacterListPopup,      // 캐릭터 리스트 팝업+
		StageLobbyLeftInfoPopup_new,	// 스테이지 설명 (신규)
		Toughen,						// Toughen 대장간
		Decomposition,				// 분해 대장간

		VillagePCInfoPopup,				// 마을 장비 착용 PC 정보

		EquipJewelPopup,			// 장착하지 않은 보주 주사위 팝업
		ProductionItemPopup,			// 제작 아이템 세공 팝업
		ToughenResultPopup,			// 단련 결과 팝업
		AdvanceResultPopup,			// 승급 결과 팝업
		PopupRaidRebirth,
		TempHP,
		NpcTestTool,
        ItemProduction,

		Toughen_RightPopup,       // 단련하기 버튼 클릭 시 우측 아이템 정보창
		Decomposition_RightPopup,   // 분해하기 버튼 클릭 시 우측 아이템 정보창
		Inventory_Compare,          // 장착템 클릭 시 좌측 정보창(내 캐릭터 장비 비교창)
		GameStart,
		NChapter_1,					// 1챕 튜토리얼
		NChapter_2,					// 2챕 일반
		NChapter_3,					// 3챕 일반
		NChapter_4,					// 4챕 일반
		NChapter_5,					// 5챕 일반
		DayOftheWeekDungeonReentry,	// 요일 던전 재입장
		ToughenJewel,               // 단련(보주)
		Composition,                // 조합(보주)
		ToughenJewel_RightPopup,    // 단련하기(보주) 버튼 클릭 시 우측 보주 정보창
		ComposeJewel_RightPopup,    // 조합하기(보주)  버튼 클릭 시 우측 보주 정보창
		ComposeJewelResultPopup,    // 조합 결과창(보주) 
		TransparencyBlock,		   // 버튼 클릭 방지 레이어
		StageClear,				// 일반 던전 클리어 창
		StageFail,				// 일반 던전 실패 창
		MyCharacterInfo,		//내 캐릭터 정보 
		FriendCharacterInfo,    // 받은 친구의 캐릭터 정보 
		GoldDungeonNoAdmission,	// 골드 던전 '아직 입장할 수 없습니다' 팝업
		DayOfTheWeekFail,		// 요일 던전 실패
		DayOftheWeekClear,		// 요일 던전 성공
		Text,					// 컷씬에서 쓰는 대사 창
		Talk,					// 컷씬에서 쓰는 대사창 + 스크립트 각색
		ScenarioClear,			// 시나리오 던전 클리어 창
		TrialDungeonClear,		// 시련의 탑 클리어 창
		TrialDungeonFail,		// 시련의 탑 실패 창
		MultiPlayUserInfo,		// 난전/시련의 탑 유저 정보 창
		Timer,					// 타이머 창
		Item_CenterPopup,		// 중앙 아이템 정보창
		Jewel_CenterPopup,      // 중앙 보주 정보창
		ScenarioFail,			// 시나리오 도전 실패 창
		ScenarioReward,			// 시나리오 보상 창
		Friend_Kakao,			// 카카오 보호친구 설정 창
		Chat,					// 채팅창
		Chat_Option,			// 채팅창 옵션
		Chat_User,				// 채팅창 유저 팝업창
		MissionReward,			// 미션 보상창
		SkipCinema,             // 컷씬 스킵 창
		RaidInvite,				// RaidInvite
		InGameScenario,			// 주사위 스토리 컷씬
		StageMission,			//스테이지 미션
		ItemPopup,				// 내 아이템 팝업
		ItemPopup_Friend,		// 친구 아이템 팝업
		InventoryItems,			//인벤토리 아이템들
		NewItemPopup,			// new 아이템 팝업
		Attend,					// 출석
		Warning,				// waring 팝업
		Skill_Equip,			// 스킬 장비 수정창
		Option,					// 옵션
		BuySkillPoint,			// 스킬 포인트 구매
		FriendInfo,				//내가보는 친구정보
        DailyStreakRewardInfo,  // 출석 보상 설명
        WeeklyRewardInfo,       // 주간 보상 설명
		Inventory,	// 인벤토리
		Skill,		//스킬
		Rebirth,	//리본스
		PvpLoading,	//pvp로딩
		InGameFloor, //인게임 층
		SimulResult,   //시뮬레이션 결과창
		RisenPopup,	//부활 몇 번 남았는지 표시하는 Popup
		Mail,  // 메일 보관함
		Summon,	//소환
		SummonInfo,  //주사위 정보
		SummonBooks,  //소환기 책
		Menu,	//메뉴
		MyCharacterItemInfo,	//나 캐릭터 아이템 정보
		CharacterSelect,		//캐릭터 선택
		Ranking,          //랭킹
		RankingRewardInfo,
		Mission,	// 미션
		Achievement,	// 업적
		Shop, // 상점
		ShopItemPopup, // 상점 아이템 팝업
        GPGSButton, // 구글 플레이 버튼
        FreeGiftButton, //무료 보상 버튼
		FreeGiftPopup, //무료 보상 팝업
		PotionButtons, //물약획득버튼
		GoldShopButton, //골드획득버튼
		CoinShopButton, //재화획득버튼
		GoldShopPopup, //골드상점 팝업
        Coupon, // 쿠폰 사용하기
        PurchasePopup, //구매하기팝업
		FreePotionPopup, //무료충전 팝업
        GotoMarket,
		ReceiveMail,

		Tutorial_1Floor,
        Notice,            //공지창
		MAX
	}
	
	public enum eMAP_CREATE_TYPE : byte
	{
		UI,
		VILLAGE,
		IN_GAME,
		LOBBY,
	}

    /// <summary>
    /// Values are set explicitly, so existing numbers must not be reordered.
    /// </summary>
    public enum eGAMEMODE : byte
    {
        eMODE_NONE = 0,
        eMODE_CHAPTER = 1,
        eMODE_RAID = 2,
        eMODE_PVP = 3,
        eMODE_FREEFIGHT = 4,
        eGOLD_DUNGEON = 5,
        eMODE_DAY_OF_THE_WEEK_DUNGEON = 6,
		eNPC_TEST_TOOL = 7,
		eMODE_SCENARIO = 8,
		eMODE_TRIAL_DUNGEON = 9,
        eMODE_MAX = 10,
    };
	
	// 실제 씬들을 쌓아 둔다.
	Stack< eSCENE_STATE > m_sScene = new Stack< eSCENE_STATE >();
	/// <summary>
	/// Holds at most one live panel per kind; SetUIComponent replaces any existing one.
	/// </summary>
	Dictionary< eCOMPONENT, BaseUIComponent > m_diComponent = new Dictionary< eCOMPONENT, BaseUIComponent >();
	
	eGAMEMODE				m_GameMode;
	eGAMEMODE				m_SelectedGameMode;
	eMAP_CREATE_TYPE		m_MapCreateType;
	eSCENE_STATE			m_eCurState;
	public bool				m_bShowAttendance;

    BaseScene               m_curScene;

	
	public static SceneManager instance
	{
		get
		{
			if( m_Instance == null )
			{
				// The singleton is a scene object only once MainManager exists. Initialize runs
				// once on first access in either case.
				if( MainManager.instance != null )
				{
                    m_Instance = CreateManager(typeof(SceneManager).Name).AddComponent<SceneManager>();
				}
				else
				{
					m_Instance = new SceneManager();
				}
				m_Instance.Initialize();
			}
			
			return m_Instance;
		}
	}
	static SceneManager m_Instance = null;
	
	
	
	public override void Initialize()
	{
		m_eCurState = eSCENE_STATE.WAIT;
	}
	
	public override void Process()
	{

	}

    /////////////////////
    public BaseScene GetCurrentScene()
    {
        return m_curScene;
    }
    /// <summary>
    /// Moving to Lobby empties the back stack, so Lobby is a root. Choosing the current state again
    /// pushes nothing but still rebuilds the scene.
    /// </summary>
    public BaseScene SetSceneState( eSCENE_STATE eState )
    {
        eSCENE_STATE prevState = m_eCurState;
        m_eCurState = eState;

        if ( eState == eSCENE_STATE.Lobby)
        {
            m_sScene.Clear ();
        }
        else if( prevState != m_eCurState)
        {
            // The state being left is pushed so GoPrevScene can return to it.
            m_sScene.Push(prevState);
        }

		if( m_curScene != null )
        {
			DestroyScene( m_curScene.gameObject );
        }

        // All panels are dropped on a scene change, so a scene must add its panels again in Init.
        DeleteAllUIComponent();

        m_curScene = LoadSceneUI(m_eCurState);

        return m_curScene;
    }

    public void GoPrevScene()
    {
        // Pop throws on an empty stack, for example straight after entering Lobby.
        m_eCurState = m_sScene.Pop();

		if( m_curScene != null )
        {
			DestroyScene( m_curScene.gameObject );
        }
        
        DeleteAllUIComponent();
     
        m_curScene = LoadSceneUI(m_eCurState);
    }

    //---------

    public eSCENE_STATE GetPrevScene()
    {
        // ToArray on a Stack lists the newest item first, so this is the state most recently
        // pushed, not the oldest. It throws when the stack is empty.
        return m_sScene.ToArray()[0];
    }

	#region Set UI Component

	public void DeleteUIComponent(SceneManager.eCOMPONENT eUIComponent)
	{
		BaseUIComponent component = null;

		if (IsExistComponent(eUIComponent) == true)
		{
			m_diComponent.TryGetValue(eUIComponent, out component);
			m_diComponent.Remove(eUIComponent);

			if (component != null)
			{
				if (component.gameObject != null)
					GameObject.Destroy(component.gameObject);
			}
		}
	}

	private void DeleteAllUIComponent()
	{
		// Entries whose Unity object was destroyed elsewhere compare equal to null and are removed
		// first.
		ClearComponentDictionary();

		// Walks every enum value up to MAX, so every kind is checked without copying the key
		// collection.
		for (int i = 0; (int)eCOMPONENT.MAX > i; i++)
		{
			if (IsExistComponent((eCOMPONENT)i) == true)
			{
				DeleteUIComponent((eCOMPONENT)i);
			}
			
		}
	}


	public BaseUIComponent SetUIComponent(eCOMPONENT eUIComponent)
	{
		// Stale entries are cleared first so a destroyed panel does not stop a new one from being
		// created.
		ClearComponentDictionary();

		if (IsExistComponent(eUIComponent) == true)
		{
			DeleteUIComponent(eUIComponent);
		}

		BaseUIComponent component = CreateUIComponent(eUIComponent);

		m_diComponent.Add(eUIComponent, component);
		
		return component;
	}
	
	public BaseUIComponent GetUIComponent(eCOMPONENT eUIComponent)
	{
		BaseUIComponent pair = null;
		m_diComponent.TryGetValue(eUIComponent, out pair );
		return pair;
	}
	#endregion

	#region Getter
	public eMAP_CREATE_TYPE GetCurMapCreateType() { return m_MapCreateType; }
	public void SetCurMapCreateType(eMAP_CREATE_TYPE type) { m_MapCreateType = type; }

	public eSCENE_STATE GetCurSceneState() { return m_eCurState; }

	public eGAMEMODE GetCurGameMode() { return m_GameMode; }
	public void SetCurGameMode(eGAMEMODE mode) { m_GameMode = mode; }

	public eGAMEMODE GetSelectedGameMode() { return m_SelectedGameMode; }
	public void SetSelectedGameMode(eGAMEMODE mode) { m_SelectedGameMode = mode; }
	#endregion
	
	#region Clear
	/// <summary>
	/// Replaces the back stack wholesale. The pushed order gives pop order, so the last state
	/// pushed is the first one returned.
	/// </summary>
	public void ResetSceneStack(Stack<eSCENE_STATE> sceneStateStack)
	{
		m_sScene.Clear();
		m_sScene = sceneStateStack;
	}
	/// <summary>
	/// After this, going back returns StageNewLobby, then StageSelect, then MyLobby.
	/// </summary>
	public void GoDirectToStageLobby()
	{
		Stack<eSCENE_STATE> sceneStateStack = new Stack<eSCENE_STATE>();
		sceneStateStack.Push(eSCENE_STATE.MyLobby);
		sceneStateStack.Push(eSCENE_STATE.StageSelect);
		sceneStateStack.Push(eSCENE_STATE.StageNewLobby);

		ResetSceneStack(sceneStateStack);
	}

	public void GoDirectToMyLobby()
	{
		Stack<eSCENE_STATE> sceneStateStack = new Stack<eSCENE_STATE>();
		sceneStateStack.Push(eSCENE_STATE.MyLobby);

		ResetSceneStack(sceneStateStack);
	}
	
	#endregion 
	//-------------------
	// 컴포넌트들이 DestroyScene 으로 제거 안되는 문제 
	void ClearComponentDictionary()
	{
		for (int i = 0; (int)eCOMPONENT.MAX > i; i++)
		{
			eCOMPONENT eSquance = (eCOMPONENT)i;

			if (IsExistComponent((eCOMPONENT)i) == true)
			{
				BaseUIComponent pair = null;
				m_diComponent.TryGetValue(eSquance, out pair);
				if (pair == null)
				{
					m_diComponent.Remove(eSquance);
				}
			}
		}

	}
	private bool IsExistComponent(eCOMPONENT eComponent)
	{
		bool isExist = m_diComponent.ContainsKey(eComponent);

		return isExist;
	}
	
	//---------------------
	// UI 패키지 이름과 클래스 이름은 같아야 한다.
	// 저장되는 UI 순서대로 unity 안의 UI Root 를 구성하여야한다.
	// UI 로딩용 이미지는 UI Root 위에 배치하여 로딩이미지 용으로 사용한다.
	BaseScene LoadSceneUI(eSCENE_STATE	eState)
	{
		// 3. Get Packag GameObject
        string UIPrefabsName = "UI_" + eState.ToString();
        string UIPackageName = "UI_" + eState.ToString();

		// The fade-in panel is created before the scene root and is removed on the next scene
		// change.
		UI_Fade component = (UI_Fade)SetUIComponent(SceneManager.eCOMPONENT.Fade);
		component.Init(UI_Fade.eSTATE.IN, null);

		//---------New UI --------
		GameObject UIRoot = ObteVex.KSUIManager.CreateUI( "UI/Prefabs/" +  UIPrefabsName);

		// 4. Add Package
        BaseScene scene = UIRoot.AddComponent(Type.GetType(UIPackageName)).GetComponent<BaseScene>();

		return scene;
	}
	
	BaseUIComponent CreateUIComponent(SceneManager.eCOMPONENT eComponent)
	{
        string strUIPrefabsName = "UI_" + eComponent.ToString();
        string strUIPackageName = "UI_" + eComponent.ToString();

        GameObject UIRoot = ObteVex.KSUIManager.CreateUI( "UI/Prefabs/" +  strUIPrefabsName);

        BaseUIComponent component = UIRoot.AddComponent(Type.GetType(strUIPackageName)).GetComponent<BaseUIComponent>();

		return component;
	}
	
	void DestroyScene(GameObject goScene )
	{
		GameObject.Destroy( goScene.gameObject );
	}

	
	
}
