/*
 * Drives the free-fight lobby screen. Awake finds the labels, buttons, ranking layers and tabs,
 * then asks the server for the free-fight ranking list and the player's free-fight info. The reply
 * messages go to SetRanking and Init, which fill the two ranking layers and the player's streak,
 * rank, score and reward widgets. The last info reply is kept in a static field, so a screen
 * opened again shows it at once, before the new reply arrives. Update redraws a countdown to
 * ArenaManager's RemainTime, and the buttons send start, reward and shop requests.
 */
using UnityEngine;
using System.Collections.Generic;

using blame_messages;

public class UI_FreeFightManagement : BaseScene
{
	public enum eTAB
	{
		ALL = 0,
		FRIEND,
	}

	private UILabel m_lbRemainTime;
	private UIToggle m_tgAllRanking;
	private UIToggle m_tgFriendRanking;

	private UI_FreeFightRankLayer m_AllRankLayer;
	private UI_FreeFightRankLayer m_FriendLayer;

	private System.DateTime m_dtSetting;
	private static System.DateTime m_dtResetTime = new System.DateTime();
	/// <summary>
	/// The seconds value drawn last; Update rebuilds the label only when it changes, so the text
	/// changes about once a second rather than every frame.
	/// </summary>
	private int m_nTime = 0;

	private UILabel m_lbMyWinningStreak;
	private UILabel m_lbMyAllRank;
	private UILabel m_lbMyFriendRank;
	private UILabel m_lbAccumulateScore;

	private UIButton m_btStart;
	private UIButton m_btGetReward;
	private UILabel m_lbCurReward;
	private UIButton m_btWinningStreak;
	private UIButton m_btDayRewardView;
	private UILabel m_LbLeagueNone;
	private UILabel m_LbFriendsNone;

