/*
 * Runs the ranking popup, which has two tabs: the player's own group list and the table of grades.
 * Awake caches the labels and tables under Panel, wires every button and hides the object. Show
 * reactivates it, keeps the close callback, opens the own-group tab, fills the My Info block and
 * scales the panel in from zero. Tab changes go through SetState, which refills one scroll table
 * from InGameManager data through InitContentMyGrade_Rank or InitContentGrade_Rank. Closing by
 * button or Escape first shuts the reward list panel if it is open, and hides this panel only
 * otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using blame_messages;

public class UI_Ranking : BaseUIComponent
{
    /// <summary>
    /// SetState acts only on MYGRADERANKING and GRADERANKING. MAX is the starting value of m_eSTATE
    /// and means no tab has been chosen yet.
    /// </summary>
    enum eSTATE : byte
    {
        GRADERANKING = 0,
        MYGRADERANKING,
        ZONE,
        NATION,
        MAX
    }

    /// <summary>
    /// Show hands this in, and Hide receives it when the player closes the panel, so the caller
    /// hears of the close only after the object is deactivated.
    /// </summary>
    System.Action m_onCallbackClose = null;

    TweenScale m_TweenScale;

    UIButton m_btTabMyGradeRanking;
    GameObject m_goActiveTabMyGradeRanking;
    UIButton m_btTabGradeRanking;
    GameObject m_goActiveTabGradeRanking;

    UISprite m_titleGradeIco;
    UILabel m_titleGradeName;

    ObteVex.KSTableUtil m_tableMyGradeRanking;
    UILabel m_lbRank;
    UILabel m_lbName;
    UILabel m_lbBestfloor;

    ObteVex.KSTableUtil m_tableGradeRanking;
    UILabel m_lbGrade;
    UILabel m_lbPeople_num;
    UILabel m_lbRate;
    UILabel m_lbGradeTopfloor;

    long m_nMyRank;
    UILabel m_lbMyrank;
    UILabel m_lbMyrankinfo;
    UILabel m_lbUprankinfo;
    UISprite m_spGrageIco;

    UI_Ranking.eSTATE m_eSTATE = UI_Ranking.eSTATE.MAX;

    private List<RankingInfo> m_RankingInfos = new List<RankingInfo>();
    /// <summary>
    /// Row components that the fill callbacks create lazily. They are kept so OnDestroy can destroy
    /// their GameObjects.
    /// </summary>
    private List<UI_Ranking_Contents> m_MyGradeRankingContents = new List<UI_Ranking_Contents>();
    private List<UI_Ranking_Contents> m_GradeRankingContents = new List<UI_Ranking_Contents>();

    UI_RankingRewardInfo m_uiRankingRewardInfo;

    void Awake()
    {
		Transform tf = transform.FindChild("Panel");
		Transform tfW = tf;
		Transform tfWrapContent;

		m_TweenScale = UI_Menu.GetTweener<TweenScale>(tf);
		
		// top menu bar
		UIButton btClose = tf.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, ClickClose);
		
		// UI_Tab
		// 내 그룹 랭킹
		tfW = tf.FindChild("UI_Tab/Tg_0");
		m_btTabMyGradeRanking = tfW.GetComponent<UIButton> ();
        EventDelegate.Set(m_btTabMyGradeRanking.onClick, delegate()
        {
            SetState(UI_Ranking.eSTATE.MYGRADERANKING);
        });
		// The On child is the tab's selected look; SetState hides both On children and then shows
		// the chosen one. Both labels get the same text, so the caption doesn't change with
		// selection.
		m_goActiveTabMyGradeRanking = tfW.FindChild("On").gameObject;
        tfW.FindChild("On/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["gradeTotalRank"];
        tfW.FindChild("Off/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["gradeTotalRank"];

        // 그룹표
		tfW = tf.FindChild("UI_Tab/Tg_1");
		m_btTabGradeRanking = tfW.GetComponent<UIButton>();
        EventDelegate.Set(m_btTabGradeRanking.onClick, delegate()
        {
            SetState(UI_Ranking.eSTATE.GRADERANKING);
        });
		m_goActiveTabGradeRanking = tfW.FindChild("On").gameObject;
        tfW.FindChild("On/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["gradetable"];
        tfW.FindChild("Off/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["gradetable"];

		// UI_Title
		tfW = tf.FindChild("Title");
		m_titleGradeIco  = tfW.FindChild("Sp_gradeIco").GetComponent<UISprite>();
		m_titleGradeName = tfW.FindChild("Lb_gradeName").GetComponent<UILabel>();

		// my grade rank
		tfW = tf.FindChild("UI_MyGradeRank/Tb_MyGradeRank");
		// The table component is added at runtime. Its parent holds the Header labels and is the
		// object SetState switches on and off to show this tab.
		m_tableMyGradeRanking = tfW.gameObject.AddComponent<ObteVex.KSTableUtil>();
		tfWrapContent = m_tableMyGradeRanking.transform.parent.transform;
		tfWrapContent.FindChild("Header/Lb_rank").GetComponent<UILabel>().text = CDataManager.m_LocalText["rank_index"];
		tfWrapContent.FindChild("Header/Lb_name").GetComponent<UILabel>().text = CDataManager.m_LocalText["name"];
		tfWrapContent.FindChild("Header/Lb_bestfloor").GetComponent<UILabel>().text = CDataManager.m_LocalText["top_floor"]; 

		// grade rank
		tfW = tf.FindChild("UI_GradeRanking/Tb_GradeRanking");
		m_tableGradeRanking = tfW.gameObject.AddComponent<ObteVex.KSTableUtil>();
		tfWrapContent = m_tableGradeRanking.transform.parent.transform;
		tfWrapContent.FindChild("Header/Lb_grade").GetComponent<UILabel>().text = CDataManager.m_LocalText["rank_grade"];
		tfWrapContent.FindChild("Header/Lb_people_num").GetComponent<UILabel>().text = CDataManager.m_LocalText["people_num"];
		tfWrapContent.FindChild("Header/Lb_rate").GetComponent<UILabel>().text = CDataManager.m_LocalText["rate"];
		tfWrapContent.FindChild("Header/Lb_gradeTopfloor").GetComponent<UILabel>().text = CDataManager.m_LocalText["top_floor"];

		// my info
		tfW = tf.FindChild("MyInfo");
		m_lbMyrank = tfW.FindChild("Lb_Myrank").GetComponent<UILabel>();
		m_lbMyrankinfo = tfW.FindChild("Lb_Myrankinfo").GetComponent<UILabel>();
		m_lbUprankinfo = tfW.FindChild("Lb_uprankinfo").GetComponent<UILabel>();
		m_spGrageIco = tfW.FindChild("Sp_gradeIco").GetComponent<UISprite>();
		EventDelegate.Set(tfW.FindChild("Bt_Recv").GetComponent<UIButton>().onClick, ClickRecv);
		EventDelegate.Set(tfW.FindChild("Bt_RewardList").GetComponent<UIButton>().onClick, ClickRewardList);

		// hide
		gameObject.SetActive(false);
	}

    void OnDestroy()
    {
        // Destroys each row GameObject that the fill callbacks registered, then drops the lists.
        // DestroyImmediate removes them within this call.
        if (m_RankingInfos != null)
        {
            m_RankingInfos.Clear();
        }
        m_RankingInfos = null;

        if (m_MyGradeRankingContents != null)
        {
            for (int i = 0; i < m_MyGradeRankingContents.Count; i++)
            {
                DestroyImmediate(m_MyGradeRankingContents[i].gameObject);
            }
        }
        m_MyGradeRankingContents = null;

        if (m_GradeRankingContents != null)
        {
            for (int i = 0; i < m_GradeRankingContents.Count; i++)
            {
                DestroyImmediate(m_GradeRankingContents[i].gameObject);
            }
        }
        m_GradeRankingContents = null;
    }

	// Update is called once per frame
	void Update () {
        // Escape takes the same path as the close button, so it closes the topmost layer first.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ClickClose();
		}
	}

    void ClickClose()
    {
        // When the reward list is showing, only it is closed, so one press removes one layer and a
        // second press hides this panel.
        if (m_uiRankingRewardInfo != null && m_uiRankingRewardInfo.gameObject.activeSelf)
        {
            m_uiRankingRewardInfo.ClickClose();
        }
        else
        {
            // A non-immediate Hide leaves the reward list panel alone; in this branch it is
            // already closed.
            Hide(false, m_onCallbackClose);
        }
    }	

    private void SetState(eSTATE _estate)
    {
		// The title is reset to the player's grade on every call, and the grade-table branch turns
		// it back off. Both highlights and both tables are hidden first so that only the chosen
		// tab's are shown afterwards.
		SetTitleMyGrade();
		m_goActiveTabGradeRanking.SetActive(false);
		m_goActiveTabMyGradeRanking.SetActive(false);
		m_tableGradeRanking.transform.parent.gameObject.SetActive(false);
		m_tableMyGradeRanking.transform.parent.gameObject.SetActive(false);
             
        Vector3 vLocalPos;

		switch (_estate)
        {
			case eSTATE.MYGRADERANKING:
                m_goActiveTabMyGradeRanking.SetActive(true);
                m_tableMyGradeRanking.transform.parent.gameObject.SetActive(true);
				m_tableMyGradeRanking.SetInit(InitContentMyGrade_Rank, InGameManager.instance.m_CurGroupRankers.Count);
				// Scroll target: y stays 143 while the player is in the top three; otherwise the
				// list is moved toward the player's row.
				vLocalPos = new Vector3(m_tableMyGradeRanking.WrapContent.transform.localPosition.x, 143f, m_tableMyGradeRanking.WrapContent.transform.localPosition.z);
				if (InGameManager.instance.m_MyRankers.rank > 3)
				{
					// With at least three rows below the player, scroll to the player's row, e.g.
					// rank 10 of 50 gives itemSize * 9. With fewer than seven rows in all, stay at
					// 143. Otherwise clamp near the end, e.g. rank 19 of 20 gives _nMin 13 and
					// itemSize * 13 + 143.
					if(InGameManager.instance.m_CurGroupRankers.Count - InGameManager.instance.m_MyRankers.rank >= 3)
						vLocalPos.y = m_tableMyGradeRanking.WrapContent.itemSize * (InGameManager.instance.m_MyRankers.rank-1);
					else if (InGameManager.instance.m_CurGroupRankers.Count < 7)
						vLocalPos.y = 143f;
					else
					{
						int _nMin = InGameManager.instance.m_CurGroupRankers.Count - 7;
						vLocalPos.y = m_tableMyGradeRanking.WrapContent.itemSize * _nMin + 143;
					}
				}
                SpringPanel.Begin(m_tableMyGradeRanking.Spring_Panel.gameObject, vLocalPos, 8f);
                m_tableMyGradeRanking.WrapContent.SortBasedOnScrollMovement();
				m_tableMyGradeRanking.WrapContent.SetInitPosition();
                m_tableMyGradeRanking.WrapContent.WrapContent();
                m_tableMyGradeRanking.WrapContent.InitChild();
				break;
			case eSTATE.GRADERANKING:
				// The grade table shows no title, so the icon and name that SetTitleMyGrade just
				// enabled are hidden again.
				m_titleGradeIco.gameObject.SetActive(false);
				m_titleGradeName.gameObject.SetActive(false);
				m_goActiveTabGradeRanking.SetActive(true);
                m_tableGradeRanking.transform.parent.gameObject.SetActive(true);
				m_tableGradeRanking.SetInit(InitContentGrade_Rank, InGameManager.instance.m_GroupRankers.Count);
				vLocalPos = new Vector3(m_tableGradeRanking.WrapContent.transform.localPosition.x, 143f, m_tableGradeRanking.WrapContent.transform.localPosition.z);
				// Same scroll rule as the own-group branch, keyed on grade_number and starting
				// above 2, e.g. grade 5 of 30 groups gives itemSize * 4.
				if (InGameManager.instance.m_MyRankers.grade_number > 2)
				{
					if (InGameManager.instance.m_GroupRankers.Count - InGameManager.instance.m_MyRankers.grade_number >= 3)
						vLocalPos.y = m_tableGradeRanking.WrapContent.itemSize * (InGameManager.instance.m_MyRankers.grade_number - 1);
					else if (InGameManager.instance.m_GroupRankers.Count < 7)
						vLocalPos.y = 143f;
					else
					{
						int _nMin = InGameManager.instance.m_GroupRankers.Count - 7;
						vLocalPos.y = m_tableGradeRanking.WrapContent.itemSize * _nMin + 143;
					}
				}
				SpringPanel.Begin(m_tableGradeRanking.Spring_Panel.gameObject, vLocalPos, 8f);
				m_tableGradeRanking.WrapContent.SortBasedOnScrollMovement();
				m_tableGradeRanking.WrapContent.SetInitPosition();
				m_tableGradeRanking.WrapContent.WrapContent();
				m_tableGradeRanking.WrapContent.InitChild();
                break;
          }

          // The tables above are rebuilt even when the tab is unchanged; this comparison only
          // skips storing the state again.
          if (m_eSTATE == _estate)
              return;

          m_eSTATE = _estate;
    }

	private void SetTitleMyGrade()
	{
		m_titleGradeIco.gameObject.SetActive(true);
		m_titleGradeName.gameObject.SetActive(true);
        m_titleGradeIco.spriteName = string.Format("f_rank_group_{0}", (int)InGameManager.instance.m_MyRankers.grade_number);
        m_titleGradeName.text = InGameManager.instance.m_MyRankers.grade_name;
	}

	private void SetMyInfo(RankerInfo myInfo)
	{
        m_spGrageIco.spriteName = string.Format("f_rank_group_{0}", (int)myInfo.grade_number);
        m_lbMyrank.text = string.Format("{0}{1}", myInfo.rank, CDataManager.m_LocalText["rank_order"]);

		// The share of players ranked above, as a percentage with three decimals, e.g. 5 of 200
		// gives 2.5, shown as 2.500. The divisor is cast to float so the division is done in
		// floating point.
		float _fRate = (float)(myInfo.up_rankers_count/ (float)myInfo.total_rankers_count);
        _fRate *= 100.0f;
        string _strRate = _fRate.ToString("N3");

		m_lbMyrankinfo.text = string.Format("{0} {1}%", CDataManager.m_LocalText["highrank"], _strRate);
		int _nFloor;
		// Outside grade 0, the label shows the floors left to the next grade, read from the entry
		// one below the grade number, e.g. grade 2 at floor 100 with entry 1's floor_area_min of
		// 120 shows 20.
		if (myInfo.grade_number != 0)
		{
            _nFloor = (int)InGameManager.instance.m_GroupRankers[(int)myInfo.grade_number-1].floor_area_min - (int)myInfo.floor;
            m_lbUprankinfo.text = string.Format("{0} {1}{2}", CDataManager.m_LocalText["next_grade"], _nFloor, CDataManager.m_LocalText["floor"]);
		}
		else if(myInfo.rank > 1)
		{
			// In grade 0, a player who isn't first is measured against entry 0's floor_area_max.
			// Rank 1 in grade 0 gets the top-floor message instead.
			_nFloor = (int)InGameManager.instance.m_GroupRankers[(int)myInfo.grade_number].floor_area_max - (int)myInfo.floor;
            m_lbUprankinfo.text = string.Format("{0} {1}{2}", CDataManager.m_LocalText["topFloorUntil"], _nFloor, CDataManager.m_LocalText["floor"]);
		}
        else
            m_lbUprankinfo.text = string.Format("{0}", CDataManager.m_LocalText["itisTopFloor"]);
	}

    void InitContentMyGrade_Rank(GameObject _go, int _nWrapIndex, int _nRealIndex)
    {
		// Rows are recycled, so the component is added and its labels are bound only the first
		// time a GameObject is filled; later calls just rewrite its text.
		UI_Ranking_Contents oItem = _go.GetComponent<UI_Ranking_Contents>();
        if (oItem == null)
        {
            oItem = _go.AddComponent<UI_Ranking_Contents>();
            oItem.InitMyGradeRank_Contents();
            m_MyGradeRankingContents.Add(oItem);
        }

		// The player's row is highlighted where the zero-based index equals rank - 1, e.g. rank 5
		// highlights index 4. The rank shown is the index plus one, not the entry's own rank
		// field.
		if (InGameManager.instance.m_MyRankers.rank - 1 == _nRealIndex)
            oItem.SetMyGradeRank(InGameManager.instance.m_CurGroupRankers[_nRealIndex], true, _nRealIndex + 1);
        else
            oItem.SetMyGradeRank(InGameManager.instance.m_CurGroupRankers[_nRealIndex], false, _nRealIndex + 1);
    }

	void InitContentGrade_Rank(GameObject _go, int _nWrapIndex, int _nRealIndex)
	{
		UI_Ranking_Contents oItem = _go.GetComponent<UI_Ranking_Contents>();
		if (oItem == null)
		{
			oItem = _go.AddComponent<UI_Ranking_Contents>();
            oItem.InitGradeRank_Contents();
			m_MyGradeRankingContents.Add(oItem);
		}

		// The highlighted row is the one whose index equals grade_number itself, e.g. grade 2
		// highlights index 2.
		if ((int)InGameManager.instance.m_MyRankers.grade_number == _nRealIndex)
            oItem.SetGradeRank(InGameManager.instance.m_GroupRankers[_nRealIndex], true);
		else
            oItem.SetGradeRank(InGameManager.instance.m_GroupRankers[_nRealIndex], false);
	}

    void ClickRecv()
    {
		NetworkManager.instance.networkSender.SendPvpRankReward();
    }     

	void ClickRewardList()
	{
		// create list panel
		if (m_uiRankingRewardInfo == null)
		{
			// The reward list panel is created through SceneManager on first use and reused
			// afterwards.
			m_uiRankingRewardInfo = (UI_RankingRewardInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.RankingRewardInfo);
		}

		m_uiRankingRewardInfo.Show();
	}

	public void Show(System.Action _onClose)
    {
        // Returns at once when the panel is already open, so a repeated call doesn't reset the
        // close callback or the tab.
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);

        m_onCallbackClose = _onClose;
        SetState(UI_Ranking.eSTATE.MYGRADERANKING);
        SetMyInfo(InGameManager.instance.m_MyRankers);

        // The panel starts at scale zero and is set to scale one when the tween finishes, so it
        // always ends at full size.
        m_TweenScale.transform.localScale = Vector3.zero;
        UI_Menu.PlayTweenScale(m_TweenScale, delegate ()
        {
            m_TweenScale.transform.localScale = Vector3.one;
        });
    }
		
	public void Hide(bool _immediate = false, System.Action _onFinish = null)
	{
		// Hiding a panel that is already inactive returns early, and _onFinish is not run then.
		if (!gameObject.activeSelf)
			return;
		
		// Only an immediate hide also closes the reward list panel.
		if (_immediate && m_uiRankingRewardInfo != null)
			m_uiRankingRewardInfo.Hide();
			
		gameObject.SetActive(false);

		if (_onFinish != null) _onFinish();
	}

    public void SetRanking(RankingListRepl _message)
	{
	}

	public void SetStageRanking(RankerInfo myInfo)
    {
    }

    /// <summary>
    /// A reward taken goes to the mailbox; one not due yet says it can't be taken.
    /// </summary>
    public void SetRecvRewardResult(ErrorCode _code)
    {
        // Any other code is shown as its enum name.
        if (_code == ErrorCode.kSuccess)
            UI_Menu.ShowPopupOK(CDataManager.m_LocalText["get_reward"]);
        else if (_code == ErrorCode.kPvpRankReward_NotYet)
            UI_Menu.ShowPopupOK(CDataManager.m_LocalText["cant_reward"]);
        else
            UI_Menu.ShowPopupOK(_code.ToString());
    }

  }   
