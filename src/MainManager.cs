/*
 * Acts as the persistent root controller of the game. At startup it initializes SDK singletons,
 * picks a flow manager from the serialized current flow, registers the system managers in a fixed
 * order and restores user options from PlayerPrefs. Each frame, Update drives the flow manager and
 * then every system manager, and sends the Escape key through a priority chain of open popups and
 * panels that ends in an exit confirmation. Options are written through SaveOptionData and read
 * through LoadOptionData, which share the PlayerPrefs key-name fields. When the app is paused
 * in-game a timestamp is saved per job type; on resume, or when m_bCheckSimul is set, the elapsed
 * time is turned into simulated kills, gold and floors climbed.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObteVex;
using SOLVITIX;

/// <summary>
/// Expected to exist once in the scene; Awake keeps its GameObject alive across scene loads, and
/// other code reaches it through instance.
/// </summary>
public sealed class MainManager : KSMono
{
	/// <summary>
	/// Minimum minutes that must pass between the saved background timestamp and now before an
	/// offline simulation runs; CheckConditionForSumulate and CheckDoingSimulation both compare
	/// TotalMinutes against it.
	/// </summary>
	private const int SIMULATION_START_MIN = 5;
	/// <summary>
	/// Cached by the instance getter and cleared in Destroy, so a later getter call searches the
	/// scene again.
	/// </summary>
	private static MainManager m_Instance;

	[SerializeField] private eMAIN_FLOW m_ePrevFlow;			// 이전 flow 상태
	[SerializeField] private eMAIN_FLOW m_eCurrentFlow;			// 현재 flow 상태
	private BaseManager m_FlowManager;							// flow 매니저
	/// <summary>
	/// Processed every frame in list order after the flow manager, and destroyed in list order by
	/// OnDisable; Awake adds four entries before InitManagers appends the rest, so their order is
	/// fixed by those two places.
	/// </summary>
	private List<BaseManager> m_SystemManagers;					// system 매니져들.

	/// <summary>
	/// Option values mirrored from PlayerPrefs; SaveOptionData keeps each field and its stored key
	/// in step, and LoadOption fills them at startup.
	/// </summary>
	public float m_FxVolume;
	public eTOGGLESTATE m_FxMuteState;

	public float m_MusicVolume;
	public eTOGGLESTATE m_MusicMuteState;

	public eTOGGLESTATE m_ScreenSleepState;

	public eTOGGLESTATE m_VibratioinState;
	public eTOGGLESTATE m_NoticeState;

	public eTOGGLESTATE m_NightTimeState;
	public eTOGGLESTATE m_InviteRaidState;
	public eTOGGLESTATE m_NotiTicketState;
	public eTOGGLESTATE m_CameraShakingState;
	public eTOGGLESTATE m_eLowEnergyMode;

	/// <summary>
	/// PlayerPrefs key names shared by the HasKey checks in LoadOption, by SaveOptionData and by
	/// LoadOptionData; renaming one makes previously stored values unreachable and brings back the
	/// first-run default.
	/// </summary>
	private string m_MusicVolDataName = "MusicVolume";
	private string m_MusicMuteDataName = "MusicMute";
	private string m_FxVolDataName = "FxVolume";
	private string m_FxMuteDataName = "FxMute";
	
	private string m_ScreenSleepDataName = "ScreenSleep";
	private string m_VibrationDataName = "Vibration";
	private string m_NoticeDataName = "Notice";

	private string m_NotiNightTimeDataName = "NotiNightTime";
	private string m_InviteRaidDataName = "InviteRaid";
	private string m_NotiTicketDataName = "NotiTicket";
	public string m_CameraShakingDataName = "CameraShaking";
	private string m_strLowEnergyMode = "LowEnergyMode";

	// 마지막 게임이 끝난 시간을 저장( offline 보상에 사용 )
	public string m_BgTimeKey = "BgTime_";
	
	/// <summary>
	/// When true, CheckAskedSimulation runs the offline simulation once and then clears it; Awake
	/// starts it false.
	/// </summary>
	public bool m_bCheckSimul;
	/// <summary>
	/// Set true once CheckDoingSimulation has finished a simulation; InitSimulationInfo resets it
	/// together with the totals below.
	/// </summary>
	public bool m_bSimReward;
	/// <summary>
	/// Accumulated simulated gold and kills; CheckDoingSimulation only adds to them, and only
	/// InitSimulationInfo sets them back to zero.
	/// </summary>
	public int m_SimReward;
	public int m_SimKillCount;

	public eLOGIN_TYPE m_LastLogInType;
	/// <summary>
	/// Set when Home or Menu is pressed and cleared when the application resumes from pause.
	/// </summary>
	private bool IsKeyPause = false;

	/// <summary>
	/// Time elapsed since the saved background timestamp, recorded by CheckDoingSimulation even
	/// when it is below the simulation threshold.
	/// </summary>
	public TimeSpan m_SimulTime;
	public bool m_bGotoTitle = false;

	// Singleton instance
	public static MainManager instance
	{
		get
		{
			// Lazy lookup: the first access scans the loaded objects and returns null if no
			// MainManager exists yet.
			if ( m_Instance == null )
			{
				m_Instance = FindObjectOfType( typeof( MainManager ) ) as MainManager;
			}

			return m_Instance;
		}
	}

	// 이전 flow
	public eMAIN_FLOW prevFlow
	{
		get { return m_ePrevFlow; }
		set { m_ePrevFlow = value; }
	}

	// 현재 flow
	public eMAIN_FLOW currentFlow
	{
		get { return m_eCurrentFlow; }
		set { m_eCurrentFlow = value; }
	}

	// flow manager
	public BaseManager flowManager
	{
		get { return m_FlowManager; }
		set { m_FlowManager = value; }
	}

	#region Unity Messages
	/// <summary>
	/// Startup order matters here. The flow manager is chosen before any manager is registered, and
	/// the system managers are initialized before the flow manager's Initialize runs. Options are
	/// loaded last, so their side effects (screen sleep, audio categories, push and low energy
	/// mode) reach services that are already initialized.
	/// </summary>
	public void Awake()
	{
		SOLVITIX.AdsMgr.Instance.Init();
		Application.targetFrameRate = 30;
		FacebookMgr.Instance.Init(null);

		IAPMgr.Instance.Init();
		TapjoyMgr.Instance.Init();

        SelreTix.NBGSNativeUtil.Instance.SetHideSystemUI( true );

        // 씬 전환 시에도 계속 유지되게 설정하는 옵션
		DontDestroyOnLoad( gameObject );

		// flow 초기화
		InitFlow();

		// 시스템 매니저 초기화
		m_SystemManagers = new List<BaseManager>();

		m_SystemManagers.Add(NetworkManager.instance);
		m_SystemManagers.Add(LoadingManager.instance);

		m_SystemManagers.Add(AssetBundleManager.instance);
		// The asset bundle manager is initialized before its lookup method is installed as the
		// external resource loader, so requests routed through KSResource find it ready.
		AssetBundleManager.instance.Initialize();
		KSResource.g_ExternResourceLoader = new KSResource.ExternResourceLoader(AssetBundleManager.instance.Tmp_GetObjectInAssetbundle);

		m_SystemManagers.Add(CinemaSceneManager.instance);
		// Must run after the first four managers are added, because InitManagers keeps the entries
		// before VersionManager and appends its own after them.
		InitManagers();

		// 4. flow manager init
		m_FlowManager.Initialize();

		Shader.SetGlobalVector("_SpotRadPowDelta", new Vector4(7.6f, 0.31f, 4.0f, 1.0f));
		Shader.SetGlobalVector("_SpotPosition", new Vector4(512.0f, 512.0f, 512.0f, 0.0f));
		LoadOption();

		// The simulation flags start cleared; a simulation is only set up later by a resume from
		// pause or an explicit request.
		m_bCheckSimul = false;
		m_bSimReward = false;

		m_LastLogInType = eLOGIN_TYPE.NONE;
	}

	/// <summary>
	/// Runs the flow manager first, then each system manager, and then handles the hardware keys;
	/// the Escape chain handles at most one thing per press, because it returns after each handled
	/// case.
	/// </summary>
	private void Update()
	{
		if ( m_FlowManager != null )
		{
			m_FlowManager.Process();
		}

		if ( m_SystemManagers != null )
		{
            for (int i = 0; i < m_SystemManagers.Count; ++i)
            {
                m_SystemManagers[i].Process();
            }
		}


        // Escape is ignored during the logo flow. Otherwise popups are checked first (one-button,
        // two-button, then the secondary two-button). In the title flow the exit confirmation is
        // shown next, and in other flows open in-game panels are closed in a fixed priority before
        // falling back to the exit confirmation.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (currentFlow != eMAIN_FLOW.eLOGO)
            {
                // A visible one-button popup is closed first, and handling stops there.
                if (PopupManager.instance.m_PopupOneButton != null &&
                    PopupManager.instance.m_PopupOneButton.gameObject.activeSelf)
                {
                    PopupManager.instance.PopupOneButtonClose();
                    return;
                }

                if (PopupManager.instance.m_PopupTwoButton != null &&
                    PopupManager.instance.m_PopupTwoButton.gameObject.activeSelf)
                {
                    // When InGameManager flags the risen popup, Escape acts like pressing the left
                    // button instead of only closing the popup.
                    if (InGameManager.instance.m_bRisenPopup)
                        PopupManager.instance.m_PopupTwoButton.ClickLeft();
                    else
                        PopupManager.instance.PopupTwoButtonClose();
                    return;
                }

                if (PopupManager.instance.m_PopupTwoButton_Sec != null &&
                    PopupManager.instance.m_PopupTwoButton_Sec.gameObject.activeSelf)
                {
                    PopupManager.instance.PopupTwoButtonClose();
                    return;
                }

                // The title screen has no panels to unwind, so Escape goes straight to the exit
                // confirmation; OK calls ApplicationExit and cancel does nothing.
                if (currentFlow == eMAIN_FLOW.eTITLE)
                {
                    UI_Menu.ShowPopupTwoButton(string.Empty, CDataManager.m_LocalText["exit_confirm"],
                        CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
                        null, () => { ApplicationExit(); });
                }
                else
                {
                    // In-game panels are checked in this order and the first visible one is
                    // closed; on some panels a tutorial guard shows the exit confirmation instead.
                    if (InGameManager.instance.m_uiGoldShopPopup != null &&
                        InGameManager.instance.m_uiGoldShopPopup.gameObject.activeSelf)
                    {
                        InGameManager.instance.m_uiGoldShopPopup.Hide();
                        return;
                    }
                    else if (InGameManager.instance.m_uiShop != null &&
                           InGameManager.instance.m_uiShop.gameObject.activeSelf)
                    {
                        //상점
                        if (!TutorialManager.instance.m_CompleteTutoria &&
                            TutorialManager.instance.m_TutoriaStart && TutorialManager.instance.m_tutorial_1 != null)
                        {
                            // While the tutorial is running, Escape on the shop at these rebirth,
                            // floor and step values shows the exit confirmation instead of closing
                            // the shop. For example, rebirth count 0, floor 10 and step 3 match,
                            // but step 5 does not; with rebirth count 1 the floor must be 1 and
                            // the step 2 to 4.
                            if ((PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 &&
                                 (
                                     PlayerManager.instance.playerInfoList[0].m_CurFloor == 10
                                     &&
                                     TutorialManager.instance.m_FoorStepInStep >= 2 &&
                                     TutorialManager.instance.m_FoorStepInStep < 5))
                                ||
                                (PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 1 &&
                                 (PlayerManager.instance.playerInfoList[0].m_CurFloor == 1 &&
                                  TutorialManager.instance.m_FoorStepInStep >= 2 &&
                                  TutorialManager.instance.m_FoorStepInStep <= 4)))
                            {
                                UI_Menu.ShowPopupTwoButton(string.Empty, CDataManager.m_LocalText["exit_confirm"],
                                    CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
                                    null, () => { ApplicationExit(); });
                                return;
                            }
                        }

                        // Outside those tutorial states, Escape hides the shop.
                        InGameManager.instance.m_uiShop.Hide();
                        return;
                    }
                    else if (InGameManager.instance.m_uiRebirth != null &&
                           InGameManager.instance.m_uiRebirth.gameObject.activeSelf)
                    {
                        //전직
                        if (!TutorialManager.instance.m_CompleteTutoria &&
                            TutorialManager.instance.m_TutoriaStart && TutorialManager.instance.m_tutorial_1 != null)
                        {
                            // Same tutorial guard for the rebirth panel, matching only rebirth
                            // count 0, floor 31 and a step of exactly 2.
                            if ((PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 &&
                                 (
                                     PlayerManager.instance.playerInfoList[0].m_CurFloor == 31
                                     &&
                                     TutorialManager.instance.m_FoorStepInStep == 2)))
                            {
                                UI_Menu.ShowPopupTwoButton(string.Empty, CDataManager.m_LocalText["exit_confirm"],
                                    CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
                                    null, () => { ApplicationExit(); });
                                return;
                            }
                        }
                        
                        InGameManager.instance.m_uiRebirth.ClickClose();
                        return;
                    }
                    else if (InGameManager.instance.m_uiSummon != null &&
                           InGameManager.instance.m_uiSummon.gameObject.activeSelf)
                    {
                        //소환
                        if (!TutorialManager.instance.m_CompleteTutoria &&
                            TutorialManager.instance.m_TutoriaStart && TutorialManager.instance.m_tutorial_1 != null)
                        {
                            // Tutorial guard for the summon panel: rebirth count 0, floor 7, step
                            // 2 or 3.
                            if ((PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 &&
                                 (
                                     PlayerManager.instance.playerInfoList[0].m_CurFloor == 7 &&
                                     TutorialManager.instance.m_FoorStepInStep >= 2 &&
                                     TutorialManager.instance.m_FoorStepInStep <= 3)))
                            {
                                UI_Menu.ShowPopupTwoButton(string.Empty, CDataManager.m_LocalText["exit_confirm"],
                                    CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
                                    null, () => { ApplicationExit(); });
                                return;
                            }
                        }
                        
                        // The summon panel is closed by turning off its player summon info and
                        // calling SetHideUI(true), not through a close method on the panel.
                        InGameManager.instance.m_uiSummon.SetActivePlayerSummonInfo(false);
                        InGameManager.instance.SetHideUI(true);
                        return;
                    }
                    else if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Mail) != null &&
                           !TutorialManager.instance.m_CompleteTutoria &&
                           TutorialManager.instance.m_TutoriaStart && TutorialManager.instance.m_tutorial_1 != null &&
                           PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 &&
                           PlayerManager.instance.playerInfoList[0].m_CurFloor == 5 &&
                           TutorialManager.instance.m_FoorStepInStep >= 2 &&
                           TutorialManager.instance.m_FoorStepInStep <= 4)
                    {
                        //우편
                        UI_Menu.ShowPopupTwoButton(string.Empty, CDataManager.m_LocalText["exit_confirm"],
                            CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
                            null, () => { ApplicationExit(); });
                        // This tutorial-only mail case comes before the skill panel check and,
                        // unlike the other guards, does not require the mail panel to be active;
                        // outside these tutorial values, the later mail branch closes the panel.
                        return;
                    }
                    else if (InGameManager.instance.m_uiSkill != null &&
                           InGameManager.instance.m_uiSkill.gameObject.activeSelf)
                    {
                        //기력 스킬 활성
                        if (!TutorialManager.instance.m_CompleteTutoria &&
                            TutorialManager.instance.m_TutoriaStart && TutorialManager.instance.m_tutorial_1 != null)
                        {
                            // Skill panel tutorial guard with the same values as the mail case:
                            // rebirth count 0, floor 5, step 2 to 4.
                            if ((PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 &&
                                 (PlayerManager.instance.playerInfoList[0].m_CurFloor == 5 &&
                                  TutorialManager.instance.m_FoorStepInStep >= 2 &&
                                  TutorialManager.instance.m_FoorStepInStep <= 4)))
                            {
                                UI_Menu.ShowPopupTwoButton(string.Empty, CDataManager.m_LocalText["exit_confirm"],
                                    CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
                                    null, () => { ApplicationExit(); });
                                return;
                            }
                        }

                        // An open equip popup inside the skill panel is closed first; only a
                        // second Escape closes the skill panel itself.
                        if (InGameManager.instance.m_uiSkill.m_EquipPopup != null)
                        {
                            InGameManager.instance.m_uiSkill.CloseEquipPopup();
                        }
                        else
                        {
                            InGameManager.instance.m_uiSkill.SetActiveSkill(false, true);
                        }

                        return;
                    }
                    else if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Mail) != null &&
                           SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Mail).gameObject
                               .activeSelf)
                    {
                        // The mail panel is removed from the scene's UI components rather than
                        // hidden, after SetHideUI(true).
                        InGameManager.instance.SetHideUI(true);
                        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Mail);
                        return;
                    }
                    else if (InGameManager.instance.m_uiInven != null &&
                           InGameManager.instance.m_uiInven.gameObject.activeSelf)
                    {
                        //인벤
                        if (!TutorialManager.instance.m_CompleteTutoria &&
                            TutorialManager.instance.m_TutoriaStart && TutorialManager.instance.m_tutorial_1 != null)
                        {
                            // Inventory tutorial guard: rebirth count 0, floor 2, step 2 to 6.
                            if ((PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 &&
                                 (PlayerManager.instance.playerInfoList[0].m_CurFloor == 2 &&
                                  TutorialManager.instance.m_FoorStepInStep >= 2 &&
                                  TutorialManager.instance.m_FoorStepInStep <= 6)))
                            {
                                UI_Menu.ShowPopupTwoButton(string.Empty, CDataManager.m_LocalText["exit_confirm"],
                                    CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
                                    null, () => { ApplicationExit(); });
                                return;
                            }
                        }

                        // While an item popup is open, an equip jewel popup component is deleted
                        // first if one exists; otherwise the item popup closes. With no item popup
                        // open, the inventory itself closes.
                        if (InGameManager.instance.m_uiInven.m_ItemPopup != null)
                        {
                            if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.EquipJewelPopup) !=
                                null)
                            {
                                SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.EquipJewelPopup);
                            }
                            else
                            {
                                InGameManager.instance.m_uiInven.CloseItemPopup();
                            }
                        }
                        else
                        {
                            InGameManager.instance.m_uiInven.ClickInvenClose();
                        }

                        return;
                    }
                    else if (InGameManager.instance.m_uiFreeGiftPopup != null &&
                           InGameManager.instance.m_uiFreeGiftPopup.gameObject.activeSelf)
                    {
                        InGameManager.instance.m_uiFreeGiftPopup.ClickCancel();
                        return;
                    }
                    else if (InGameManager.instance.m_uiFreePotionPopup != null &&
                           InGameManager.instance.m_uiFreePotionPopup.gameObject.activeSelf)
                    {
                        InGameManager.instance.m_uiFreePotionPopup.Hide();
                        return;
                    }
                    else if (InGameManager.instance.m_uiPurchasePopup != null &&
                           InGameManager.instance.m_uiPurchasePopup.gameObject.activeSelf)
                    {
                        InGameManager.instance.m_uiPurchasePopup.Hide();
                        return;
                    }
                    else if (InGameManager.instance.m_uiGotoMarket != null &&
                             InGameManager.instance.m_uiGotoMarket.gameObject.activeSelf)
                    {
                        InGameManager.instance.m_uiGotoMarket.ClickClose();
                        return;
                    }
                    else
                    {
                        // With no panel open, the exit confirmation appears only when the menu
                        // component is missing or in state NONE; in any other menu state, Escape
                        // does nothing here.
                        UI_Menu _uiMenu =
                            (UI_Menu) SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Menu);
                        if (_uiMenu == null ||
                            (_uiMenu != null && _uiMenu.STATE == UI_Menu.eSTATE.NONE))
                        {
                            UI_Menu.ShowPopupTwoButton(string.Empty, CDataManager.m_LocalText["exit_confirm"],
                                CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
                                null,
                                () => { ApplicationExit(); });
                        }
                    }
                }
            }
        }
        else if ( Input.GetKeyDown( KeyCode.Home ) || Input.GetKeyDown( KeyCode.Menu ) )
        {
            IsKeyPause = true;
        }
    }

	/// <summary>
	/// Destroys each registered system manager in list order whenever this component is disabled.
	/// </summary>
	private void OnDisable()
	{
		if ( m_SystemManagers != null )
		{
			for ( int i = 0; i < m_SystemManagers.Count; ++i )
			{
				m_SystemManagers[i].Destroy();
			}
		}
    }

	// 게임 시작시 Flow Manager를 결정
	private void InitFlow()
	{
		// Chooses the flow manager from the serialized m_eCurrentFlow. Any other value leaves
		// m_FlowManager null, and Awake calls Initialize on it right after, so the serialized flow
		// must be one of these four.
		switch ( m_eCurrentFlow )
		{
		case eMAIN_FLOW.eLOGO:		m_FlowManager = LogoManager.instance; break;
		case eMAIN_FLOW.eTITLE:		m_FlowManager = TitleManager.instance; break;
		case eMAIN_FLOW.eCONTENTS:	m_FlowManager = MyLobbyManager.instance; break;
		case eMAIN_FLOW.eINGAME:	m_FlowManager = InGameManager.instance; break;
		}
	}


	public void ApplicationExit()
	{
        // The timestamp is saved only in-game and only when the gate holds. Because && binds
        // tighter than ||, the gate reads (floor above 1 with exactly one rebirth) or (more than
        // one rebirth). For example, rebirths 1 on floor 1 skips saving, while rebirths 2 saves on
        // any floor.
        if (currentFlow == eMAIN_FLOW.eINGAME && (PlayerManager.instance.playerInfoList[0].m_CurFloor > 1 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 1
              || PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes > 1))
			SaveBackTime();

		// Cancelling ID 1 first leaves a single pending notification of this kind before it is
		// scheduled again under the same ID.
		SelreTix.NBGSNativeUtil.Instance.CancelScheduleLocalNotification(1);
		SelreTix.NBGSNativeUtil.Instance.ScheduleLocalNotification(
			(int)1,					//Local notification ID, you can use any number as an identifier
			@"icon",				//Name of the icon (without file extension) that will show up in the local notification for Android.
			"轉生副本",				//Title of the Local Notification
			"在您睡覺的時候，暴打的怪物獲得金幣",	//Message that will be displayed by Local Notification
			-1,						//Relative time in seconds when you want to trigger the Local Notification, -1 will disable Local Notifications
			0,						//Number of times your Local Notification will be shown ( set this to 0 to disable )
			(int)43200,				//Time in seconds to wait to trigger the local notification repeatedly
			false					//Flag to activate Notification Sound on iOS devices
		);

		
		Application.Quit();     // 완전하게 종료
    }

	#endregion

	// Option 정보 로드
	private void LoadOption()
	{
		// 배경음악
		if ( !PlayerPrefs.HasKey( m_MusicVolDataName ) )
		{
			// 최초 접속이라면 기본 볼륨은 최대 값
			SaveOptionData( eOPTIONVALUE.OP_BG_VOL, 1f );
		}
		else 
		{
			// Every option here follows one pattern: if its key is missing, SaveOptionData writes
			// the default, which also sets the field; otherwise LoadOptionData reads the stored
			// value back into the field.
			m_MusicVolume = LoadOptionData( eOPTIONVALUE.OP_BG_VOL );
		}

		//배경음악 On/off 여부
		if (!PlayerPrefs.HasKey(m_MusicMuteDataName))
		{
			// 최초 접속이라면 기본 볼륨은 최대 값
			SaveOptionData(eOPTIONVALUE.OP_BG_MUTE, 1f);
		}
		else
		{
			m_MusicMuteState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_BG_MUTE );
		}

		// on 이면 0 카테고리 볼륨에 적용, off 이면 볼륨 0 적용
		if (m_MusicMuteState == eTOGGLESTATE.NOTUSE)
		{
			// The mute toggle takes priority over the volume: NOTUSE sets the music category to 0,
			// and any other state applies m_MusicVolume, which either branch above has just set.
			AudioController.SetCategoryVolume( "01_Music", 0);
		}
		else
		{
			AudioController.SetCategoryVolume( "01_Music", m_MusicVolume );
		}

		// 효과음
		if ( !PlayerPrefs.HasKey( m_FxVolDataName ) )
		{
			// 최초 접속이라면 기본 볼륨은 최대 값
			SaveOptionData( eOPTIONVALUE.OP_FX_VOL, 1f );
		}
		else 
		{
			m_FxVolume = LoadOptionData( eOPTIONVALUE.OP_FX_VOL );
		}

		//효과음 On/off 여부
		if (!PlayerPrefs.HasKey(m_FxMuteDataName))
		{
			// 최초 접속이라면 기본 볼륨은 최대 값
			SaveOptionData(eOPTIONVALUE.OP_FX_MUTE, 1f);
		}
		else
		{
			m_FxMuteState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_FX_MUTE );
		}

		// on 이면 0 카테고리 볼륨에 적용, off 이면 볼륨 0 적용
		if (m_FxMuteState == eTOGGLESTATE.NOTUSE)
		{
			// The effect category follows the same mute-over-volume rule.
			AudioController.SetCategoryVolume( "05_Effect", 0);
		}
		else
		{
			AudioController.SetCategoryVolume( "05_Effect", m_FxVolume );
		}

		//화면 꺼짐 방지 설정
		if ( !PlayerPrefs.HasKey( m_ScreenSleepDataName ) ) 
		{
			// SaveOptionData and LoadOptionData both apply the screen sleep setting as a side
			// effect, so either branch takes effect immediately.
			SaveOptionData( eOPTIONVALUE.OP_SCREENSLEEP, 1f );
		}
		else 
		{
			m_ScreenSleepState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_SCREENSLEEP );
		}

		//진동 설정
		if ( !PlayerPrefs.HasKey( m_VibrationDataName ) ) 
		{
			SaveOptionData( eOPTIONVALUE.OP_VIBRATION, 1f );
		}
		else 
		{
			m_VibratioinState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_VIBRATION );
		}

		//푸쉬 설정
		if ( !PlayerPrefs.HasKey( m_NoticeDataName ) ) 
		{
			SaveOptionData( eOPTIONVALUE.OP_NOTICE, 1f );
		}
		else 
		{
			// Push is read and then written back through SaveOptionData, so its side effect
			// (enabling or disabling push for the current value) runs at every startup; that write
			// also sets m_NoticeState.
			SaveOptionData( eOPTIONVALUE.OP_NOTICE, LoadOptionData( eOPTIONVALUE.OP_NOTICE ) );
		}

		//푸쉬 야간 설정
		if ( !PlayerPrefs.HasKey( m_NotiNightTimeDataName ) )
		{
			SaveOptionData( eOPTIONVALUE.OP_NOTICE_NIGHT_TIME, 1f );
		}
		else
		{
			m_NightTimeState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_NOTICE_NIGHT_TIME );
		}

		//레이드 초대 설정
		if ( !PlayerPrefs.HasKey( m_InviteRaidDataName ) )
		{
			SaveOptionData( eOPTIONVALUE.OP_INVITE_RAID, 1f );
		}
		else
		{
			m_InviteRaidState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_INVITE_RAID );
		}

		//레이드 티켓 설정
		if ( !PlayerPrefs.HasKey( m_NotiTicketDataName ) )
		{
			SaveOptionData( eOPTIONVALUE.OP_NOTICE_TICKET, 1f );
		}
		else
		{
			m_NotiTicketState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_NOTICE_TICKET );
		}

		//카메라 설정
		if ( !PlayerPrefs.HasKey( m_CameraShakingDataName ) )
		{
			SaveOptionData( eOPTIONVALUE.OP_CAMERASHAKING, 1f );
		}
		else
		{
			m_CameraShakingState = (eTOGGLESTATE)LoadOptionData( eOPTIONVALUE.OP_CAMERASHAKING );
		}

        //낮은 에너지 모드 On/Off
        LowEnergyMode LOWENERGYMODE = LowEnergyMode.Instance;
        // On the first run, 1 is stored and low energy mode is switched on directly. On later runs
        // PLAYABLE maps to on and NOTUSE to off, and any other stored value leaves the mode as it
        // is.
        if (!PlayerPrefs.HasKey(m_strLowEnergyMode))
        {
            SaveOptionData(eOPTIONVALUE.OP_LOWENERGY_MODE, 1f);
            LOWENERGYMODE.Switch(ELowEnergyMode.ON);
        }
        else
        {
            m_eLowEnergyMode = (eTOGGLESTATE) LoadOptionData(eOPTIONVALUE.OP_LOWENERGY_MODE);
            switch (m_eLowEnergyMode)
            {
                case eTOGGLESTATE.PLAYABLE:
                    LOWENERGYMODE.Switch(ELowEnergyMode.ON);
                    break;
                case eTOGGLESTATE.NOTUSE:
                    LOWENERGYMODE.Switch(ELowEnergyMode.OFF);
                    break;
            }
        }
	}

	// 각 System 매니저들 초기화
	public void InitManagers()
	{
		CDataManager.Init();	//기획서 csv 파일 파싱
		// After the patch this runs again: the managers below are registered once, in this order.
		int nFirst = m_SystemManagers.IndexOf(VersionManager.instance);
		// Makes repeat calls idempotent: if VersionManager is already registered, it and
		// everything after it are dropped before being added again. For example, four entries from
		// Awake plus twelve from an earlier call give nFirst 4, and RemoveRange(4, 12) leaves only
		// the Awake entries.
		if (nFirst >= 0) m_SystemManagers.RemoveRange(nFirst, m_SystemManagers.Count - nFirst);

		// 순서 중요. 함부러 건들지 마시오.
		m_SystemManagers.Add( VersionManager.instance );	// 버전 체크

		m_SystemManagers.Add( MapManager.instance );
		m_SystemManagers.Add( SkillDataManager.instance );
		m_SystemManagers.Add( UtilManager.instance );

		m_SystemManagers.Add( PlayerManager.instance );
		m_SystemManagers.Add( SceneManager.instance );

		m_SystemManagers.Add( QuestManager.instance );
		QuestManager.instance.Initialize();
		m_SystemManagers.Add( TalkManager.instance );

		PlayerManager.instance.Initialize();

		// 유저인포 초기화
        UserManager.instance.Initialize();
		LocalDBManager.instance.InitLocalDB();

		//미션 매니저 추가
		m_SystemManagers.Add( MissionManager.instance );
		MissionManager.instance.Initialize();

		m_SystemManagers.Add( NpcManager.instance );
		// The NPC manager is registered with its status reset to eNONE instead of an Initialize
		// call.
		NpcManager.instance.npcMgrStatus = NpcManager.eSTATUS.eNONE;

		m_SystemManagers.Add( SpawnDataManager.instance );
		SpawnDataManager.instance.Initialize();
		m_SystemManagers.Add( EventTriggerManager.instance );
	}


	// 옵션 데이터 저장
	public void SaveOptionData( eOPTIONVALUE type, float value )
	{
		// Each case updates the in-memory field and its PlayerPrefs key together. Volumes are
		// stored as floats and toggles as ints cast from the float argument, so 1.9f stores 1.
		// Screen sleep and push also apply their setting immediately, and unknown types do
		// nothing.
		switch ( type )
		{
		case eOPTIONVALUE.OP_BG_VOL:
			m_MusicVolume = value;
			PlayerPrefs.SetFloat( m_MusicVolDataName, value );
			break;

		case eOPTIONVALUE.OP_FX_VOL:
			m_FxVolume = value;
			PlayerPrefs.SetFloat( m_FxVolDataName, value );
			break;

		case eOPTIONVALUE.OP_BG_MUTE:
			m_MusicMuteState = (eTOGGLESTATE)value;
			PlayerPrefs.SetInt( m_MusicMuteDataName, (int)value );
			break;

		case eOPTIONVALUE.OP_FX_MUTE:
			m_FxMuteState = (eTOGGLESTATE)value;
			PlayerPrefs.SetInt( m_FxMuteDataName, (int)value );
			break;

		case eOPTIONVALUE.OP_SCREENSLEEP:
			m_ScreenSleepState = (eTOGGLESTATE)value;
			PlayerPrefs.SetInt( m_ScreenSleepDataName, (int)m_ScreenSleepState );
			SetScreenSleep( m_ScreenSleepState );
			break;

		case eOPTIONVALUE.OP_VIBRATION:
			m_VibratioinState = (eTOGGLESTATE)value;
			PlayerPrefs.SetInt( m_VibrationDataName, (int)m_VibratioinState );
			break;

		case eOPTIONVALUE.OP_NOTICE:
			m_NoticeState = (eTOGGLESTATE)value;
			PlayerPrefs.SetInt( m_NoticeDataName, (int)m_NoticeState );
			TapjoyMgr.Instance.SetEnablePush( m_NoticeState == eTOGGLESTATE.PLAYABLE );
			break;

		case eOPTIONVALUE.OP_NOTICE_NIGHT_TIME:
			m_NightTimeState = (eTOGGLESTATE)value;
			PlayerPrefs.SetInt( m_NotiNightTimeDataName, (int)m_NightTimeState );
			break;

		case eOPTIONVALUE.OP_INVITE_RAID:
			m_InviteRaidState = (eTOGGLESTATE)value;
			PlayerPrefs.SetInt( m_InviteRaidDataName, (int)m_InviteRaidState );
			break;

		case eOPTIONVALUE.OP_NOTICE_TICKET:
			m_NotiTicketState = (eTOGGLESTATE)value;
			PlayerPrefs.SetInt( m_NotiTicketDataName, (int)m_NotiTicketState );
			break;

		case eOPTIONVALUE.OP_CAMERASHAKING:
			m_CameraShakingState = (eTOGGLESTATE) value;
			PlayerPrefs.SetInt(m_CameraShakingDataName, (int)m_CameraShakingState);
			break;

		case eOPTIONVALUE.OP_LOWENERGY_MODE:
			m_eLowEnergyMode = (eTOGGLESTATE)value;
			PlayerPrefs.SetInt(m_strLowEnergyMode, (int)m_eLowEnergyMode);
			break;
		}
	}

	// 옵션 데이터 로드
	public float LoadOptionData( eOPTIONVALUE val )
	{
		// Missing keys read as 0 because PlayerPrefs returns 0 by default, and unknown types also
		// return 0; toggle values come back as ints widened to float, which callers cast to
		// eTOGGLESTATE.
		float value = 0;

		switch ( val )
		{
		case eOPTIONVALUE.OP_BG_VOL:	return PlayerPrefs.GetFloat( m_MusicVolDataName );
		case eOPTIONVALUE.OP_FX_VOL:	return PlayerPrefs.GetFloat( m_FxVolDataName );
		case eOPTIONVALUE.OP_BG_MUTE:	return PlayerPrefs.GetInt( m_MusicMuteDataName );
		case eOPTIONVALUE.OP_FX_MUTE:	return PlayerPrefs.GetInt( m_FxMuteDataName );

		case eOPTIONVALUE.OP_SCREENSLEEP:
			// Reading the screen sleep option also applies it, so a load alone changes
			// Screen.sleepTimeout.
			value = PlayerPrefs.GetInt( m_ScreenSleepDataName );
			SetScreenSleep( (eTOGGLESTATE)value );
			return value;

		case eOPTIONVALUE.OP_VIBRATION:	return PlayerPrefs.GetInt( m_VibrationDataName );
		case eOPTIONVALUE.OP_NOTICE:	return PlayerPrefs.GetInt( m_NoticeDataName );

		case eOPTIONVALUE.OP_NOTICE_NIGHT_TIME:	return PlayerPrefs.GetInt( m_NotiNightTimeDataName );
		case eOPTIONVALUE.OP_INVITE_RAID:	return PlayerPrefs.GetInt( m_InviteRaidDataName );
		case eOPTIONVALUE.OP_NOTICE_TICKET:	return PlayerPrefs.GetInt( m_NotiTicketDataName );
		case eOPTIONVALUE.OP_CAMERASHAKING:return PlayerPrefs.GetInt(m_CameraShakingDataName);
        case eOPTIONVALUE.OP_LOWENERGY_MODE: return PlayerPrefs.GetInt(m_strLowEnergyMode);
        }

		return 0.0f;
	}

	public void SetScreenSleep( eTOGGLESTATE state )
	{
		// PLAYABLE keeps the screen on and NOTUSE hands control back to the device setting; any
		// other state leaves the timeout unchanged.
		switch ( state )
		{
		case eTOGGLESTATE.PLAYABLE:	Screen.sleepTimeout = SleepTimeout.NeverSleep; break;
		case eTOGGLESTATE.NOTUSE:	Screen.sleepTimeout = SleepTimeout.SystemSetting; break;
		}
	}

	public void SetVibration( eTOGGLESTATE state )
	{
		switch (state)
		{
		case eTOGGLESTATE.PLAYABLE:	        Screen.sleepTimeout = SleepTimeout.NeverSleep; break;
		case eTOGGLESTATE.NOTUSE:	        Screen.sleepTimeout = SleepTimeout.SystemSetting; break;
		}
	}

	// 메뉴 NEW Mark 셋팅( 몬스터 도감, 아이템 도감 등 )
	public void SetNewMark( string name, bool isnew )
	{
		// Stores 1 for new and 0 otherwise under the caller's key, which GetNewMark reads back.
		int newnew = 0;
		if ( isnew )
		{
			newnew = 1;
		}

		PlayerPrefs.SetInt( name, newnew );
	}

	// 메뉴 NEW Mark 체크( 몬스터 도감, 아이템 도감 등 )
	public bool GetNewMark( string name )
	{
		bool rtValue = false;
		
		// Only a stored 1 counts as new; a missing key reads as 0 and returns false.
		if (PlayerPrefs.GetInt(name) == 1)
		{
			rtValue = true;
		}
		
		return rtValue;
	}

	// 로컬 정보 유무 체크
	public bool IsLocalData( string name )
	{
		// Reports whether anything is stored under the key, whatever its type.
		if ( PlayerPrefs.HasKey( name ) )
		{
			return true;
		}

		return false;
	}
	
	public void SaveShopPurchaseFreeInfo( uint itemIdx )
	{
		string name = string.Empty;
		// Both values come from the current character's purchase info for this item, so that entry
		// must exist before this is called.
		int freeCount = UserManager.instance.m_CurPlayingCharInfo.m_ShopPurchaseInfoDic[itemIdx].LastCount;
		int freeTime = UserManager.instance.m_CurPlayingCharInfo.m_ShopPurchaseInfoDic[itemIdx].LastTime;

		name = itemIdx + "_SaveShopItemIdx";
		// The marker key is written only once per item, while the count and time are overwritten
		// on every call. For example, itemIdx 7 writes 7_SaveShopItemIdx the first time, and
		// 7_LastCount and 7_LastTime each time.
		if (!PlayerPrefs.HasKey(name))
		{
			PlayerPrefs.SetInt(name, (int)itemIdx);
		}
		
		name = itemIdx + "_LastCount";
		PlayerPrefs.SetInt( name, freeCount );
		
		name = itemIdx + "_LastTime";
		PlayerPrefs.SetInt( name, freeTime );
	}

	//////////////////////////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////////////////////////
//모바일에서 백그라운드 이슈.
	#region BACKGROUND_MODE
	/**
	 * @brief 백그라운드일 때와 정상모드일 때를 구분함.
	 */

	private void OnApplicationPause(bool pauseStatus)
	{
		// Going to the background saves the timestamp under the same gate as ApplicationExit;
		// coming back checks whether enough time has passed to simulate.
		if ( pauseStatus )
		{
			if ( currentFlow == eMAIN_FLOW.eINGAME &&
				(PlayerManager.instance.playerInfoList[0].m_CurFloor > 1 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 1 || PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes > 1 ) )
			{
				Debug.Log( "#### OnApplicationPause() call SaveBackTime()" );
				SaveBackTime();
			}
		}
		else
		{
			// Resume handling applies only in-game, after InGameManager has left eNONE, with the
			// same rebirth and floor gate and at least one player info entry. If at least
			// SIMULATION_START_MIN minutes have passed, login is retried; otherwise the timestamp
			// and totals are cleared, so a short absence earns nothing.
			if ( ( currentFlow == eMAIN_FLOW.eINGAME) && (InGameManager.instance.m_eStatus != InGameManager.eSTATUS.eNONE))
			{
				if(PlayerManager.instance.playerInfoList[0].m_CurFloor > 1 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 1  || PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes > 1 )
				{
					if(PlayerManager.instance.m_PlayerInfo.Count > 0)
					{
						if( CheckConditionForSumulate() )
							NetworkManager.instance.ReTryLogin();
						else
							InitSimulationInfo();
					}
				}
			}
			IsKeyPause = false;
		}
	}

	public string GetSaveTimeKey()
	{
		// Per-job key, formed from m_BgTimeKey followed by the job type's string form, so each job
		// keeps its own timestamp; SaveBackTime, InitSimulationInfo and the simulation checks
		// build the same string inline.
		return m_BgTimeKey + PlayerManager.instance.m_PlayerInfo[0].jobType;
	}
	
	// 게임을 마지막에 종료한 시간을 저장
	public void SaveBackTime()
	{
		if ( PlayerManager.instance.m_PlayerInfo != null &&
			PlayerManager.instance.m_PlayerInfo.Count > 0 )
		{
			// Stored as the local DateTime.Now tick count in text form, which the simulation
			// checks parse back with long.Parse.
			string currentTime = System.DateTime.Now.Ticks.ToString();
			// 직업별 키
			string key = m_BgTimeKey + PlayerManager.instance.m_PlayerInfo[0].jobType;
			PlayerPrefs.SetString( key, currentTime );
		}
	}
	
	public void InitSimulationInfo()
	{
		string key = m_BgTimeKey + PlayerManager.instance.m_PlayerInfo[0].jobType;
		// Once the key is deleted, later checks find no timestamp and skip simulation until the
		// next save.
		PlayerPrefs.DeleteKey(key);

		m_bSimReward = m_bCheckSimul = false;
		m_SimReward = m_SimKillCount = 0;
	}

	private int GetSimulatedOneKillBattleTime( PlayerInfo pInfo, int StageIdx )
	{
		// Estimates how many hits the player needs to kill one monster. Player attack, including
		// equipment and the purchased buff, is reduced by the enemy's defense share and divided
		// into the enemy's HP, with a minimum of 1. The simulation loop uses the result as seconds
		// per kill.
		FactorListInfo factorInfo = PlayerManager.instance.GetFactorInfo((byte)pInfo.jobType, (int) pInfo.level);
		ItemStatus itemStatus = new ItemStatus((pInfo.curEquipItems.m_dicItems));
		MapData mapData = MapManager.instance.DicMapDatasByStageIndex[StageIdx];

		// Equipment power is the item attack plus the midpoint of the damage range; for example,
		// attack 40 with a range of 10 to 20 gives 55.
		float    equipItemPower     = itemStatus.attack + ( InGameItemManager.instance.Damage_Range_Min + InGameItemManager.instance.Damage_Range_Max ) / 2f;
		float datPower = factorInfo.m_nLV_ATTACK + equipItemPower;

		long spellBookAttackRatio = 0;
		// Scans for purchased shop entry 101 and takes its attack ratio; with no such entry the
		// bonus stays 0.
		foreach ( var item in PlayerManager.instance.m_PlayerInfo[0].myShopPurchaseDic )
		{
			int index = item.Key;
			if ( index == 101 ) // 공격력 증가 상점 index
			{
				spellBookAttackRatio =
					SpellBookLvUpFactorData.GetAttackRatio(
						PlayerManager.instance.m_PlayerInfo[0].myShopPurchaseDic[101].Level, true ); // 공격력 증가
				break;
			}
		}

		float totalBuffAddAtkRate = spellBookAttackRatio +
									itemStatus.GetAffectValue( eAffectCode.ePHYSICAL_ATTACK_UP_RATIO );
		// Buff rates are percentages: for example, a spell book bonus of 15 plus an item bonus of
		// 5 gives 20, so attack is multiplied by 1.2.
		float myAttackPower = datPower * ( 1 + ( totalBuffAddAtkRate * 0.01f ) );
		
		// NPC 체력 계산
		float npcLevel = NpcManager.instance.GetNpcLevel();
		float START = (float)CExcelData_NPC_FACTOR_DATA.instance.NPC_FACTOR_DATABASE_GetHP_START(0);
		float QUOT = (float)CExcelData_NPC_FACTOR_DATA.instance.NPC_FACTOR_DATABASE_GetHP_QUOT(0);
		float NORM = (float)CExcelData_NPC_FACTOR_DATA.instance.NPC_FACTOR_DATABASE_GetHP_NORM(0);
		// Enemy HP and defense both use factor row 0 and the NPC level from NpcManager, combined
		// through UtilManager.CalcPow.
		float hitEnemyHp = START + NORM * UtilManager.instance.CalcPow(npcLevel, QUOT); // 레벨에 따른 적 체력 공식
		
		// 방어구 먼저 적용
		float START_DEFENSE = (float)CExcelData_NPC_FACTOR_DATA.instance.NPC_FACTOR_DATABASE_GetDEFENSE_START(0);
		float QUOT_DEFENSE = (float)CExcelData_NPC_FACTOR_DATA.instance.NPC_FACTOR_DATABASE_GetDEFENSE_QUOT(0);
		float NORM_DEFENSE = (float)CExcelData_NPC_FACTOR_DATA.instance.NPC_FACTOR_DATABASE_GetDEFENSE_NORM(0);
		float enemyDefPower = START_DEFENSE + (float)NORM_DEFENSE * UtilManager.instance.CalcPow(npcLevel, QUOT_DEFENSE); // 레벨에 따른 적 방어력 공식

		// 무기 레벨 계산
		float handWeaponLevel = 0;
		// The right-hand item's level is added to the character level in the defense formula; an
		// empty slot counts as 0.
		if ( pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT] != null )
		{
			handWeaponLevel = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT].m_lLevel;
		}
		else
		{
			handWeaponLevel = 0;
		}
		
		// 5. 방어 나누기 공식 [ DEF구간점수 / {방어가 들어가는 구간레벨(레벨+무기레벨) * 100 + DEF구간점수 } 			
		float enemyArmorRatePower = enemyDefPower / ( ( pInfo.level + handWeaponLevel ) * 100.0f + enemyDefPower );		// 캐릭터 레벨 + 커맨더 무기 레벨.  
		
		// 6. 실질 공격력 가져오기.
		float trueAttackPower = myAttackPower * ( 1 - enemyArmorRatePower );
		
		// Example: enemy defense 500 with character level 10 and weapon level 5 gives 500 / (1500
		// + 500) = 0.25, so attack 200 becomes 150, and 3000 HP then takes 20 hits. Results below
		// 1 are raised to 1, so the simulation's division by this value never divides by zero.
		int killCountRequire = (int) ( hitEnemyHp / trueAttackPower );   // 몬스터 1마리 처치에 필요한 타격 수
		if ( killCountRequire <= 1 )
			killCountRequire = 1;

		return killCountRequire;
	}

	private int GetSimulatedReward(int npcKill, int floor)
	{
		int		nReward		= 0;

		float goldRatio = 0.05f;
		// The random bonus is 10 to 20 inclusive, because the int overload of Random.Range
		// excludes its maximum.
		int rndBonus = UnityEngine.Random.Range(10, 21);
		long goldBuff = 0;
		foreach(var item in PlayerManager.instance.m_PlayerInfo[0].myShopPurchaseDic)
		{
			int index = item.Key;
			if ( index == 103 ) // 골드 획득 상점 index
			{
				goldBuff = SpellBookLvUpFactorData.GetGoldBonus( PlayerManager.instance.m_PlayerInfo[0].myShopPurchaseDic[103].Level, true ); // 골드 획득 상승
				break;
			}
		}

		// Example: 50 kills, bonus 15, ratio 0.05, floor 20 and no gold buff give 50 * 15 * 0.05 *
		// 20 / 10 = 75. Any result below 1, including the one for zero kills, becomes 1.
		nReward		= (int) ( (float) npcKill * rndBonus * goldRatio * (float)floor * ( 1 + ( goldBuff * 0.01f ) ) / 10.0f );  // 사냥한 몬스터 수 * 층수(수식) / 10	

		if ( nReward < 1 )
		{
			nReward = 1;
		}

		return nReward;
	}

	private bool CheckConditionForSumulate()
	{
		string key = m_BgTimeKey + PlayerManager.instance.m_PlayerInfo[0].jobType;
	
		// Returns true only when a timestamp exists for the current job and at least
		// SIMULATION_START_MIN minutes have passed; it changes no state.
		if ( PlayerPrefs.HasKey( key ) )
		{
			long curTime = System.DateTime.Now.Ticks;
			long preTime = long.Parse( PlayerPrefs.GetString( key ) );

			long diffTicks = curTime - preTime;

			TimeSpan spandTime = new TimeSpan( diffTicks );

			if ( spandTime.TotalMinutes >= SIMULATION_START_MIN )
			{
				return true;
			}
		}

		return false;
	}

	// The check the select reply asks for (m_bCheckSimul), run once.
	public void CheckAskedSimulation()
	{
		// Clearing the flag after the call means repeated calls do nothing until the flag is set
		// again.
		if ( m_bCheckSimul )
		{
			CheckDoingSimulation();
			m_bCheckSimul = false;
		}
	}

	public void CheckDoingSimulation()
	{
		// 시뮬레이션 시작
		string key = m_BgTimeKey + PlayerManager.instance.m_PlayerInfo[0].jobType;
	
		// With no saved timestamp for this job nothing happens; below the threshold, the timestamp
		// and totals are cleared instead.
		if ( PlayerPrefs.HasKey( key ) )
		{
			long curTime = System.DateTime.Now.Ticks;
			long preTime = long.Parse(PlayerPrefs.GetString(key));

			long diffTicks = curTime - preTime;

			TimeSpan spandTime = new TimeSpan(diffTicks);
			m_SimulTime = new TimeSpan(diffTicks);

			if (spandTime.TotalMinutes >= SIMULATION_START_MIN)
			{
				PlayerInfo mainPlayer = PlayerManager.instance.playerInfoList[0];

				int killMapTimeSec = 0;
				int killTotalMapTimeSec = 0;
				int diffSeconds = (int) spandTime.TotalSeconds;
				int diffFloor = 0;
				int stageIdx = 0;
				// Adjusted floor from InGameManager; the stage indices inside the loop are built
				// from it.
				int currFloor = InGameManager.instance.GetModefiedCurrentFloor(); // 방치형 계산에 기준이 되는 보정된 층수

				// Offline time is capped at 10800 seconds.
				if ( diffSeconds > 10800 )
				{
					diffSeconds = 10800;
				}

				// Each pass spends a whole floor's time (seconds per kill times the floor's kill
				// count) when enough time remains; otherwise it credits the kills that fit and
				// drives the time negative, which ends the loop. Example: 1000 seconds at 4 per
				// kill with 50 kills per floor clears five floors using exactly 1000; the sixth
				// pass at 0 credits 0 kills, still earning 1 gold, and ends.
				do
				{
					int stageFloor = currFloor + diffFloor;
					stageIdx = ( 10000 + stageFloor );
					MapData mapData = MapManager.instance.DicMapDatasByStageIndex[stageIdx];
					killMapTimeSec = GetSimulatedOneKillBattleTime(mainPlayer, stageIdx);
					killTotalMapTimeSec = killMapTimeSec * mapData.KillCount;
					// The reward floor counts from the player's real m_CurFloor rather than the
					// adjusted currFloor used for the stage index.
					int simulatedFloor = PlayerManager.instance.m_PlayerInfo[0].m_CurFloor + diffFloor;

					// 현재층에서 클리어할 수 있는 시간보다 방치시간이 많을 경우
					if ( diffSeconds >= killTotalMapTimeSec )
					{
						// 해치운 시간만큼의 시간때우기
						diffSeconds -= killTotalMapTimeSec;

						// 잡은 몬스터 모두 잡음
						m_SimReward += GetSimulatedReward(mapData.KillCount, simulatedFloor);
						// If no stage exists after this one, diffFloor stays the same and the same
						// floor is simulated again with the remaining time.
						m_SimKillCount += mapData.KillCount;

						// on to the next floor, where the tables have one
						if ( MapManager.instance.DicMapDatasByStageIndex.ContainsKey( stageIdx + 1 ) )
							diffFloor++;
					}
					else
					{
						// 현재 층에서 잡은 몬스터
						int rewardForTimeLeft = (int) ( diffSeconds / killMapTimeSec );	// 남은 시간 동안 잡을 수 있는 몬스터 수
			
						// 남은 몬스터만큼만 계산
						m_SimReward += GetSimulatedReward(rewardForTimeLeft, simulatedFloor);
						m_SimKillCount += rewardForTimeLeft;

						// 시간 종료
						diffSeconds -= killTotalMapTimeSec;
					}
				} while ( diffSeconds >= 0 );	// 몬스터 잡는 시간을 차감하다가 마이너스가 되면 시뮬레이션 끝.

				m_bSimReward = true;

				// Stage indices are 10000 plus the floor, so the next stage is the adjusted
				// starting floor plus the floors climbed.
				MapManager.instance.m_NextStageIndex = 10000 + currFloor + diffFloor;
				
				// The previous theme is recorded only when none is set, and the current theme is
				// taken from the last played map before LastPlayMapData is moved to the new stage
				// below.
				if ( InGameManager.instance.m_PreThemeIdx == 0 )
				{
					InGameManager.instance.m_PreThemeIdx = MapManager.instance.LastPlayMapData.ThemeIndex;
				}

				InGameManager.instance.m_CurTheme = MapManager.instance.LastPlayMapData.ThemeIndex;
				InGameManager.instance.CleanUpFloor();
				// The player's floor advances by the floors climbed, and the best floor is raised
				// to match when it is exceeded.
				PlayerManager.instance.playerInfoList[0].m_CurFloor += diffFloor;
				if ( PlayerManager.instance.playerInfoList[0].m_CurFloor > PlayerManager.instance.playerInfoList[0].m_MaxFloor )
				{
					PlayerManager.instance.playerInfoList[0].m_MaxFloor = PlayerManager.instance.playerInfoList[0].m_CurFloor;
				}

				// LastPlayMapData and the spawn event trigger index now point at the stage where
				// the simulation ended.
				MapManager.instance.LastPlayMapData = MapManager.instance.GetMapDataByStageIndex(MapManager.instance.m_NextStageIndex);
				SpawnDataManager.instance.EventTriggerIndex = MapManager.instance.LastPlayMapData.EventTriggerIndex;
				
				// 씬전환 중 타이밍에 의한 문제 예외처리
				if ( InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY )
				{
					// Only during ePLAY is the player healed to full, the combo reset and the next
					// theme started; in any other state, only the data changes above apply.
					PlayerManager.instance.m_PlayerInfo[0].playerCharBase.damageCalculationData.fCURRENT_HIT_POINT = PlayerManager.instance.m_PlayerInfo[0].playerCharBase.damageCalculationData.fMAX_HIT_POINT;
					PlayerManager.instance.playerInfoList[0].playerCharBase.m_ComboCount = 0;
					InGameManager.instance.GoNextTheme();
				}
			}
			else
			{
				InitSimulationInfo();
			}
		}
	}
	#endregion //BACKGROUND_MODE
	//////////////////////////////////////////////////////////////////////////////////////

    protected override void Destroy()
	{
        SafeRelease(m_FlowManager);		// flow manager 연결 해제
		SafeRelease(m_SystemManagers);	// system manager들 모두 연결 해제
		m_Instance = null;				// main manager 파괴
	}
}