	private static List<RankingInfo> m_rankings = null;
	private static List<RankingInfo> m_Friendrankings = null;
	/// <summary>
	/// These are static, so they outlive the screen; Awake reuses m_info from the previous visit.
	/// </summary>
	private static FreeFightInfoRepl m_info = null;
	void Awake()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);

		UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_LP);

		m_lbRemainTime = transform.Find("UI_RemainTime/Lb_RemainTime").GetComponent<UILabel>();

		// InitInfo and InitButtons must run before the Init call below, because Init writes to the
		// labels and buttons they look up.
		InitInfo();
		InitButtons();
		InitLayer();
		InitTab();

		// Copied once, so the countdown does not follow a later change to RemainTime.
		m_dtSetting = ArenaManager.instance.RemainTime;

		NetworkManager.instance.networkSender.SendRankingList(RankType.RankType_FreeFight);
		// The scores and ranks as they are now (after a fight, too); the reply fills this screen.
		NetworkManager.instance.networkSender.SendFreeFightInfo();

		// On the first visit m_info is null and the labels keep their prefab text until the reply
		// comes.
		if (m_info != null)
			Init(m_info);

		eGAMEMODE eGameMode = eGAMEMODE.eFREEFIGHT;
		// Opening this screen clears the free-fight mode's new mark if it is set.
		if (UserManager.instance.m_CurPlayingCharInfo.GetModeNewMark(eGameMode) == true)
			UserManager.instance.m_CurPlayingCharInfo.SetModeNewMark(eGameMode, false);
	}

	void Update()
	{
		// Example: 2 days, 3 h, 4 min and 5 s ahead gives the fields 2, "03", "04" and "05"; once
		// the moment has passed the fields go negative, e.g. "-05".
		System.TimeSpan time = m_dtSetting - System.DateTime.Now;
		if (time.Seconds != m_nTime)
		{
			m_nTime = time.Seconds;
			string strText = string.Format("초기화까지 남은시간 : {0}일 {1}시간 {2}분 {3}초",
				time.Days, time.Hours.ToString("00"),
				time.Minutes.ToString("00"), time.Seconds.ToString("00"));
			m_lbRemainTime.text = strText;
		}
	}

	public void Init( FreeFightInfoRepl info )
	{
		m_info = info;

		// Without daypoint, the stored freefightDayPoint is shown and SetReward is not called, so
		// the reward buttons keep their last state.
		if (info.daypointSpecified == true)
		{
			//연승보상값 갱신
			if (info.daypoint > 0)
				m_lbMyWinningStreak.text = info.daypoint + " 킬";
			else
				m_lbMyWinningStreak.text = "- 킬";
			// Must come before SetReward, whose label and gauge read freefightDayPoint rather than
			// the point argument.
			UserManager.instance.m_CurPlayingCharInfo.freefightDayPoint = info.daypoint;

			SetReward(info.dayrewardstep, info.daypoint);
		}
		else
			m_lbMyWinningStreak.text = UserManager.instance.m_CurPlayingCharInfo.freefightDayPoint + " 킬";

		//내 현재랭킹 갱신
		if (info.current_rank > 0)
			m_lbMyAllRank.text = info.current_rank + " 위";
		else
			m_lbMyAllRank.text = "- 위";

		//누적점수 (the free fight's end shows it too)
		ArenaManager.instance.FreeFightAccumulateScore = info.score;
		// A score of zero or less is shown as a dash.
		if (info.score > 0)
			m_lbAccumulateScore.text = info.score + " 킬";
		else
			m_lbAccumulateScore.text = "- 킬";
			
		//프렌드랭킹 갱신
		if (info.current_rank_friend > 0)
			m_lbMyFriendRank.text = info.current_rank_friend + " 위";
		else
			m_lbMyFriendRank.text = "- 위";

		//랭킹보상 받기 버튼
		if (info.is_week_reward == false)
		{
			// While is_week_reward is false, the claim button takes the place of the start button,
			// so no fight can start until an info reply arrives with it true.
			m_btGetReward.gameObject.SetActive(true);
			m_btStart.gameObject.SetActive(false);
		}
		else
		{
			m_btGetReward.gameObject.SetActive(false);
			m_btStart.gameObject.SetActive(true);
		}
	}

	// The whole ranking and the friends' fill their layers; the chosen tab (the whole one at first) shows.
	public void SetRanking( RankingListRepl message )
	{
		// Both lists are stored before ChangeTab, which reads their Count.
		m_rankings = message.rankings;
		m_Friendrankings = message.friend_rankings;
		m_AllRankLayer.Init(m_rankings);
		m_FriendLayer.Init(m_Friendrankings);
		// true forces a redraw of the tab that is selected now: the friend tab if its toggle is
		// on, else the whole ranking.
		ChangeTab(m_tgFriendRanking.value ? eTAB.FRIEND : eTAB.ALL, true);
	}

	private void InitTab()
	{
		m_tgAllRanking = transform.Find("Tg_LeagueRanking").GetComponent<UIToggle>();
		// onChange fires for both the toggle turning on and turning off; ChangeTab ignores the off
		// call, so only the newly chosen tab acts.
		EventDelegate.Add(m_tgAllRanking.onChange, () => ChangeTab(eTAB.ALL, m_tgAllRanking.value));
		
		m_tgFriendRanking = transform.Find("Tg_FriendRanking").GetComponent<UIToggle>();
		EventDelegate.Add(m_tgFriendRanking.onChange, () => ChangeTab(eTAB.FRIEND, m_tgFriendRanking.value));
	}

	private void InitButtons()
	{
		m_btStart = transform.Find("UI_Right/Bt_BattleStart").GetComponent<UIButton>();
		EventDelegate.Set(m_btStart.onClick, () => ClickBattleStart());

		UIButton btRankingReward = transform.Find("UI_Right/Bt_RankingReward").GetComponent<UIButton>();
		EventDelegate.Set(btRankingReward.onClick, () => RankingReward());

		m_btWinningStreak = transform.Find("UI_Right/Bt_WinningStreakReward").GetComponent<UIButton>();
		EventDelegate.Set(m_btWinningStreak.onClick, () => WinningStreakReward());

		m_btDayRewardView = transform.Find("UI_Right/Bt_DayRewardView").GetComponent<UIButton>();
		EventDelegate.Set(m_btDayRewardView.onClick, () => ClickDayRewardView());
		// Stays hidden until SetReward decides between it and the streak-reward button.
		m_btDayRewardView.gameObject.SetActive(false);

		m_btGetReward = transform.Find("UI_Right/Bt_GetReward").GetComponent<UIButton>();
		EventDelegate.Set(m_btGetReward.onClick, () => ClickGetReward());
	}

	private void InitLayer()
	{
		// Adding the layer component runs its Awake, which hides the row template.
		m_AllRankLayer = transform.Find("UI_Left/UI_FreeFightAllLayer/UI_Table").gameObject.AddComponent<UI_FreeFightRankLayer>();
		m_FriendLayer = transform.Find("UI_Left/UI_FreeFightFriendLayer/UI_Table").gameObject.AddComponent<UI_FreeFightRankLayer>();
		m_LbLeagueNone = transform.transform.FindChild("UI_Left/UI_FreeFightAllLayer/Lb_None").GetComponent<UILabel>();
		m_LbFriendsNone = transform.transform.FindChild("UI_Left/UI_FreeFightFriendLayer/Lb_None").GetComponent<UILabel>();
		// The "none" labels stay hidden until ChangeTab finds an empty list.
		m_LbLeagueNone.gameObject.SetActive(false);
		m_LbFriendsNone.gameObject.SetActive(false);
	}

	private void InitInfo()
	{
		m_lbMyWinningStreak = transform.Find("UI_Right/UI_WinningStreakCount/Lb_WinningStreak").GetComponent<UILabel>();
		m_lbMyAllRank = transform.Find("UI_Right/UI_CurrentLeagueRanking/Lb_CurrentLeague").GetComponent<UILabel>();
		m_lbMyFriendRank = transform.Find("UI_Right/UI_FriendRanking/Lb_FriendRanking").GetComponent<UILabel>();
		m_lbAccumulateScore = transform.Find("UI_Right/UI_AccumulateScore/Lb_AccumulateScore").GetComponent<UILabel>();

		UILabel lbChampionName = transform.Find("UI_Right/Lb_ChampionName").GetComponent<UILabel>();
		UILabel lbChampionLevel = transform.Find("UI_Right/Lb_ChampionLevel").GetComponent<UILabel>();

		lbChampionName.text = UserManager.instance.m_CurPlayingCharInfo.playerInfo.strName;
		lbChampionLevel.text = UserManager.instance.m_CurPlayingCharInfo.playerInfo.level.ToString();

		m_lbCurReward = transform.FindChild("UI_Right/UI_CurRewardCon/Lb_CurReward").GetComponent<UILabel>();
	}

	private void ChangeTab(eTAB eCurrentTab, bool bActive)
	{
		if (bActive == false) return;
		// Both layers are hidden first, then only the chosen tab's layer, or its "none" label when
		// its list is empty, is shown.
		m_AllRankLayer.gameObject.SetActive(false);
		m_FriendLayer.gameObject.SetActive(false);

		switch (eCurrentTab)
		{
			case eTAB.ALL:
				{
					m_LbFriendsNone.gameObject.SetActive(false);
					if(m_rankings.Count > 0)
						m_AllRankLayer.gameObject.SetActive(true);
					else
						m_LbLeagueNone.gameObject.SetActive(true);
				}
				break;
			case eTAB.FRIEND:
				{
					m_LbLeagueNone.gameObject.SetActive(false);
					if(m_Friendrankings.Count > 0)
						m_FriendLayer.gameObject.SetActive(true);
					else
						m_LbFriendsNone.gameObject.SetActive(true);
				}
				break;
		}
	}

	private void SetReward( long step, long point)
	{
		// Example: the step's streakPoint is 10; a point of 12 shows the claim button, and a point
		// of 7 shows the view button.
		if (CDataManager.freeFightRewardInfo[(int)step].streakPoint <= point)
		{
			//보상 주기 전
			Debug.Log("FreefightManagement.SetReward");
			m_btDayRewardView.gameObject.SetActive(false);
			m_btWinningStreak.gameObject.SetActive(true);
		}
		else
		{
			//보상 주기 후
			m_btDayRewardView.gameObject.SetActive(true);
			m_btWinningStreak.gameObject.SetActive(false);
		}

		// Shows the stored day point over the step's need, e.g. "7/10".
		m_lbCurReward.text = string.Format("{0}/{1}", UserManager.instance.m_CurPlayingCharInfo.freefightDayPoint, CDataManager.freeFightRewardInfo[(int)step].streakPoint);
		UISprite spGauge = transform.FindChild("UI_Right/UI_CurRewardCon/Slider/Sp_Gauge").GetComponent<UISprite>();
		// The float cast gives 7/10 = 0.7 rather than integer division's 0.
		spGauge.fillAmount = (float)UserManager.instance.m_CurPlayingCharInfo.freefightDayPoint / CDataManager.freeFightRewardInfo[(int)step].streakPoint;
	}

	// The game goes into the free fight and joins the free-fight dungeon's room; the PvP way puts the
	// other players and the map on the field (NetworkReceiver).
	private void ClickBattleStart()
	{
		// Mode and dungeon are set before the join request, which is sent with dungeonID.
		RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.PVP;
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_FREEFIGHT);
		RaidManager.instance.dungeonID = 20020;
		NetworkManager.instance.networkSender.SendJoinMulti(RaidManager.instance.dungeonID, MultiMode.MultiMode_Free);
	}

	private void RankingReward()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.WeeklyRewardInfo);
	}

	private void WinningStreakReward()
	{
		NetworkManager.instance.networkSender.SendMultiDayRewardReq(MultiMode.MultiMode_Free);
	}

	private void ClickDayRewardView()
	{
		//연승보상 볼수 있게 표기
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DailyStreakRewardInfo);
	}


	private void ClickGetReward()
	{
		NetworkManager.instance.networkSender.SendReceiveWeekRewardReq(RankType.RankType_FreeFight);
	}

	private void ConfirmEnterByCash(MapData mData)
	{
		// The price comes from the restriction table at index 0; with enough cash a ticket is
		// bought, otherwise a two-button popup offers the shop.
		int nNeedCash = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetFP_ADD_CASH(0);
		if (UserManager.instance.cash >= nNeedCash)
		{
			NetworkManager.instance.networkSender.SendPurchaseMultiTicket(MultiMode.MultiMode_Free);
		}
		else
		{
			PopupManager.instance.ShowPopupTwoButtonSec(
			"소지 [2fc7e2]루비[-]가 부족합니다.\n상점으로 이동하여 [2fc7e2]루비[-]를 구입 하시겠습니까?"
				, CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, () => ClickGoShop(), string.Empty);
		}
	}

	private void ClickGoShop()
	{
		// If the shop is hidden it is opened on the cash tab; if it is already open, only its tab
		// is switched.
		if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
		{
			InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.CASH);
		}
		else
		{
			InGameManager.instance.m_uiShop.SetState(UI_Shop.eSTATE.CASH);
		}
	}
}
