/*
 * Runs a slide-out side menu whose rows open sub-windows. It also hosts static helpers that other
 * code calls for time, number and duration formatting, tweens, rewards, potion and shop state, and
 * popups. The single live menu sits in m_Inst: Awake builds the rows, ClickButtonShow slides the
 * panel, and SetState hides the open window before lazily creating and showing the next. Each
 * window's close callback returns the state to NONE. Clear resets panel, rows and windows whenever
 * the menu is enabled, shown or hidden. Potion and shop helpers merge CDataManager catalog entries
 * with the player's saved entries and save changes through LocalDBManager.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;
using System;

/// <summary>
/// IsActive, Instance and RefreshMissionAchievement reach the live menu through m_Inst; the other
/// static helpers do not need a menu instance.
/// </summary>
public class UI_Menu : BaseUIComponent
{
	private UILabel m_lbFloor;
	public UIButton m_btShow;
	private GameObject m_goNewIcon;
	private Transform m_tfPanel;
	/// <summary>
	/// Closed and open local positions of the panel, a 230-unit slide along x; ClickButtonShow
	/// tweens between them and Clear snaps back to the closed one.
	/// </summary>
	private readonly Vector3 PANEL_START_POS = new Vector3(-900f, 0f, 0f);
	private readonly Vector3 PANEL_END_POS = new Vector3(-670f, 0f, 0f);

	private TweenPosition m_tweenPosition;
	private ObteVex.MenuTable m_table;

	private Transform m_tfArrow;

	private long m_lStartTime_Auto;
	private long m_lStartTime_Auto_tick;
	private long m_lStartTime_Power;
	private long m_lStartTime_Speed;

	/// <summary>
	/// Two label strings for one menu row: en comes from the *_en localization keys and kr from the
	/// unsuffixed ones. Awake fills one per row, in row order.
	/// </summary>
	public struct MenuText
	{
		public string en;
		public string kr;

		public MenuText(string _en, string _kr)
		{
			en = _en;
			kr = _kr;
		}
	}

	/// <summary>
	/// One entry per table row, index-aligned with eSTATE minus one; the seventh entry is blank and
	/// maps to MAX.
	/// </summary>
	private List<MenuText> m_MenuTextLists = new List<MenuText>();

	/// <summary>
	/// Row components keyed by state, filled lazily by InitContentMenu when the table first builds
	/// a row. A state may be missing until then, so each lookup by a chosen state checks
	/// ContainsKey first.
	/// </summary>
	public Dictionary<eSTATE, UI_Menu_Contents> m_uiMenuContents = new Dictionary<eSTATE, UI_Menu_Contents>();

	private static UI_Menu m_Inst = null;
	/// <summary>
	/// Time scale saved by ShowIndicator before it pauses the game; only values above zero are
	/// stored, so repeated pauses keep the last running speed.
	/// </summary>
	public static float m_fPrevTimeScale = 1f;

	/// <summary>
	/// Reports false when no menu exists instead of creating one, unlike Instance.
	/// </summary>
	public static bool IsActive
	{
		get
		{
			if (m_Inst == null)
				return false;
			return m_Inst.gameObject.activeSelf;
		}
	}
	public static string USER_ID
	{
		get
		{
			return PlayerPrefs.GetString("ID");
		}
	}
	public static long LoginTime
	{
		get;
		set;
	}
	public static long LoginTimeSec
	{
		get;
		set;
	}
	public static long CurrTime
	{
		get
		{
			// Treats LoginTime as DateTime ticks (CurrDate passes the sum to the DateTime
			// constructor) and adds the seconds since startup at 10,000,000 ticks per second.
			return LoginTime + (long)Time.realtimeSinceStartup * 10000000;
		}
	}
	public static System.DateTime CurrDate
	{
		get
		{
			return new System.DateTime(CurrTime);
		}
	}

	public static long DailyCheckTime
	{
		get
		{
			// Kept as a string because PlayerPrefs has no long type. When nothing was saved it
			// parses "0" to 0, so IsOverDay(0, CurrTime) is true at the first CheckDaily.
			return long.Parse(PlayerPrefs.GetString("DailyCheckTime", "0"));
		}

		set
		{
			PlayerPrefs.SetString("DailyCheckTime", value.ToString());
		}
	}

	public static UI_Menu Instance
	{
		get
		{
			// Created lazily through SceneManager the first time it is asked for, then cached.
			if (m_Inst == null)
			{
				m_Inst = (UI_Menu)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Menu);
			}
			return m_Inst;
		}
	}

	/// <summary>
	/// Row index plus one gives the state, so rows 0 to 5 open CHARACTER_INFO through OPTION. NONE
	/// means no window is open, and MAX marks the end of the range SetState accepts.
	/// </summary>
	public enum eSTATE : byte
	{
		NONE = 0
		,CHARACTER_INFO
		,CHARACTER_SELECT
		,RANKING
		,MISSION
		,ACHIEVEMENT
		,OPTION

		,MAX
	}
	/// <summary>
	/// Stat shop items by the last two digits of their shop Index (101 attack ... 104 medal, as
	/// UI_ShopContent numbers them).
	/// </summary>
	public enum eSTAT_ITEM_IDX : byte
	{
		ATTACK = 1
		,DEFENSE
		,GOLD
		,MEDAL
	}
	/// <summary>
	/// The window that is open, NONE when none is; only SetState and Clear change it.
	/// </summary>
	public eSTATE STATE { get; private set; }
	/// <summary>
	/// Whether the panel is slid open; it is static, so OnDestroy resets it for the next menu.
	/// </summary>
	public static bool IsShowing { get; private set; }

	/// <summary>
	/// Windows are created on first use in SetState or SetRanking and reused afterwards; they stay
	/// null until then, which is why Clear and HideUIComponent null-check them.
	/// </summary>
	public UI_MyCharacterInfo m_uiMyCharacterInfo { get; private set; }
	public UI_CharacterSelect m_uiCharacterSelect { get; private set; }
	public UI_Ranking m_uiRanking { get; private set; }
	public UI_Mission m_uiMission { get; private set; }
	public UI_Achievement m_uiAchievement { get; private set; }
	public UI_Option m_uiOption { get; private set; }
	public UI_MissionReward m_uiMissionReward { get; private set; }
	/// <summary>
	/// Camera found under the menu in Awake and cleared in OnDestroy.
	/// </summary>
	public static Camera MenuCamera { get; private set; }

	/// <summary>
	/// Order matters here. The child lookups must come before Clear, which writes to m_tfArrow and
	/// m_tfPanel. The text list must be full before SetInit receives its count of 7 rows.
	/// </summary>
	private void Awake()
	{
		m_Inst = this;
		STATE = eSTATE.NONE;

		PlayerInfo player_info = PlayerManager.instance.playerInfoList[0];

		MenuCamera = transform.FindChild("MenuCamera").GetComponent<Camera>();

		Transform tfPanel = transform.FindChild("Panel");
		m_tfPanel = tfPanel;
		m_tweenPosition = GetTweener<TweenPosition>(tfPanel);

		m_btShow = tfPanel.FindChild("Bt_Show").GetComponent<UIButton>();
		// EventDelegate.Set replaces any earlier click handler instead of adding another.
		EventDelegate.Set(m_btShow.onClick, ClickButtonShow);

		m_tfArrow = tfPanel.FindChild("Bt_Show/Sp_manu_tip_arrow");

		m_goNewIcon = tfPanel.FindChild("Bt_Show/icon_new").gameObject;

		m_lbFloor = tfPanel.FindChild("Title/Lb_floor").GetComponent<UILabel>();

		UILabel Lb_en = tfPanel.FindChild("Title/Lb_en").GetComponent<UILabel>();
		UILabel Lb_kr = tfPanel.FindChild("Title/Lb_kr").GetComponent<UILabel>();
		Lb_en.text = CDataManager.m_LocalText["menu_en"];
		Lb_kr.text = CDataManager.m_LocalText["menu"];

		m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["status_en"], CDataManager.m_LocalText["status"]));
		m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["char_en"] + " " + CDataManager.m_LocalText["select_en"], CDataManager.m_LocalText["char"] + " " + CDataManager.m_LocalText["select"]));
		m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["rank_en"], CDataManager.m_LocalText["rank"]));
		m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["mission_en"], CDataManager.m_LocalText["mission"]));
		m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["achivements_en"], CDataManager.m_LocalText["achivements"]));
		m_MenuTextLists.Add(new MenuText(CDataManager.m_LocalText["option_en"], CDataManager.m_LocalText["option"]));
		// Blank seventh row; InitContentMenu maps it to MAX, whose click is ignored.
		m_MenuTextLists.Add(new MenuText(string.Empty, string.Empty));

		m_table = tfPanel.FindChild("UI_ScrollView/UI_Menu/Tb_Menu").gameObject.AddComponent<ObteVex.MenuTable>();
		m_table.SetInit(InitContentMenu, m_MenuTextLists.Count);

		m_uiMissionReward = (UI_MissionReward)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.MissionReward);

		// Resets panel and windows before the object is switched off, so the menu starts hidden
		// and closed until Show is called.
		Clear();
		gameObject.SetActive(false);
	}

	private void Start()
	{
		// Checks for a day change about once a second, starting almost at once.
		InvokeRepeating("CheckDaily", 0.01f, 1.0f);
	}

	void OnApplicationPause(bool _pause)
	{
		// Stops the daily checks while the app is paused. On resume it restarts them only when
		// none is scheduled, so two resumes do not double the calls.
		if (_pause)
		{
			CancelInvoke("CheckDaily");
		}
		else if(IsInvoking("CheckDaily") == false)
		{
			InvokeRepeating("CheckDaily", 0.01f, 1.0f);
		}

	}

	private void OnDestroy()
	{
		// Clears the statics so Instance creates a fresh menu and IsActive reports false once this
		// one is destroyed.
		m_Inst = null;
		IsShowing = false;
		MenuCamera = null;
	}

	#region Unity Functions

	private void OnEnable()
	{
		// Show calls Clear and then activates the object, which runs Clear again here; a repeated
		// Clear leaves the same state.
		Clear();
	}

	#endregion


	private void CheckDaily()
	{
		// Sends the sync request whenever the saved DailyCheckTime lies on an earlier calendar day
		// than CurrTime. This method does not move DailyCheckTime forward itself, so the request
		// repeats each second until that value changes.
		long tTime = CurrTime;
		if (IsOverDay(DailyCheckTime, tTime) == true)
		{
			NetworkManager.instance.networkSender.SendSyncDailyMissionsReq();
		}
	}

	private void Clear()
	{
		// Returns the menu to its closed resting state without tweening: panel at the closed
		// position, arrow unflipped, no row selected and every created window hidden.
		STATE = eSTATE.NONE;

		IsShowing = false;
		m_tfArrow.localScale = Vector3.one;
		m_tfPanel.localPosition = PANEL_START_POS;

		Dictionary<eSTATE, UI_Menu_Contents>.Enumerator m_Enum = m_uiMenuContents.GetEnumerator();
		while(m_Enum.MoveNext())
		{
			m_uiMenuContents[m_Enum.Current.Key].IsSelect = false;
		}
		if (m_uiMyCharacterInfo != null)
		{
			m_uiMyCharacterInfo.Hide(true, null);
		}
		if (m_uiCharacterSelect != null)
		{
			m_uiCharacterSelect.Hide(true, null);
		}
		if (m_uiRanking != null)
		{
			m_uiRanking.Hide(true, null);
		}
		if (m_uiMission != null)
		{
			m_uiMission.Hide(null);
		}
		if (m_uiAchievement != null)
		{
			m_uiAchievement.Hide(null);
		}
		if (m_uiOption != null)
		{
			m_uiOption.Hide(null);
		}
		// The reward popup is created in Awake, so it is hidden only when it is actually showing.
		if (m_uiMissionReward != null && m_uiMissionReward.gameObject.activeSelf == true)
		{
			m_uiMissionReward.Hide();
		}
		// New marks are refreshed on every reset, so they follow mission state each time the menu
		// opens or closes.
		CheckNewMark();
	}

	private void ClickButtonShow()
	{
		// Presses are ignored while the game forbids state changes or while the time scale is 0,
		// for example after ShowIndicator has paused the game.
		if (InGameManager.instance.CanAccessState() == false)
			return;

		if (Time.timeScale == 0) { return; }

		// The floor label is refreshed on every press, open or close, from the current player's
		// floor.
		m_lbFloor.text = GetCurrPlayerInfo().m_CurFloor + " " + CDataManager.m_LocalText["floor"];

		IsShowing = !IsShowing;

		if (IsShowing == false)
		{
			// Tweening from the current local position lets a press during a running slide reverse
			// from wherever the panel is.
			PlayTweenPosition(m_tweenPosition, m_tfPanel.localPosition, PANEL_START_POS);
		}
		else
		{
			PlayTweenPosition(m_tweenPosition, m_tfPanel.localPosition, PANEL_END_POS);
		}
		// A negative x scale mirrors the arrow while the panel is open and restores it when
		// closed.
		m_tfArrow.localScale = new Vector3(IsShowing == true ? -1 : 1, 1, 1);

		// 케릭터 보관함일 경우
		if (STATE == eSTATE.CHARACTER_SELECT && m_uiCharacterSelect != null)
		{
			// With the character-select window open, its camera view is passed false while the
			// panel is open and true when it closes.
			m_uiCharacterSelect.SetCameraView(!IsShowing) ;
		}
	}

	/// <summary>
	/// Table callback for building a row; the real index becomes the state, e.g. real index 2 gives
	/// RANKING and 6 gives MAX. A component is added and registered only when the row object has
	/// none yet, so a rebuilt row reuses it.
	/// </summary>
	private void InitContentMenu(GameObject _go, int _nWrapIndex, int _nRealIndex)
	{
		eSTATE eState = (eSTATE)((byte)_nRealIndex + 1);
		UI_Menu_Contents uiContents = _go.GetComponent<UI_Menu_Contents>();
		if (uiContents == null)
		{
			uiContents = _go.AddComponent<UI_Menu_Contents>();
			m_uiMenuContents.Add(eState, uiContents);
		}
		if(_nRealIndex < m_MenuTextLists.Count)
		{
			// Rows alternate white and gray by real index, and the row matching the open state
			// starts selected.
			uiContents.Set(STATE == eState ? true : false, (_nRealIndex % 2 == 0 ? Color.white : Color.gray), m_MenuTextLists[_nRealIndex].en, m_MenuTextLists[_nRealIndex].kr, () =>
			{
				// Clicks on the blank MAX row, or on any state outside the NONE to MAX range, do
				// nothing.
				if (eState <= eSTATE.NONE || eState >= eSTATE.MAX)
					return;

				bool hide = true;

				if (hide == true)
				{
					SetState(eState);
				}
			});
		}
	}

	/// <summary> 각 UI 숨김 </summary>
	private void HideUIComponent(eSTATE _estate)
	{
		// Closes the window that belongs to the given state; NONE and MAX match no case and reach
		// only the shared steps below.
		switch (_estate)
		{
			case eSTATE.CHARACTER_INFO:
			{
				if (m_uiMyCharacterInfo != null)
				{
					m_uiMyCharacterInfo.Hide(true);
				}
				break;
			}
			case eSTATE.CHARACTER_SELECT:
			{
				if (m_uiCharacterSelect != null)
				{
					m_uiCharacterSelect.Hide(true);
				}
				break;
			}
			case eSTATE.RANKING:
			{
				if (m_uiRanking != null)
				{
					m_uiRanking.Hide(false);
				}
				break;
			}
			case eSTATE.MISSION:
			{
				if (m_uiMission != null)
				{
					m_uiMission.Hide();
				}
				break;
			}
			case eSTATE.ACHIEVEMENT:
			{
				if (m_uiAchievement != null)
				{
					m_uiAchievement.Hide();
				}
				break;
			}
			case eSTATE.OPTION:
			{
				if (m_uiOption != null)
				{
					m_uiOption.Hide();
				}
				break;
			}
		}
		// Deselecting the row and releasing loaded character objects happen for every state, NONE
		// included.
		if(m_uiMenuContents.ContainsKey(_estate))
		{
			m_uiMenuContents[_estate].IsSelect = false;
		}
		if (m_uiCharacterSelect != null) m_uiCharacterSelect.RemoveLoadedCharObj();
	}

	private void CheckNewMark()
	{
		// All marks are switched off first and then turned on from MissionManager, so a mark
		// disappears once no mission of that kind is new. The show-button icon lights for new
		// daily, normal or achievement missions. Row marks are set only for rows already built.
		m_goNewIcon.SetActive(false);

		if (m_uiMenuContents.ContainsKey(eSTATE.MISSION))
			m_uiMenuContents[eSTATE.MISSION].IsNew = false;

		if (m_uiMenuContents.ContainsKey(eSTATE.ACHIEVEMENT))
			m_uiMenuContents[eSTATE.ACHIEVEMENT].IsNew = false;

		if ( (MissionManager.instance.GetNewMark(eMISSION_TYPE.eDAILY) == true) ||
			 (MissionManager.instance.GetNewMark(eMISSION_TYPE.eNORMAL) == true))
		{
			m_goNewIcon.SetActive(true);

			if (m_uiMenuContents.ContainsKey(eSTATE.MISSION))
				m_uiMenuContents[eSTATE.MISSION].IsNew = true;
		}

		if (MissionManager.instance.GetNewMark(eMISSION_TYPE.eACHIEVEMENT) == true)
		{
			m_goNewIcon.SetActive(true);

			if (m_uiMenuContents.ContainsKey(eSTATE.ACHIEVEMENT))
				m_uiMenuContents[eSTATE.ACHIEVEMENT].IsNew = true;
		}
	}

	public void SetState(eSTATE _estate)
	{
		// In the game flow a state change is refused while the game denies access; outside that
		// flow there is no such guard.
		if (MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME && InGameManager.instance.CanAccessState() == false)
			return;

		// Selecting the open state again does nothing, so repeated clicks do not reopen a window.
		if (STATE == _estate)
			return;

		// The current window is hidden before the next is built, so switching rows replaces the
		// open window.
		HideUIComponent(STATE);

		switch (_estate)
		{
			case eSTATE.CHARACTER_INFO:
			{
				if (m_uiMyCharacterInfo == null)
				{
					m_uiMyCharacterInfo = (UI_MyCharacterInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.MyCharacterInfo);
				}
				// Each window's close callback calls SetState(NONE), which hides the window
				// through HideUIComponent and clears the row selection.
				m_uiMyCharacterInfo.Show(() =>
				{
					SetState(eSTATE.NONE);
				});
				break;
			}
			case eSTATE.CHARACTER_SELECT:
			{
				InGameManager.instance.SetSimpleCharacterInfo(InGameManager.eGAME_SAVE_STATE.NONE);
				if (m_uiCharacterSelect == null)
				{
					m_uiCharacterSelect = (UI_CharacterSelect)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.CharacterSelect);
				}
				m_uiCharacterSelect.Show(() =>
				{
					SetState(eSTATE.NONE);
				});
				break;
			}
			case eSTATE.RANKING:
			{
				// Ranking only sends a request here. The window itself is shown by SetRanking or
				// showRanking, while STATE already reads RANKING.
				NetworkManager.instance.networkSender.SendStageRanking();
				break;
			}
			case eSTATE.MISSION:
			{
				if (m_uiMission == null)
				{
					m_uiMission = (UI_Mission)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Mission);
				}
				m_uiMission.Show(() =>
				{
					SetState(eSTATE.NONE);
				});
				break;
			}
			case eSTATE.ACHIEVEMENT:
			{
				if (m_uiAchievement == null)
				{
					m_uiAchievement = (UI_Achievement)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Achievement);
				}
				m_uiAchievement.Show(() =>
				{
					SetState(eSTATE.NONE);
				});
				break;
			}
			case eSTATE.OPTION:
			{
				if (m_uiOption == null)
				{
					m_uiOption = (UI_Option)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Option);
				}
				m_uiOption.Show(() =>
				{
					SetState(eSTATE.NONE);
				});
				break;
			}
		}
		// STATE is set after the switch. A state outside the valid range leaves NONE with no row
		// selected; a valid one also marks its row selected if that row is built.
		STATE = eSTATE.NONE;
		if (_estate > eSTATE.NONE && _estate < eSTATE.MAX)
		{
			STATE = _estate;
			if (m_uiMenuContents.ContainsKey(_estate))
			{
				m_uiMenuContents[_estate].IsSelect = true;
			}
		}
	}

	#region 랭킹
	/// <summary> 서버에서 받은 My Ranking 데이터를 저장후 랭킹창 띄움  </summary>
	public void SetRanking(int myRankIndex)
	{
		// The ranking window is created on first use. SetMyRanking_Info runs before Show so the
		// window reads the prepared ranker list and m_MyRankers.
		if (m_uiRanking == null)
		{
			m_uiRanking = (UI_Ranking)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Ranking);
		}

		SetMyRanking_Info(myRankIndex);

		m_uiRanking.Show(() =>
		{
			SetState(eSTATE.NONE);
		});
	}

	/// <summary> 0: 상위, -1: 대충, (1~N): 실제 순위 </summary>
	private void SetMyRanking_Info(long myRankIndex)
	{
		// 집계인원 안에 없을 경우 세팅
		if (myRankIndex == -1 )
		{
			// For -1 a ranker entry for the player is built from the player's name and best floor
			// plus the grade and counts of the first group entry. It is appended so sorting places
			// it among the others. This needs at least one entry in m_CurGroupRankers.
			InGameManager.instance.m_MyRankers.floor = PlayerManager.instance.playerInfoList[0].m_MaxFloor;
			InGameManager.instance.m_MyRankers.grade_name = InGameManager.instance.m_CurGroupRankers[0].grade_name;
			InGameManager.instance.m_MyRankers.grade_number = InGameManager.instance.m_CurGroupRankers[0].grade_number;
			InGameManager.instance.m_MyRankers.name = PlayerManager.instance.playerInfoList[0].strName;
			InGameManager.instance.m_MyRankers.rank = -1;		// 상위에 있으면 0
			InGameManager.instance.m_MyRankers.total_rankers_count = InGameManager.instance.m_CurGroupRankers[0].total_rankers_count;
			InGameManager.instance.m_MyRankers.up_rankers_count = InGameManager.instance.m_CurGroupRankers[0].up_rankers_count;
			InGameManager.instance.m_CurGroupRankers.Add(InGameManager.instance.m_MyRankers);
		}
		// 집계인원 안에 있을 경우 닉네임만 바꿔줌
		else
		{
			// Otherwise myRankIndex is used directly as a list index, so 0 names the first entry,
			// and only the name is replaced.
			InGameManager.instance.m_CurGroupRankers[(int)myRankIndex].name = PlayerManager.instance.playerInfoList[0].strName;
		}

		// 층수 기준 정렬
		InGameManager.instance.m_CurGroupRankers.Sort(NetworkManager.instance.networkReceiver.GetSortedByFloor);

		// After sorting, the first entry whose floor equals the player's best floor is taken as
		// the player's: its rank becomes its position plus one and m_MyRankers points at it. When
		// no floor matches, m_MyRankers is left as it was.
		for (int i = 0; i < InGameManager.instance.m_CurGroupRankers.Count; ++i)
		{
			// 내 층수 기력과 같은 OBJ를 찾은뒤
			if (PlayerManager.instance.playerInfoList[0].m_MaxFloor == InGameManager.instance.m_CurGroupRankers[i].floor)
			{
				// For -1 the matched entry also gets the player's name and floor, and borrows its
				// total and up counts from a neighbour: the next entry, or the previous one when
				// it is last, or itself when it is alone. E.g. with 5 entries and a match at index
				// 4, counts come from index 3 and rank is 5.
				if(myRankIndex == -1)
				{
					// 자신의 층수가 집계구간에서 최하위인 경우 
					if ((InGameManager.instance.m_CurGroupRankers.Count - 1) == i)
					{
						// 집계구간의 인원이 1명인 경우( 1위인 경우 ) 
						if (InGameManager.instance.m_CurGroupRankers.Count == 1)
						{
							InGameManager.instance.m_CurGroupRankers[i].name = PlayerManager.instance.playerInfoList[0].strName;
							InGameManager.instance.m_CurGroupRankers[i].floor = PlayerManager.instance.playerInfoList[0].m_MaxFloor;
							InGameManager.instance.m_CurGroupRankers[i].total_rankers_count = InGameManager.instance.m_CurGroupRankers[i].total_rankers_count;
							InGameManager.instance.m_CurGroupRankers[i].up_rankers_count = InGameManager.instance.m_CurGroupRankers[i].up_rankers_count;
							InGameManager.instance.m_MyRankers = InGameManager.instance.m_CurGroupRankers[i];
							InGameManager.instance.m_CurGroupRankers[i].rank = (i + 1);
						}
						// 2명 이상인 경우
						else
						{
							InGameManager.instance.m_CurGroupRankers[i].name = PlayerManager.instance.playerInfoList[0].strName;
							InGameManager.instance.m_CurGroupRankers[i].floor = PlayerManager.instance.playerInfoList[0].m_MaxFloor;
							InGameManager.instance.m_CurGroupRankers[i].total_rankers_count = InGameManager.instance.m_CurGroupRankers[i - 1].total_rankers_count;
							InGameManager.instance.m_CurGroupRankers[i].up_rankers_count = InGameManager.instance.m_CurGroupRankers[i - 1].up_rankers_count;
							InGameManager.instance.m_MyRankers = InGameManager.instance.m_CurGroupRankers[i];
							InGameManager.instance.m_CurGroupRankers[i].rank = (i + 1);
						}
					}
					// 자신의 층수가 집계구간에서 최하위는 아닌 경우
					else
					{
						InGameManager.instance.m_CurGroupRankers[i].name = PlayerManager.instance.playerInfoList[0].strName;
						InGameManager.instance.m_CurGroupRankers[i].floor = PlayerManager.instance.playerInfoList[0].m_MaxFloor;
						InGameManager.instance.m_CurGroupRankers[i].total_rankers_count = InGameManager.instance.m_CurGroupRankers[i + 1].total_rankers_count;
						InGameManager.instance.m_CurGroupRankers[i].up_rankers_count = InGameManager.instance.m_CurGroupRankers[i + 1].up_rankers_count;
						InGameManager.instance.m_MyRankers = InGameManager.instance.m_CurGroupRankers[i];
						InGameManager.instance.m_CurGroupRankers[i].rank = (i + 1);
					}
				}
				else
				{
					InGameManager.instance.m_CurGroupRankers[i].rank = (int)(i + 1);
					InGameManager.instance.m_MyRankers = InGameManager.instance.m_CurGroupRankers[i];
				}

				break;
			}
		}
		// For -1, when the player's entry did not end up last, the final list entry is removed;
		// e.g. with 6 entries and rank 3 the entry at index 5 goes, while a rank equal to the
		// count keeps all.
		if ((myRankIndex == -1) && (InGameManager.instance.m_MyRankers.rank != InGameManager.instance.m_CurGroupRankers.Count))
		{
			InGameManager.instance.m_CurGroupRankers.RemoveAt(InGameManager.instance.m_CurGroupRankers.Count -1);
		}

		// 그룹별 도달층수 기록용 컬럼에 넣는 코드
		int myFloor_area_max = (int)InGameManager.instance.m_GroupRankers[(int)InGameManager.instance.m_MyRankers.grade_number].floor_area_max;
		int currFloor = PlayerManager.instance.playerInfoList[0].m_MaxFloor;
		if (currFloor >= myFloor_area_max)
		{
			InGameManager.instance.m_GroupRankers[(int)InGameManager.instance.m_MyRankers.grade_number].floor_area_max = PlayerManager.instance.playerInfoList[0].m_MaxFloor;
		}
	}

	/// <summary> 랭킹창을 띄울때 사용  </summary>
	public void showRanking(blame_messages.RankerInfo myInfo)
	{
		// Unlike SetRanking, this takes the player's ranker info as given and does no sorting or
		// list editing.
		if (m_uiRanking == null)
		{
			m_uiRanking = (UI_Ranking)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Ranking);
		}
		InGameManager.instance.m_MyRankers = myInfo;

		m_uiRanking.Show(() =>
		{
			SetState(eSTATE.NONE);
		});
	}
	#endregion

	public void Show()
	{
		Clear();
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		// Hide resets through Clear but leaves the object active; only Show changes activation.
		Clear();
	}

	public void CancelCheckDailyInvoke()
	{
		// Stops the daily check; a later resume from pause restarts it, since OnApplicationPause
		// then finds no invoke scheduled.
		CancelInvoke("CheckDaily");
	}

	public static void ChangeLayersRecursively(Transform _obj, int _layer)
	{
		// Sets the layer on this object and, depth first, on every descendant.
		_obj.gameObject.layer = _layer;

		foreach (Transform obj in _obj)
		{
			ChangeLayersRecursively(obj, _layer);
		}
	}

	/// <summary>
	/// Formats seconds as localized text. Zero or less gives "0". A day or more shows whole days
	/// only, e.g. 90000 s gives 1 day. Under an hour gives minutes, e.g. 125 s gives 2 minute 5 sec
	/// with _isSec. Otherwise it gives hours and minutes, e.g. 3725 s gives 1 hour 2 minute, plus 5
	/// sec with _isSec.
	/// </summary>
	public static string SecToStrTime(long _t, bool _isSec = false)
	{
		if (_t <= 0)
			return "0";

		long nAbs = _t;
		long hour = nAbs / 3600;
		long min = (nAbs % 3600) / 60;
		long sec = nAbs % 60;

		if (hour >= 24)
		{
			return (hour / 24).ToString() + CDataManager.m_LocalText["day"];
		}
		else if (hour <= 0)
		{
			if (_isSec == true)
			{
				return min.ToString() + CDataManager.m_LocalText["minute"] + " " + sec.ToString() + CDataManager.m_LocalText["sec"];
			}
			return min.ToString() + CDataManager.m_LocalText["minute"];
		}
		else
		{
			if (_isSec == true)
			{
				return hour.ToString() + CDataManager.m_LocalText["hour"] + " " + min.ToString() + CDataManager.m_LocalText["minute"] + " " + sec.ToString() + CDataManager.m_LocalText["sec"];
			}
			return hour.ToString() + CDataManager.m_LocalText["hour"] + " " + min.ToString() + CDataManager.m_LocalText["minute"];
		}
	}
	/// <summary>
	/// Clock form with two-digit fields: 3725 gives 01:02:05, 125 gives 02:05, 45 gives 45, and
	/// zero or less gives 0.
	/// </summary>
	public static string SecToStrTimeClock(long _t)
	{
		if (_t <= 0)
			return "0";

		long nAbs = _t;
		long hour = nAbs / 3600;
		long min = (nAbs % 3600) / 60;
		long sec = nAbs % 60;

		if (hour > 0)
		{
			return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
		}
		else if (hour <= 0 && min > 0)
		{
			return string.Format("{0:D2}:{1:D2}", min, sec);
		}
		else
		{
			return sec.ToString();
		}
	}

	public static void PlayTweener(UITweener _tweener, EventDelegate.Callback _onFinish = null)
	{
		// Durations under 0.2 s are raised to 0.2 s; the finish callback replaces any earlier one,
		// and the tween restarts from its start value.
		if (_tweener.duration < 0.2f)
			_tweener.duration = 0.2f;

		EventDelegate.Set(_tweener.onFinished, _onFinish);
		_tweener.ResetToBeginning();
		_tweener.PlayForward();
	}
	public static void PlayTweenPosition(TweenPosition _tweener, EventDelegate.Callback _onFinish = null)
	{
		PlayTweener(_tweener, _onFinish);
	}
	/// <summary>
	/// Sets both endpoints and the duration before restarting, so each call plays a fresh forward
	/// tween from _from to _to, with the same 0.2 s minimum.
	/// </summary>
	public static void PlayTweenPosition(TweenPosition _tweener, Vector3 _from, Vector3 _to, EventDelegate.Callback _onFinish = null, float _duration = 0.2f)
	{
		if (_duration < 0.2f)
			_duration = 0.2f;

		EventDelegate.Set(_tweener.onFinished, _onFinish);

		_tweener.from = _from;
		_tweener.to = _to;

		_tweener.duration = _duration;
		_tweener.ResetToBeginning();
		_tweener.PlayForward();
	}
	public static void PlayTweenScale(TweenScale _tweener, EventDelegate.Callback _onFinish = null)
	{
		PlayTweener(_tweener, _onFinish);
	}
	/// <summary>
	/// Scale counterpart of the position overload, with the same 0.2 s minimum and callback
	/// replacement.
	/// </summary>
	public static void PlayTweenScale(TweenScale _tweener, Vector3 _from, Vector3 _to, EventDelegate.Callback _onFinish = null, float _duration = 0.2f)
	{
		if (_duration < 0.2f)
			_duration = 0.2f;

		EventDelegate.Set(_tweener.onFinished, _onFinish);

		_tweener.from = _from;
		_tweener.to = _to;

		_tweener.duration = _duration;
		_tweener.ResetToBeginning();
		_tweener.PlayForward();
	}
	public static void PlayTweenRotation(TweenRotation _tweener, EventDelegate.Callback _onFinish = null)
	{
		PlayTweener(_tweener, _onFinish);
	}
	/// <summary>
	/// Rotation counterpart of the position overload; endpoints are Euler angles passed straight to
	/// the tweener.
	/// </summary>
	public static void PlayTweenRotation(TweenRotation _tweener, Vector3 _from, Vector3 _to, EventDelegate.Callback _onFinish = null, float _duration = 0.2f)
	{
		if (_duration < 0.2f)
			_duration = 0.2f;

		EventDelegate.Set(_tweener.onFinished, _onFinish);

		_tweener.from = _from;
		_tweener.to = _to;

		_tweener.duration = _duration;
		_tweener.ResetToBeginning();
		_tweener.PlayForward();
	}

	/// <summary> The tweener of type T on the object (the prefab sets it up). </summary>
	public static T GetTweener<T>(Transform _obj) where T : UITweener
	{
		return _obj.GetComponent<T>();
	}
	/// <summary> Every tweener of type T on the object, in component order. </summary>
	public static T[] GetTweeners<T>(Transform _obj) where T : UITweener
	{
		// A blank placeholder (its prefab not shipped) gets the entry (0) and exit (1) tween that UI_Notice reads.
		while (_obj.GetComponents<T>().Length < 2) _obj.gameObject.AddComponent<T>();
		return _obj.GetComponents<T>();
	}

	public static void SetPosX(Transform _obj, float _x)
	{
		// Vector3 is a struct, so the position is copied, changed and assigned back; assigning
		// localPosition.x directly is not allowed.
		Vector3 vPos = _obj.localPosition;
		vPos.x = _x;
		_obj.localPosition = vPos;
	}

	#region Number
	/// <summary>
	/// Suffix per power of 1000: index 0 is blank, 1 is K, 2 is M, and so on. NumToUnitStr2 indexes
	/// it by how many times it divided by 1000.
	/// </summary>
	private static string[] STR_UNITS = { string.Empty, "K", "M", "B", "T", "aa", "bb", "cc", "dd", "ee", "ff", "gg", "hh", "ii", "jj", "kk", "ll", "mm", "oo", "pp", "qq", "rr", "ss", "tt", "uu", "vv", "ww", "xx", "yy", "zz" };
	public static string NumToUnitStr(int _num)
	{
		return NumToUnitStr((double)_num);
	}
	public static string NumToUnitStr(double _num)
	{
		// Negative values get a "- " prefix before the formatted absolute value, e.g. -12345 gives
		// - 12.3K.
		if (_num < 0)
		{
			string sz = NumToUnitStr2(_num * -1);
			return string.Format("{0}{1}", "- ", sz);
		}

		string result = NumToUnitStr2(_num);
		return result;
	}
	public static string NumToUnitStr(float _num)
	{
		// Going through the float's string keeps its short decimal form, so 0.1f becomes 0.1
		// rather than 0.100000001490116.
		string sz = _num.ToString();
		double db = double.Parse(sz);
		return NumToUnitStr(db);
	}
	public static string NumToUnitStr2(double _num)
	{
		string szResult = string.Empty;
		double dbR = 0;
		double dbQ = 0;
		int nUnitIdx = 0;
		int nFind = 0;
		uint unResult = 0;

		bool bAbs = false;
		string szAbs = string.Empty;

		if (_num < 0)
		{
			bAbs = true;
			_num *= -1;
		}

		// Below 10000 the whole number is shown without a suffix and the fraction is dropped, e.g.
		// 9999.7 gives 9999.
		if (_num < 10000)
		{
			unResult = (uint)_num;
			return unResult.ToString();
		}
		else
		{
			// From 10000 up the value is divided by 1000 until it is below 1000, with nUnitIdx
			// counting the divisions.
			dbR = _num / 1000;
			dbQ = _num % 1000;
			nUnitIdx = 1;
		}

		while (true)
		{
			if (dbR < 1000)
			{
				// The result keeps about three significant digits. 12345 gives 12.345, cut to
				// 12.3K; 10000 gives 10, padded to 10.0K. 5000000 gives 5, padded to 5.00M; 123456
				// gives 123.456, cut at the point to 123K. 1500000 gives 1.5, padded to 1.50M.
				szResult = dbR.ToString();
				nFind = szResult.IndexOf(".");

				if (nFind == -1)
				{
					if (szResult.Length == 1)
						szAbs = string.Format("{0}{1}{2}", szResult, ".00", STR_UNITS[nUnitIdx]);
					else if (szResult.Length == 2)
						szAbs = string.Format("{0}{1}{2}", szResult, ".0", STR_UNITS[nUnitIdx]);
					else
						szAbs = string.Format("{0}{1}", szResult, STR_UNITS[nUnitIdx]);
				}
				else if(nFind >= 3)
				{
					szAbs = string.Format("{0}{1}", szResult.Substring(0, 3), STR_UNITS[nUnitIdx]);
				}
				else
				{
					if (szResult.Length >= 4)
					{
						szAbs = string.Format("{0}{1}", szResult.Substring(0, 4), STR_UNITS[nUnitIdx]);
					}
					else
					{
						szAbs = string.Format("{0}{1}{2}", szResult, "0", STR_UNITS[nUnitIdx]);
					}
				}
				break;
			}
			dbR /= 1000;
			dbQ %= 1000;
			++nUnitIdx;
		}

		if (bAbs == true)
		{
			return string.Format("{0}{1}", "- ", szAbs);
		}
		return szAbs;
	}
	#endregion

	/// <summary>
	/// Maps potion kinds to codes 1 to 4 used as reward indexes; codes 1 to 3 match the potion
	/// sprites in GetRewardSpriteName, and any other kind gives 0.
	/// </summary>
	public static uint GetPotionID(PotionData.ePOTION_KIND _kind)
	{
		if (_kind == PotionData.ePOTION_KIND.HEAL)
			return 1;
		if (_kind == PotionData.ePOTION_KIND.ATTACK)
			return 2;
		if (_kind == PotionData.ePOTION_KIND.GAME_SPEED)
			return 3;
		if (_kind == PotionData.ePOTION_KIND.AUTO_SKILL){return 4;}
		return 0;
	}

	/// <summary>
	/// Routes each drop to AddRewards. Ad and plain variants of gold, coin and cash add the same
	/// way, with coin counted as AP. Unlisted drop types add nothing.
	/// </summary>
	public static void AddGoods(eDROP_TYPE _type, double _a)
	{
		switch (_type)
		{
		case eDROP_TYPE.GOLD:
		case eDROP_TYPE.GOLD_AD:
			AddRewards(eMISSION_REWARD_TYPE.eGOLD, 0, _a);
			break;
		case eDROP_TYPE.COIN:
		case eDROP_TYPE.COIN_AD:
			AddRewards(eMISSION_REWARD_TYPE.eAP, 0, _a);
			break;
		case eDROP_TYPE.CASH:
		case eDROP_TYPE.CASH_AD:
			AddRewards(eMISSION_REWARD_TYPE.eCASH, 0, _a);
			break;
		case eDROP_TYPE.POTION_HEAL:
			AddRewards(eMISSION_REWARD_TYPE.ePOTION, GetPotionID(PotionData.ePOTION_KIND.HEAL), _a);
			break;
		case eDROP_TYPE.POTION_ATTACK:
			AddRewards(eMISSION_REWARD_TYPE.ePOTION, GetPotionID(PotionData.ePOTION_KIND.ATTACK), _a);
			break;
		case eDROP_TYPE.POTION_GAME_SPD:
			AddRewards(eMISSION_REWARD_TYPE.ePOTION, GetPotionID(PotionData.ePOTION_KIND.GAME_SPEED), _a);
			break;
		default:
			return;
		}

	}
	/// <summary>
	/// Currency rewards go to UserManager and potions to PlayerManager, with the amount cast to
	/// uint; item and gacha rewards add nothing here.
	/// </summary>
	public static void AddRewards(eMISSION_REWARD_TYPE _type, uint _index, double _a)
	{
		switch (_type)
		{
			case eMISSION_REWARD_TYPE.eGOLD:
				UserManager.instance.SetGoods(RewardType.eGOLD, _a);
				break;
			case eMISSION_REWARD_TYPE.eAP:
				UserManager.instance.SetGoods(RewardType.eAP, _a);
				break;
			case eMISSION_REWARD_TYPE.eCASH:
				UserManager.instance.SetGoods(RewardType.eCASH, _a);
				break;
			case eMISSION_REWARD_TYPE.eITEM:
			{
				break;
			}
			case eMISSION_REWARD_TYPE.eGACHA:
			{
				break;
			}
			case eMISSION_REWARD_TYPE.ePOTION:
				PlayerManager.instance.AddPotion((int)_index, (uint)_a);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Unmatched PvP reward types fall back to gold.
	/// </summary>
	public static eMISSION_REWARD_TYPE GetMissionRewardType(ePVP_REWARD_TYPE _type)
	{
		switch (_type)
		{
			case ePVP_REWARD_TYPE.eCASH: { return eMISSION_REWARD_TYPE.eCASH; }
			case ePVP_REWARD_TYPE.eGOLD: { return eMISSION_REWARD_TYPE.eGOLD; }
			case ePVP_REWARD_TYPE.eGACHA: { return eMISSION_REWARD_TYPE.eGACHA; }
			case ePVP_REWARD_TYPE.eITEM: { return eMISSION_REWARD_TYPE.eITEM; }
		}
		return eMISSION_REWARD_TYPE.eGOLD;
	}

	/// <summary>
	/// Potion names come straight from the catalog dictionary's indexer, so _reward_idx must be a
	/// known potion code; item, gacha and other types give an empty string.
	/// </summary>
	public static string GetGoodsName(eMISSION_REWARD_TYPE _reward_Type, uint _reward_idx = 0)
	{
		switch (_reward_Type)
		{
			case eMISSION_REWARD_TYPE.eGOLD:
				return UserManager.instance.GetGoodsName(RewardType.eGOLD);
			case eMISSION_REWARD_TYPE.eAP:
				return UserManager.instance.GetGoodsName(RewardType.eAP);
			case eMISSION_REWARD_TYPE.eCASH:
				return UserManager.instance.GetGoodsName(RewardType.eCASH);
			case eMISSION_REWARD_TYPE.eITEM:
				break;
			case eMISSION_REWARD_TYPE.eGACHA:
				break;
			case eMISSION_REWARD_TYPE.ePOTION:  
				return CDataManager.m_PotionDataDic[_reward_idx].PotionNameId;
			default:
				break;
		}
		return string.Empty;
	}

	/// <summary>
	/// Potion codes 1 to 3 have their own sprites; code 4 and the other types fall through to
	/// icon_etc.
	/// </summary>
	public static string GetRewardSpriteName(eMISSION_REWARD_TYPE _reward_Type, uint _reward_idx = 0)
	{
		switch (_reward_Type)
		{
			case eMISSION_REWARD_TYPE.eGOLD:
				return "icon_gold";
			case eMISSION_REWARD_TYPE.eAP:
				return "icon_coin";
			case eMISSION_REWARD_TYPE.eCASH:
				return "icon_cash";
			case eMISSION_REWARD_TYPE.eGACHA:
				break;
			case eMISSION_REWARD_TYPE.eITEM:
				break;
			case eMISSION_REWARD_TYPE.ePOTION:
				switch (_reward_idx)
				{
					case 1:
						return "potion_hp";
					case 2:
						return "potion_power";
					case 3:
						return "potion_speed";
				}
				break;
			default:
				break;
		}
		return "icon_etc";
	}

	public static PlayerInfo GetCurrPlayerInfo()
	{
		return PlayerManager.instance.m_PlayerInfo[0];
	}

	public static PotionData GetPotionData(uint _code)
	{
		// Returns null for an unknown code rather than throwing.
		if (CDataManager.m_PotionDataDic.ContainsKey(_code) == true)
		{
			return CDataManager.m_PotionDataDic[_code];
		}
		return null;
	}

	public static Dictionary<int, PotionData> GetUserPotionData()
	{
		// When the player has no potion dictionary, a new empty one is returned but not stored on
		// the player, so entries added to it are not kept.
		Dictionary<int, PotionData> dicUserPotionData = GetCurrPlayerInfo().myPotionDic;
		if (dicUserPotionData == null)
			dicUserPotionData = new Dictionary<int, PotionData>();

		return dicUserPotionData;
	}

	public static PotionData GetUserPotionData(int _code)
	{
		Dictionary<int, PotionData> dicUserPotionData = GetUserPotionData();

		// Merges catalog and saved data. An unknown code is added straight from the catalog (null
		// if the catalog lacks it too). A known code takes the catalog object, copies the saved
		// count and start time onto it and stores it back, so the returned entry is the catalog's
		// own PotionData object.
		if (dicUserPotionData.ContainsKey(_code) == false)
			dicUserPotionData.Add(_code, GetPotionData((uint)_code));
		else
		{
			PotionData userPotionData = dicUserPotionData[_code];
			PotionData gameDataPotionData = GetPotionData((uint)_code);

			gameDataPotionData.PotionCount = userPotionData.PotionCount;
			gameDataPotionData.StartTime = userPotionData.StartTime;
			dicUserPotionData[_code] = gameDataPotionData;
		}
		return dicUserPotionData[_code];
	}

	public static void SetUserPotionData(int _code, PotionData _data)
	{
		Dictionary<int, PotionData> dicUserPotionData = GetUserPotionData();

		if (dicUserPotionData.ContainsKey(_code) == false)
			dicUserPotionData.Add(_code, _data);
		else
		{
			dicUserPotionData[_code] = _data;
		}
		// Every change is written to the local database at once.
		LocalDBManager.instance.PutPotionLocalDB();
	}

	public static long GetUserPotionRemainTime(int _code)
	{
		// Remaining cooldown in seconds from CurrTime and the saved start ticks; e.g. a 300 s
		// cooldown started 120 s ago returns 180. Once it has run out, the start time is reset to
		// 0 and saved, and 0 is returned, as it is when no cooldown is running.
		long tTicks = CurrTime;
		PotionData userPotionData = GetUserPotionData(_code);
		if (userPotionData != null)
		{
			long tTotalCoolTime = (long)userPotionData.PotionCoolTime;
			if (userPotionData.StartTime > 0)
			{
				long tPassTime = TicksToSec(tTicks - userPotionData.StartTime);
				if (tPassTime < tTotalCoolTime)
				{
					return tTotalCoolTime - tPassTime;
				}
				else
				{
					userPotionData.StartTime = 0;
					SetUserPotionData(_code, userPotionData);
				}
			}
		}
		return 0;
	}

	private static ShopData GetShopData(uint _code)
	{
		// Linear search over the shop catalog by Index; null when absent.
		for (int i = 0; i < CDataManager.ShopDatas.Count; ++i)
		{
			if (CDataManager.ShopDatas[i].Index == _code)
			{
				return CDataManager.ShopDatas[i];
			}
		}
		return null;
	}

	private static Dictionary<int, ShopData> GetUserShopData()
	{
		// Same rule as the potion dictionary: a missing purchase dictionary yields an empty one
		// that is not stored.
		Dictionary<int, ShopData> dicUserShopData = GetCurrPlayerInfo().myShopPurchaseDic;
		if (dicUserShopData == null)
			dicUserShopData = new Dictionary<int, ShopData>();

		return dicUserShopData;
	}

	/// <summary>
	/// Collects the saved shop entries of one item type in dictionary order, skipping null values.
	/// </summary>
	public static List<ShopData> GetUserShopData(ShopData.eNITEM_TYPE _type)
	{
		List<ShopData> datas = new List<ShopData>();
		Dictionary<int, ShopData> dicUserShopData = GetUserShopData();
		
		Dictionary<int, ShopData>.Enumerator iter = dicUserShopData.GetEnumerator();
		while(iter.MoveNext())
		{
			var data = iter.Current.Value;
			if (data == null) { continue; }
			if (_type == data.ItemType)
			{
				datas.Add(data);
			}
		}
		return datas;
	}

	public static ShopData GetUserShopData(int _code)
	{
		Dictionary<int, ShopData> dicUserShopData = GetUserShopData();

		// As in the potion version, the catalog object replaces the saved one after Level and
		// StartTime are copied onto it. An unknown code is first added from the catalog, so that
		// copy is onto itself. Both lookups need the code to exist in ShopDatas.
		if (dicUserShopData.ContainsKey(_code) == false)
			dicUserShopData.Add(_code, GetShopData((uint)_code));

		ShopData userShopData = dicUserShopData[_code];
		ShopData gameDataShopData = GetShopData((uint)_code);

		gameDataShopData.Level = userShopData.Level;
		gameDataShopData.StartTime = userShopData.StartTime;

		// 스펠북의 경우 서버에서 받는 정보 가지고로드
		PlayerInfo currPlayerInfo = GetCurrPlayerInfo();
		// A purchase time received from the server, in seconds since 1970, overrides the saved
		// start time after conversion to local ticks.
		if(currPlayerInfo.purchasedShopInfoDic != null && currPlayerInfo.purchasedShopInfoDic.ContainsKey((int)userShopData.Index) == true)
		{
			gameDataShopData.StartTime = ServerTimeToTicks(currPlayerInfo.purchasedShopInfoDic[(int)userShopData.Index]);
		}

		dicUserShopData[_code] = gameDataShopData;
		
		return dicUserShopData[_code];
	}

	public static void SetUserShopData(int _code, ShopData _data)
	{
		Dictionary<int, ShopData> dicUserShopData = GetUserShopData();

		if (dicUserShopData.ContainsKey(_code) == false)
			dicUserShopData.Add(_code, _data);
		else
		{
			dicUserShopData[_code] = _data;
		}
		LocalDBManager.instance.PutMyShopLocalDB();
	}

	public static long TicksToSec(long _ticks)
	{
		// DateTime ticks are 100 ns, so 10,000,000 ticks give 1 s; the cast drops fractions, e.g.
		// 25,000,000 gives 2.
		return (long)(new TimeSpan(_ticks)).TotalSeconds;
	}

	/// <summary>
	/// Scans every saved entry of the type that has a start time and whose ItemValue names a
	/// potion. The outputs come from the last one still cooling, in dictionary order. Time is read
	/// from DateTime.Now, not CurrTime.
	/// </summary>
	public static bool GetShopDataCoolTimeInfo(ShopData.eNITEM_TYPE _type, out long _remain, out long _cool)
	{
		_remain = 0;
		_cool = 0;
		List<ShopData> userDatas = GetUserShopData(_type);
		for(int i = 0;i < userDatas.Count; ++i)
		{
			ShopData userData = userDatas[i];
			if(_type == userData.ItemType && userData.StartTime > 0)
			{
				PotionData data = GetPotionData(userData.ItemValue);
				if(data != null)
				{
					long tTicks = DateTime.Now.Ticks;
					long tTotalCoolTime = (long)data.PotionCoolTime;
					// A start time in the future restarts the cooldown from now with its full
					// length.
					if(userData.StartTime <= tTicks)
					{
						long tPassTime = TicksToSec(tTicks - userData.StartTime);

						if (tPassTime < tTotalCoolTime)
						{
							_remain = tTotalCoolTime - tPassTime;
							_cool = tTotalCoolTime;
						}
						else
						{
							// An expired cooldown is cleared and saved, leaving the outputs as
							// they were.
							userData.StartTime = 0;
							SetUserShopData((int)userData.Index, userData);
						}
					}
					else
					{
						_remain = tTotalCoolTime;
						_cool = tTotalCoolTime;
						userData.StartTime = tTicks;
						SetUserShopData((int)userData.Index, userData);
					}
				}
			}
		}
		// True only when some entry is still cooling.
		if (_remain > 0 && _cool > 0)
		{
			return true;
		}
		return false;
	}

	public static bool CheckEnoughAdsView()
	{
		// Shows a not-enough-ads popup and returns false when the ads manager reports that no ad
		// can be viewed.
		if (SOLVITIX.AdsMgr.Instance.IsEnableViewAds == false)
		{
			ShowPopupOK(CDataManager.m_LocalText["not_enough_ads"]);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sums the level bonus of every saved stat item with the given stat type; stat types outside
	/// the four handled add nothing, and an empty list gives 0.
	/// </summary>
	public static float GetUserSpellBookEffValue(ShopData.eSTAT_TYPE _stat_type)
	{
		float effvalue = 0.0f;
		List<ShopData> userDatas = GetUserShopData(ShopData.eNITEM_TYPE.STAT_ITEM);

		for (int i = 0; i < userDatas.Count; ++i)
		{
			if (userDatas[i].StatType == _stat_type)
			{
				if (_stat_type == ShopData.eSTAT_TYPE.ATTACK_VALUE)
				{
					effvalue += SpellBookLvUpFactorData.GetAttackRatio(userDatas[i].Level, true);
				}
				else if (_stat_type == ShopData.eSTAT_TYPE.DEFENSE_VALUE)
				{
					effvalue += SpellBookLvUpFactorData.GetDefenseRatio(userDatas[i].Level, true);
				}
				else if (_stat_type == ShopData.eSTAT_TYPE.RATE_GAINGOLD)
				{
					effvalue += SpellBookLvUpFactorData.GetGoldBonus(userDatas[i].Level, true);
				}
				else if (_stat_type == ShopData.eSTAT_TYPE.RATE_GAINCOIN)
				{
					effvalue += SpellBookLvUpFactorData.GetMedalBonus(userDatas[i].Level, true);
				}
			}
		}
		return effvalue;
	}

	/// <summary>
	/// True only when _tick2 is later and on a later calendar date; year, month, then day are
	/// compared in turn. E.g. 23:59 and 00:01 the next day give true; two times on one date give
	/// false.
	/// </summary>
	public static bool IsOverDay(long _tick1, long _tick2)
	{
		if (_tick1 < _tick2)
		{
			DateTime dtTick1 = new DateTime(_tick1);
			DateTime dtTick2 = new DateTime(_tick2);

			if (dtTick2.Year > dtTick1.Year)
				return true;
			if (dtTick2.Month > dtTick1.Month)
				return true;
			if (dtTick2.Day > dtTick1.Day)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Highest level-up price among equipped items of sub kinds 1 to 10. Each sub kind must be a
	/// key of m_dicItems since the indexer is used; null items are skipped, and 0 comes back when
	/// none is equipped.
	/// </summary>
	public static double GetEquipUpgradePriceMax()
	{
		PlayerInfo player_info = GetCurrPlayerInfo();
		int nView = 1;
		int nMax = 10;
		double dbPrice = 0;
		double dbP = 0;

		for (int i = nView; i <= nMax; ++i)
		{
			ItemData item_data = player_info.curEquipItems.m_dicItems[(ItemData.eITEM_SUB_KIND)i];
			if (item_data == null) { continue; }
			dbP = InGameItemManager.instance.GetLevelUpPrice(item_data);
			if (dbP > dbPrice) { dbPrice = dbP; }
		}
		return dbPrice;
	}

	/// <summary>
	/// Checks one currency: cash against UserManager, gold and coin against the current player. A
	/// shortfall shows a popup and returns false; other cost types always pass.
	/// </summary>
	public static bool IsEnoughGoods(ShopData.eNCOST_TYPE _cost_type, long _cost)
	{
		PlayerInfo player_info = GetCurrPlayerInfo();
		if (_cost_type == ShopData.eNCOST_TYPE.CASH && UserManager.instance.cash < _cost)
		{
			ShowPopupOK(CDataManager.m_LocalText["not_enough_gem"]);
			return false;
		}

		if (_cost_type == ShopData.eNCOST_TYPE.GOLD && player_info.gold < _cost)
		{
			ShowPopupOK(CDataManager.m_LocalText["not_enough_gold"]);
			return false;
		}

		else if (_cost_type == ShopData.eNCOST_TYPE.COIN && player_info.coin < _cost)
		{
			ShowPopupOK(CDataManager.m_LocalText["not_enough_coin"]);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Same checks as IsEnoughGoods, except that lacking cash offers a button that opens the cash
	/// tab of the shop.
	/// </summary>
	public static bool IsLackhCheckGoods(ShopData.eNCOST_TYPE _cost_type, long _cost)
	{
		PlayerInfo player_info = GetCurrPlayerInfo();
		if (_cost_type == ShopData.eNCOST_TYPE.CASH && UserManager.instance.cash < _cost)
		{
			PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"], () =>
			{
				GotoShop(UI_Shop.eSTATE.CASH);
			}, false);
			return false;
		}

		if (_cost_type == ShopData.eNCOST_TYPE.GOLD && player_info.gold < _cost)
		{
			ShowPopupOK(CDataManager.m_LocalText["not_enough_gold"]);
			return false;
		}

		else if (_cost_type == ShopData.eNCOST_TYPE.COIN && player_info.coin < _cost)
		{
			ShowPopupOK(CDataManager.m_LocalText["not_enough_coin"]);
			return false;
		}
		return true;
	}

	public static void GotoShop(UI_Shop.eSTATE state)
	{
		// 강화 포인트 부족 팝업에서 상점 가기시에 
		InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;

		// Outside the fight the shop opens with no slow time.
		bool bInGame = MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME;

		// A hidden shop is opened on the requested tab, first closing the inventory during the
		// game and slowing time only then; an open shop just switches tab.
		if (InGameManager.instance.m_uiShop.gameObject.activeSelf == false)
		{
			if (bInGame && InGameManager.instance.m_uiInven.GetActiveInventory() == true)
				InGameManager.instance.m_uiInven.SetActiveInventory(false);

			InGameManager.instance.m_uiShop.Show(state);
			if (bInGame)
				InGameManager.instance.SlowTimeScale(true);
		}
		else
		{
			InGameManager.instance.m_uiShop.SetState(state);
		}
		// bFromDeath is cleared on every call, whether the shop was opened or only switched tab.
		InGameManager.instance.m_uiShop.bFromDeath = false;
	}

	public static void ShowPopupOK(string _msg, System.Action _callback = null)
	{		
		PopupManager.instance.ShowPopupOneButton(_msg, CDataManager.m_LocalText["ok"], () =>
		{
			if (_callback != null)
				_callback();
		}, true);
	}
	public static void ShowPopupTwoButton(string _title, string _msg, string _btLeft, string _btRight, System.Action _clickLeft = null, System.Action _clickRight = null)
	{
		// The title is passed last, after both click handlers; null handlers are wrapped so the
		// popup always receives a callable action.
		PopupManager.instance.ShowPopupTwoButton(_msg, _btLeft, _btRight, () =>
		{
			if (_clickLeft != null)
				_clickLeft();
		},
		() =>
		{
			if (_clickRight != null)
				_clickRight();
		}, _title);
	}

	public static void ShowIndicator()
	{
		// During the tutorial, at floor 10 with no rebirth or at floor 1 after one rebirth, and
		// with m_FoorStepInStep above 1, the indicator is shown without pausing time.
		if (TutorialManager.instance.m_CompleteTutoria == false)
		{
			if ((PlayerManager.instance.playerInfoList[0].m_CurFloor == 10 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0)
				|| (PlayerManager.instance.playerInfoList[0].m_CurFloor == 1 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 1))
			{
				if (TutorialManager.instance.m_FoorStepInStep > 1)
				{
					{
						if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Indicator) == null)
						{
							UI_Indicator uiIndicator = (UI_Indicator)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
							uiIndicator.Show();
						}
						return;
					}
				}
			}
		}
		
		// Otherwise the running time scale is saved, skipping 0 so a second call cannot overwrite
		// it, and the game is paused before the indicator appears; an existing indicator is not
		// created twice.
		if (Time.timeScale > 0)
		{
			m_fPrevTimeScale = Time.timeScale;
		}
		Time.timeScale = 0.0f;

		if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Indicator) == null)
		{
			UI_Indicator uiIndicator = (UI_Indicator)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
			uiIndicator.Show();
		}
	}

	/// <summary>
	/// Uses the same tutorial test as ShowIndicator. Either path only deletes the indicator and
	/// leaves Time.timeScale unchanged; the earlier speed stays in m_fPrevTimeScale.
	/// </summary>
	public static void HideIndicator()
	{
		if (TutorialManager.instance.m_CompleteTutoria == false)
		{
			if ((PlayerManager.instance.playerInfoList[0].m_CurFloor == 10 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0)
				|| (PlayerManager.instance.playerInfoList[0].m_CurFloor == 1 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 1))
			{
				if (TutorialManager.instance.m_FoorStepInStep > 1)
				{
					{
						SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
						return;
					}
				}
			}
		}

		if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Indicator) == null)
		{
			return;
		}
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
	}

	public static void RefreshMissionAchievement()
	{
		// The lobby opens the mission window as a scene of its own, outside the menu.
		if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.Mission && SceneManager.instance.GetCurrentScene() != null)
			SceneManager.instance.GetCurrentScene().GetComponent<UI_Mission>().RefreshContents();

		// With no menu alive, only the mission scene window above is refreshed.
		if (m_Inst == null) { return; }

		// Only the open one of the two windows is refreshed, but new marks are recomputed in any
		// case.
		if (m_Inst.STATE == eSTATE.MISSION && m_Inst.m_uiMission != null)
		{
			m_Inst.m_uiMission.RefreshContents();
		}
		else if (m_Inst.STATE == eSTATE.ACHIEVEMENT && m_Inst.m_uiAchievement != null)
		{
			m_Inst.m_uiAchievement.RefreshContents();
		}
		m_Inst.CheckNewMark();
	}

	public static long GetUserShopDataPriceMinStatItem()
	{
		// Lowest cost among saved stat items, taken from UI_Shop.GetShopDataCost; 0 when there are
		// none.
		List<ShopData> _listShopData = GetUserShopData(ShopData.eNITEM_TYPE.STAT_ITEM);

		long nCost = 0, nPrice = 0;

		if (_listShopData != null && _listShopData.Count > 0)
		{
			nCost = UI_Shop.GetShopDataCost(_listShopData[0]);
			nPrice = nCost;

			for (int i = 1; i < _listShopData.Count; ++i)
			{
				nCost = UI_Shop.GetShopDataCost(_listShopData[i]);
				if (nCost < nPrice) { nPrice = nCost; }
			}
		}
		return nPrice;
	}

	public static long ServerTimeToTicks(long _t)
	{
		// Converts seconds since 1970 to local-time ticks. The built DateTime has Unspecified
		// kind, which ToLocalTime treats as UTC, e.g. 86400 is 2 January 1970 00:00 UTC shifted to
		// the device's zone.
		DateTime epoch = (new DateTime(1970, 01, 01, 0, 0, 0)).AddSeconds(_t);
		return epoch.ToLocalTime().Ticks;
	}
}
