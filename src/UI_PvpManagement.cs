/*
 * Runs the PvP lobby screen. It shows day points, league and friend rank, accumulated score and a
 * streak-reward gauge, lists league and friend rankings in two tabs, and offers battle-start and
 * reward buttons. Awake finds the widgets, wires the buttons and tabs, asks the server for the PvP
 * ranking list and reapplies any PvpInfoRepl received earlier. Replies come back through Init for
 * the player's PvP info and through SetRanking for the rankings. Both keep their data in static
 * fields, so it is still there when the screen is opened again. Update redraws the time left until
 * ArenaManager.RemainTime.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UI_PvpManagement : BaseScene {

	public enum eTAB
	{
		LEAGUE,
		FRIEND,
	}

	private UILabel m_lbRemainTime;

	private UIToggle m_tgLeagueRanking;
	private UIToggle m_tgFriendRanking;
	private UI_PvpLeagueLayer m_LeagueLayer;
	private UI_PvpFriendLayer m_FriendLayer;
    private UILabel m_LbLeagueNone;
    private UILabel m_LbFriendsNone;

    private static DateTime m_dtResetTime = new DateTime();
	private DateTime m_dtSetting;
	/// <summary>
	/// Holds the seconds part last drawn; Update rewrites the label only when the seconds part
	/// differs from it.
	/// </summary>
	private int m_nTime;

	private UIButton m_btStart;
	private UIButton m_btGetReward;

	private UILabel m_lbMyWinningStreak; 	// 나의 연승횟수
	private UILabel m_lbMyRank;				// 현재 리그
	private UILabel m_lbAccumulateScore; 	// 누적 포인트
	private UILabel m_lbMyFriendRanking; 	// 친구내 랭킹


	private UIButton m_btWinningStreak; 	// 연승보상 받기 버튼
	private UIButton m_btDayRewardView;

	private UILabel m_lbCurReward; 		// 연승보상 프로그래스 바
	
	/// <summary>
	/// These are static, so rankings and info from an earlier visit are still set when Awake runs
	/// again.
	/// </summary>
	private static List<blame_messages.RankingInfo> m_leagueRankings = null;
    private static List<blame_messages.RankingInfo> m_FriendRankings = null;
    private static blame_messages.PvpInfoRepl m_info = null;

	private int m_MyRankInFriend;

	// Use this for initialization
	void Awake () 
	{
		// UI Top
		SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.BackButton);
		SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.TopInfo);
		UtilManager.instance.SetTicketPointUI (eTICKETPOINT_STATE.eVIEW_CP);
		// UI
		m_lbRemainTime = transform.Find ("UI_Right/UI_RemainTime/Lb_RemainTime").GetComponent<UILabel> ();
		m_MyRankInFriend = -1;
        
		// InitInfo and InitButtons must run before Init below, because Init writes the cached
		// labels and toggles the start, reward, streak and day-view buttons. InitLayer must run
		// before any SetRanking reply arrives.
		InitInfo ();
        
		InitButtons ();
		InitLayer ();
		InitTab ();
        // DateTime is a value type, so this keeps a copy. A later change to
        // ArenaManager.RemainTime is not seen until Awake runs again.
        m_dtSetting = ArenaManager.instance.RemainTime;

        Debug.Log("PVP MANAGEMENT curTime = " + (DateTime.Now - m_dtResetTime).Minutes);
        // The reply comes back through SetRanking, which fills both layers and shows the current
        // tab.
        NetworkManager.instance.networkSender.SendRankingList(blame_messages.RankType.PVP);     // pvp 랭킹 정보 요청. 

		// PVP 인포 받으면서 갱신
        if (null != m_info)
	    {
            // The cached reply is applied at once, so the labels show the last known values
            // without waiting for new data.
            Init(m_info);
        }

		eGAMEMODE eRaidMode = eGAMEMODE.ePVP;

		// Opening this screen clears the PvP new mark on the current character if it is set.
		if( true == UserManager.instance.m_CurPlayingCharInfo.GetModeNewMark(eRaidMode))
		{
            UserManager.instance.m_CurPlayingCharInfo.SetModeNewMark(eRaidMode, false);
		}
	}

	void Update()
	{
		// Because m_nTime starts at 0, the label changes at most about once per second. Hours,
		// minutes and seconds are padded to two digits, e.g. 1 day 3 h 5 min 9 s shows as 1, 03,
		// 05, 09.
		TimeSpan remainTime = m_dtSetting - DateTime.Now;
		if (remainTime.Seconds != m_nTime) 
		{
			m_nTime = remainTime.Seconds;
			
			string remainTimeText = string.Format ("초기화까지 남은시간 : {0}일 {1}시간 {2}분 {3}초", remainTime.Days, remainTime.Hours.ToString ("00"), remainTime.Minutes.ToString ("00"), remainTime.Seconds.ToString ("00"));
			m_lbRemainTime.text = remainTimeText;
		}
	}

	/// <summary>
	/// Stores the reply in the static m_info, so the next Awake can reuse it. Day points are read
	/// from the reply only when daypointSpecified is set; then they are also saved to the character
	/// and the streak reward is refreshed. Otherwise the character's saved pvpDayPoint is shown and
	/// the gauge is left untouched. For day points, rank, score and friend rank, a value of zero or
	/// less shows a dash, e.g. current_rank 0 shows "- 위".
	/// </summary>
	public void Init(blame_messages.PvpInfoRepl info)
	{
        m_info = info;

        if (info.daypointSpecified)     // 데이포인트 체크 
        {
            if (info.daypoint > 0)
                m_lbMyWinningStreak.text = info.daypoint + " 점";
            else
                m_lbMyWinningStreak.text = "- 점";

            UserManager.instance.m_CurPlayingCharInfo.pvpDayPoint = info.daypoint;

            SetReward(info.dayrewardstep, info.daypoint);
        }
        
        else
        {
            if(UserManager.instance.m_CurPlayingCharInfo.pvpDayPoint > 0)
                m_lbMyWinningStreak.text = UserManager.instance.m_CurPlayingCharInfo.pvpDayPoint + " 점";
            else
                m_lbMyWinningStreak.text = "- 점";
        }
            
        if (info.current_rank > 0)      // 현재 리그
            m_lbMyRank.text = info.current_rank + " 위";
        else
            m_lbMyRank.text = "- 위";
        
        if (info.score > 0)              // 누적 포인트
            m_lbAccumulateScore.text = info.score + " 점";
        else
            m_lbAccumulateScore.text = "- 점";

        if (info.current_rank_friend > 0)  // 친구 랭킹
            m_lbMyFriendRanking.text = info.current_rank_friend + " 위";
        else
            m_lbMyFriendRanking.text = "- 위";
        

        // Exactly one of the weekly-reward button and the battle-start button is visible, and the
        // start button appears only when is_week_reward is true.
        if (false == info.is_week_reward)       // 주간보상을 봤는가 체크. 
        {
            m_btGetReward.gameObject.SetActive(true);
            m_btStart.gameObject.SetActive(false);
        }
        else
        {
            m_btGetReward.gameObject.SetActive(false);
            m_btStart.gameObject.SetActive(true);
        }
	}

    // The league and the friends' rankings fill their layers; the chosen tab (the league's at first) shows.
    public void SetRanking(blame_messages.RankingListRepl message)
    {
        m_leagueRankings = message.rankings;
        m_FriendRankings = message.friend_rankings;
        m_LeagueLayer.Init(m_leagueRankings);
        m_FriendLayer.Init(m_FriendRankings);
        ChangeTab(m_tgFriendRanking.value ? eTAB.FRIEND : eTAB.LEAGUE, true);
    }

	#region " 초기화 "

	// *******************************************************************
	//	InitInfo - 정보 초기화
	// *******************************************************************
    void InitInfo()
    {
		// 연승횟수
		m_lbMyWinningStreak = transform.Find ("UI_Right/UI_WinningStreakCount/Lb_WinningStreak").GetComponent<UILabel> ();
		// 현재리그
		m_lbMyRank = transform.Find ("UI_Right/UI_CurrentLeagueRanking/Lb_CurrentLeague").GetComponent <UILabel>();
		// 누적포인트
		m_lbAccumulateScore = transform.Find ("UI_Right/UI_AccumulateScore/Lb_AccumulateScore").GetComponent <UILabel>();
		// 리그 챔피언
		UILabel lbChampionName = transform.Find ("UI_Right/Lb_ChampionName").GetComponent <UILabel>();
		UILabel lbChampionLevel = transform.Find ("UI_Right/Lb_ChampionLevel").GetComponent <UILabel>();

		// The champion labels show the current character's own name and level, not a value from
		// any ranking reply.
		lbChampionName.text = UserManager.instance.m_CurPlayingCharInfo.playerInfo.strName;
		lbChampionLevel.text = UserManager.instance.m_CurPlayingCharInfo.playerInfo.level.ToString();

		// 승리보상 시스템	
		m_lbCurReward = transform.FindChild ("UI_Right/UI_CurRewardCon/Lb_CurReward").GetComponent <UILabel>();

		// 친구랭킹
		m_lbMyFriendRanking = transform.Find ("UI_Right/UI_FriendRanking/Lb_FriendRanking").GetComponent<UILabel> ();
    }

    void InitLayer()
    {
        // The layer scripts are added at runtime to the UI_Table objects, so each Awake attaches
        // new instances; SetRanking fills them later.
        m_LeagueLayer = transform.Find("UI_Left/UI_PvpLeagueLayer/UI_Table").gameObject.AddComponent<UI_PvpLeagueLayer>();
        m_FriendLayer = transform.Find("UI_Left/UI_PvpFriendLayer/UI_Table").gameObject.AddComponent<UI_PvpFriendLayer>();

        m_LbLeagueNone = transform.FindChild("UI_Left/UI_PvpLeagueLayer/Lb_None").GetComponent<UILabel>();
        m_LbFriendsNone = transform.FindChild("UI_Left/UI_PvpFriendLayer/Lb_None").GetComponent<UILabel>();

        // Both empty-list labels start hidden. ChangeTab shows the one for the chosen tab when its
        // list has no entries.
        m_LbLeagueNone.gameObject.SetActive(false);
        m_LbFriendsNone.gameObject.SetActive(false);
    }

	void InitButtons()
	{
		// 전투시작
		m_btStart = transform.Find ("UI_Right/Bt_BattleStart").GetComponent<UIButton> ();
		// EventDelegate.Set replaces any existing onClick handlers, so each button runs only the
		// delegate set here.
		EventDelegate.Set(m_btStart.onClick, delegate(){
			ClickBattleStart();
		});

		// 주간보상 보기
		UIButton btReward = transform.Find("UI_Right/Bt_RankingReward").GetComponent<UIButton>();
		EventDelegate.Set(btReward.onClick, delegate () {
			ClickRankingReward();
		});

		// 연승보상 선물보기
		m_btWinningStreak = transform.Find ("UI_Right/Bt_WinningStreakReward").GetComponent<UIButton> ();
		EventDelegate.Set (m_btWinningStreak.onClick, delegate() {
			ClickWinningStreakReward();
		});
		// The streak-claim and day-reward-view buttons start hidden. SetReward shows one of them
		// once Init receives day points.
		m_btWinningStreak.gameObject.SetActive (false);

		// 누적 연승 횟수 보기.
		m_btDayRewardView = transform.Find ("UI_Right/Bt_DayRewardView").GetComponent<UIButton> ();
		EventDelegate.Set (m_btDayRewardView.onClick, delegate() {
			ClickDayRewardView();
		});
		m_btDayRewardView.gameObject.SetActive (false);

		// 주간보상 받기
		m_btGetReward = transform.Find ("UI_Right/Bt_GetReward").GetComponent<UIButton> ();
		EventDelegate.Set(m_btGetReward.onClick, delegate () {
			ClickGetReward();
		});
	}
	
	void InitTab()
	{
		m_tgLeagueRanking = transform.Find ("Tg_LeagueRanking").GetComponent<UIToggle> ();
		// UIToggle raises onChange both when a toggle turns on and when it turns off. That is why
		// each handler passes the toggle's value and ChangeTab ignores the false call.
		EventDelegate.Add (m_tgLeagueRanking.onChange, delegate() 
		{
			ChangeTab (eTAB.LEAGUE, m_tgLeagueRanking.value);
		});
		
		m_tgFriendRanking = transform.Find ("Tg_FriendRanking").GetComponent<UIToggle> ();
		EventDelegate.Add (m_tgFriendRanking.onChange, delegate() 
		{
			ChangeTab (eTAB.FRIEND, m_tgFriendRanking.value);
		});
	}

	#endregion

	#region " 이벤트 "

	void ChangeTab(eTAB eCurrentTab, bool bActive)
	{
		// A tab switch triggers both toggles' handlers, and only the call with bActive true
		// redraws. Both layers are hidden first. The chosen layer is then shown if its list has
		// entries, otherwise its empty label is, and the other tab's empty label is hidden.
		if (true == bActive) {
			m_LeagueLayer.gameObject.SetActive (false);
            m_FriendLayer.gameObject.SetActive(false);
			switch (eCurrentTab)
            {
				case eTAB.LEAGUE:
                    m_LbFriendsNone.gameObject.SetActive(false);
                    // Reading Count here throws if the static list is still null (no ranking reply yet).
                    if (0 < m_leagueRankings.Count)
                    {
                        m_LeagueLayer.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_LbLeagueNone.gameObject.SetActive(true);
                    }
					break;
				case eTAB.FRIEND:
                    m_LbLeagueNone.gameObject.SetActive(false);
                    if (0 < m_FriendRankings.Count)
                    {
                        m_FriendLayer.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_LbFriendsNone.gameObject.SetActive(true);
                    }
					break;
			}
        }
	}

	// 연승 달성으로 얻은 보상 갯수
	void SetReward(long step, long point)
	{
		// 누적 포인트가 받을 수 있는 보상 이상.
		// 불가피하게 point 변경.
		if(point >= CDataManager.pvp_StreakRewardInfo[(int)step].streakPoint)
		{
			Debug.Log ("pvpManagement.SetReward");
			// Once point reaches the threshold of the reward entry at index step, the claim button
			// replaces the view button. For example, with a threshold of 50, point 50 shows the
			// claim button and point 49 shows the view button.
			m_btDayRewardView.gameObject.SetActive(false);
			m_btWinningStreak.gameObject.SetActive(true);
		}
		else
		{
			m_btDayRewardView.gameObject.SetActive(true);
			m_btWinningStreak.gameObject.SetActive(false);
		}

		// The label and gauge use the character's pvpDayPoint, which Init sets to the same day
		// points just before calling this. For example, 30 against a threshold of 50 shows "30/50"
		// and a fill of 0.6.
		m_lbCurReward.text = string.Format("{0}/{1}", UserManager.instance.m_CurPlayingCharInfo.pvpDayPoint,CDataManager.pvp_StreakRewardInfo[(int)step].streakPoint);

		UISprite spGauge = transform.FindChild("UI_Right/UI_CurRewardCon/Slider/Sp_Gauge").GetComponent<UISprite>();
		spGauge.fillAmount = (float)(UserManager.instance.m_CurPlayingCharInfo.pvpDayPoint) / (float)CDataManager.pvp_StreakRewardInfo[(int)step].streakPoint;
	}
	
	// The game goes into PvP and joins the PvP dungeon's room, as the in-game request does once saved.
	void ClickBattleStart()
	{
		// The selected mode, game mode and dungeon ID are set before sending, and the join request
		// is built from RaidManager.dungeonID. For PvP that ID is a fixed value here.
		RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.PVP;
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_PVP);
		RaidManager.instance.dungeonID = 20010;
		NetworkManager.instance.networkSender.SendJoinMulti(RaidManager.instance.dungeonID, blame_messages.MultiMode.REAL);
	}

	void ClickRecordView()
	{
		Debug.Log ("RecordViewClick");
	}

	// 주간보상 챙겨보기
	void ClickRankingReward()
	{
		// 주간 보상 담고있는 팝업
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.WeeklyRewardInfo);
	}

	// 연승보상 챙겨보기
	void ClickWinningStreakReward()
	{
		// 연승 보상 요청
        NetworkManager.instance.networkSender.SendMultiDayRewardReq(blame_messages.MultiMode.PVP);
	}

	// 누적 연승 횟수 보기
	void ClickDayRewardView()
	{
		SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.DailyStreakRewardInfo);
	}
	// 보상 받기
	void ClickGetReward()
	{
		// 보상받기
		NetworkManager.instance.networkSender.SendReceiveWeekRewardReq (blame_messages.RankType.PVP);
	}

	/// <summary>
	///  캐쉬 입장 확인
	/// </summary>
	/// <param name="mData">Map data.</param>
	void ConfirmEnterByCash(MapData mData)
	{
		// The ticket price is read from the restriction table at index 0. With enough cash, a PvP
		// ticket purchase is requested. Otherwise the open two-button popup is closed first, and a
		// new one offers to go to the shop with ClickGoShop as its callback.
		int nEnterTicketCash = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetPP_ADD_CASH(0);

        // 캐쉬가 있을 시
        if (nEnterTicketCash <= UserManager.instance.cash)
        {
            // 티켓 요청

            NetworkManager.instance.networkSender.SendPurchaseMultiTicket(blame_messages.MultiMode.PVP);
        }
        // 캐쉬 상점으로 이동
        else
        {
            PopupManager.instance.PopupTwoButtonClose();
			PopupManager.instance.ShowPopupTwoButtonSec(
				"소지 [2fc7e2]루비[-]가 부족합니다.\n" +
				"상점으로 이동하여 [2fc7e2]루비[-]를 구입 하시겠습니까?"
			,CDataManager.m_LocalText["cancel"],CDataManager.m_LocalText["ok"], null, new EventDelegate.Callback(delegate { ClickGoShop();}),string.Empty);
        }
    }
    
    void ClickGoShop()
    {
		// If the shop is already open, this only switches it to the cash tab instead of calling
		// Show again.
		if (false == InGameManager.instance.m_uiShop.gameObject.activeSelf) {
			InGameManager.instance.m_uiShop.Show (UI_Shop.eSTATE.CASH);
		} else {
			InGameManager.instance.m_uiShop.SetState (UI_Shop.eSTATE.CASH);
		}
    }

    #endregion
}
