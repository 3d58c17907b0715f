/*
 * Runs the in-game button bar. Awake looks up each button under UI_ButtonGroup, wires its click to
 * a handler and hides the new and up badges. Most handlers first check
 * InGameManager.CanAccessState, then toggle a window held by InGameManager, call SetHideUI and
 * slow time. A coroutine started in OnEnable keeps the skill badge in step with the player's skill
 * points. FixedUpdate animates dots while the shared PvP status is MATCHING, and SetPvpState maps
 * that status to button visibility, handing off to the PvP loading screen once matched.
 */
using UnityEngine;
using System.Collections;

public class UI_InGameMenu : BaseUIComponent
{
    const float			MATCHINGTIME_FREQ = 0.3f;
    private GameObject	m_uiLoading;
    private GameObject	m_uiCancel;

	private	UISprite[]         m_SpDot;

	public 	UIButton			m_btPvpReq;
	private UIButton			m_btPvpMatching;
	private UILabel				m_lbMatching;

    public UIButton btInven;
    public UIButton btSkill;
    public UIButton btShop;
    public UIButton btPet;
    public UIButton btRebirth;
    public UIButton btPvpMode;
    public UIButton btMail;
    public UIButton btDailyDG;

    GameObject m_btPet_isNewMark;
    GameObject m_btPet_isUpMark;
    GameObject m_btSkill_isNewMark;
    GameObject m_btInven_isNewMark;
    GameObject m_btMail_isNewMark;

    /// <summary>
    /// Step counter for the matching dots. Each step shows the first m_effSprIdx entries of
    /// m_SpDot, then the counter moves on.
    /// </summary>
    private int m_effSprIdx;
    /// <summary>
    /// Countdown consumed by bChangeSprite. If matching ends mid-way, the remaining time is kept
    /// and resumed the next time matching starts.
    /// </summary>
    private float startTime = 0.3f;

    void Awake()
    {
        // Each child path and its Sp_New or Sp_Up child must exist, because every lookup result is
        // dereferenced at once.
        btInven = transform.FindChild("UI_ButtonGroup/Bt_Inventory").GetComponent<UIButton>();
        EventDelegate.Add(btInven.onClick, () => { ClickInventory(); });
        m_btInven_isNewMark = btInven.transform.FindChild("Sp_New").gameObject;


        btSkill = transform.FindChild("UI_ButtonGroup/Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Add(btSkill.onClick, () => { ClickSkill(); });
        m_btSkill_isNewMark = btSkill.transform.FindChild("Sp_New").gameObject;

        btShop = transform.FindChild("UI_ButtonGroup/Bt_Shop").GetComponent<UIButton>();
        EventDelegate.Add(btShop.onClick, () => { ClickShop(); });

        btPet = transform.FindChild("UI_ButtonGroup/Bt_Pet").GetComponent<UIButton>();
        EventDelegate.Add(btPet.onClick, () => { ClickPet(); });


        btMail = transform.FindChild("UI_ButtonGroup/Bt_Mail").GetComponent<UIButton>();
        EventDelegate.Add(btMail.onClick, () => { ClickMail(); });
        m_btMail_isNewMark = btMail.transform.FindChild("Sp_New").gameObject;


        m_btPet_isNewMark = btPet.transform.FindChild("Sp_New").gameObject;
        m_btPet_isUpMark = btPet.transform.FindChild("Sp_Up").gameObject;

        btRebirth = transform.FindChild("UI_ButtonGroup/Bt_Rebirth").GetComponent<UIButton>();
        EventDelegate.Add(btRebirth.onClick, () => { ClickRebirth(); });

        btDailyDG = transform.FindChild("UI_ButtonGroup/Bt_Dungeons").GetComponent<UIButton>();
        btDailyDG.gameObject.SetActive(false);

		// All badges start hidden. The mail badge reads InGameManager's per-tab flags, so
		// InGameManager must already exist when this Awake runs.
		Set_isNewMark_Pet(false);

        Set_isNewMark_Skill(false);

        Set_isNewMark_Inven(false);

        Set_isUpMark_Pet(false);

        Set_isNewMark_Mail();
	}

    void FixedUpdate ()
    {
		// Time.deltaTime inside FixedUpdate is the fixed step. With a 0.02 s step, a dot step
		// comes about every 15 calls.
		if( InGameManager.instance.GetPvpStatus() == InGameManager.ePVP_STATUS.MATCHING)
		{
			if ( bChangeSprite() )
			{
				startTime = MATCHINGTIME_FREQ;
				// Traced: at counter 2, dots 0 and 1 are shown and the counter moves to 3. At 4,
				// dots 0 to 3 are shown, the counter becomes 5, every dot is hidden and the
				// counter returns to 0. m_SpDot therefore needs at least four entries.
				for( int i = 0; i < m_effSprIdx; i++ )
					m_SpDot[i].gameObject.SetActive(true);
                
				++m_effSprIdx;
				
				if( m_effSprIdx > 4 )
				{
					for( int i = 0; i < m_SpDot.Length; i++ )
						m_SpDot[i].gameObject.SetActive(false);
					m_effSprIdx = 0;
				}
			}
		}
	}

    void OnEnable()
    {
        // Stopping first means that re-enabling the menu never leaves two polling loops running.
        StopAllCoroutines();
        StartCoroutine(CheckNewMarkSkill());
    }
    /// <summary>
    /// Polls every 0.1 s of real time, so the badge keeps updating while game time is slowed. Any
    /// other call to Set_isNewMark_Skill is overwritten on the next pass.
    /// </summary>
    IEnumerator CheckNewMarkSkill()
    {
        while(true)
        {
            Set_isNewMark_Skill(PlayerManager.instance.m_PlayerInfo[0].MySkillPoint>0?true:false);
            yield return new WaitForSecondsRealtime(0.1f);
        }
    }

    
    public void SetActiveRebirthButton( bool bActive )
	{
		btRebirth.gameObject.SetActive( bActive );
	}

	public void SetActiveMailButton( bool bActive )
	{
		btMail.gameObject.SetActive (bActive);
	}

	/// <summary>
	/// Returns true once startTime reaches zero or below. It does not refill the countdown;
	/// FixedUpdate does that.
	/// </summary>
	private bool bChangeSprite()
	{
		startTime -= Time.deltaTime;
		
		if ( startTime <= 0 )
		{
			return true;
		}
		return false;
	}

	public void SetPvpState()
	{
		switch ( InGameManager.instance.GetPvpStatus() )
		{
		case InGameManager.ePVP_STATUS.NORMAL:
			m_btPvpReq.gameObject.SetActive(false);
			m_btPvpMatching.gameObject.SetActive(false);
			// Back to NORMAL: the matching label is shown again and the game mode returns to
			// chapter mode.
			ClickActivePvpCancel ( false );
			break;
		case InGameManager.ePVP_STATUS.MATCHING:
			m_btPvpReq.gameObject.SetActive(false);
			m_btPvpMatching.gameObject.SetActive(true);
			break;
		case InGameManager.ePVP_STATUS.MATCHED:
			m_btPvpReq.gameObject.SetActive(false);
			m_btPvpMatching.gameObject.SetActive(false);
			// Go_PvpLoading is called by name one second of scaled time later, so renaming that
			// method breaks this call without a compile error.
			Invoke("Go_PvpLoading", 1f );
			break;
		case InGameManager.ePVP_STATUS.BATTLEPLAY:
			m_btPvpReq.gameObject.SetActive(false);
			m_btPvpMatching.gameObject.SetActive(false);
			break;
		}
	}

	public void Go_PvpLoading()
	{
		UI_PvpLoading uiPVPLoading = (UI_PvpLoading)SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.PvpLoading );

		uiPVPLoading.SetPlayer();

		InGameManager.instance.m_uiIngameFloor.gameObject.SetActive(false);
		InGameManager.instance.m_uiInGameTopInfo.gameObject.SetActive(false);
		InGameManager.instance.m_uiIngameCharInfo.gameObject.SetActive(false);
		InGameManager.instance.m_uiInGameInfo.gameObject.SetActive(false);

        UI_DPad tempDpad = (UI_DPad)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad);
        tempDpad.gameObject.SetActive(false);
        tempDpad.DoRelease();

		InGameManager.instance.SetActiveAllSummonHpBar( false );

        ((AutoAI)PlayerManager.instance.m_PlayerInfo[0].playerCharBase.m_CharAi).StopAutoPlay();

		InGameManager.instance.m_bFinishFloor = true;
		NpcManager.instance.HideAllNpcHPbar(false);
		InGameManager.instance.SetHideUI( false );

        // Deactivating this menu also stops its skill-badge coroutine until OnEnable starts it
        // again.
        InGameManager.instance.m_uiIngameMenu.gameObject.SetActive(false);

        
        InGameManager.instance.UiIngameSummonSetActive(true);
    }

	#region Button_Event UI_InGameMenu
	// 상점
	private void ClickShop()
	{
        if (!InGameManager.instance.CanAccessState())
            return;

        // Opens the shop only when it is not already showing, starting on the STAT_ITEM tab.
        if(!InGameManager.instance.m_uiShop.gameObject.activeSelf)
        {
            InGameManager.instance.SlowTimeScale(true);
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
        }
	}

	// 기술
	private void ClickSkill()
	{
        if (!InGameManager.instance.CanAccessState())
            return;

		bool				bActiveSkill = false;
		UI_Skill			InGameSkill = InGameManager.instance.m_uiSkill;
		
		// Toggle: an open skill window closes with SetHideUI(true); otherwise SetSkill refreshes
		// the data before the window opens. SlowTimeScale(true) runs on both paths.
		if( InGameSkill.GetActiveSkill() )
		{
			bActiveSkill = false;
			InGameManager.instance.SetHideUI(true);
		}
		else
		{
			bActiveSkill = true;
			InGameSkill.SetSkill();
			InGameManager.instance.SetHideUI(false);
		}
		InGameManager.instance.SlowTimeScale( true );
		InGameSkill.SetActiveSkill( bActiveSkill, false );

        // On floor 5 with no rebirths, at tutorial step 1 or 3, either opening or closing the
        // window completes the tutorial.
        if(PlayerManager.instance.playerInfoList[0].m_CurFloor == 5 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0)
        {
            if(TutorialManager.instance.m_FoorStepInStep == 1
                || TutorialManager.instance.m_FoorStepInStep == 3)
            {
                TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
            }
        }
    }

    // 가방
    private void ClickInventory()
	{
        if(!InGameManager.instance.CanAccessState())
            return;
        
		bool				bActiveInven = false;
		UI_Inventory		InGameInven = InGameManager.instance.m_uiInven;

		// Same toggle as the skill window, with no data refresh and no tutorial check.
		if( InGameInven.GetActiveInventory() )
		{
			bActiveInven = false;
			InGameManager.instance.SetHideUI(true);
		}
		else
		{
			bActiveInven = true;
			InGameManager.instance.SetHideUI(false);
		}

		InGameManager.instance.SlowTimeScale( true );
		InGameInven.SetActiveInventory( bActiveInven );
	}

	// 타임어택 - PVP
	private void ClickPvpRequest( int stageSelect )
	{
        if (!InGameManager.instance.CanAccessState()) return;
		RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.PVP;
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_PVP);
		LocalDBManager.instance.SetSaveVersionNSendPutInCharInfo(stageSelect);
	}

	/// <summary>
	/// The game mode returns to chapter mode whatever bActive is. Only the label depends on it,
	/// being shown when bActive is false.
	/// </summary>
	private void ClickActivePvpCancel( bool bActive )
	{
		m_lbMatching.gameObject.SetActive( bActive ? false : true );
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_CHAPTER);
    }

	public void ClickPvpCancel()
	{
		for ( int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; i++ )
		{
			if ( RaidManager.instance.m_PartyMemberList[i].rMemInfo != null )
			{
				RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName = null;
			}
		}
		for ( int i = 0; i < RaidManager.instance.m_DeletedMembers.Length; i++ )
		{
			RaidManager.instance.m_DeletedMembers[i] = null;
		}

		NetworkManager.instance.networkSender.SendExitRaid();
        InGameManager.instance.SetPvpStatus(InGameManager.ePVP_STATUS.NORMAL);
    }

	// 타임어택 - PVP
	public void ClickPvpMode()
	{
	}

	// 환생
	private void ClickRebirth()
	{
		if ( ! InGameManager.instance.CanAccessState() )
			return;
        UI_Rebirth      InGameRebirth = InGameManager.instance.m_uiRebirth;
        bool            bActive = false;
        
		
		// On opening only, the popup flag is set and the reward total is computed before
		// InitReward. Closing leaves m_bRibirthPopup unchanged.
		if( InGameRebirth.GetActiveRebirth() )
		{
			bActive = false;
		}
		else
		{
			bActive = true;
			 InGameManager.instance.m_bRibirthPopup = true;
		}

		if ( bActive )
		{
			InGameManager.instance.SetRebirthRewardTotalGold();
			if( InGameManager.instance.m_uiRebirth != null )
				InGameManager.instance.m_uiRebirth.InitReward();
		}

		InGameRebirth.SetActiveRebirth( bActive );
	}

	public void ClickMail()
	{
        if (!InGameManager.instance.CanAccessState())
            return;


        // Nothing is opened here; only the mail list request is sent.
        InGameManager.instance.SetHideUI(false);
        NetworkManager.instance.networkSender.SendMailListReq();
    }

	#endregion Button_Event

	#region Button_Event Pet

	public void ClickPet()
	{
        if (!InGameManager.instance.CanAccessState())
            return;



        // Unlike skill and inventory, this always opens the summon info, and it clears both pet
        // badges.
        bool				bActivePlayerSummonInfo = true;

        InGameManager.instance.SetHideUI(false);

        Set_isNewMark_Pet(false);

        Set_isUpMark_Pet(false);

        InGameManager.instance.m_uiSummon.SetActivePlayerSummonInfo(bActivePlayerSummonInfo);
        InGameManager.instance.SlowTimeScale( true );

        //펫 눌렀을 때 튜토리얼 완료
        if (PlayerManager.instance.playerInfoList[0].m_CurFloor == 7 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0)
        {
            if (TutorialManager.instance.m_tutorial_1 != null)
            {
                if (TutorialManager.instance.m_FoorStepInStep == 1)
                {
                    TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
                }
            }
        }
    }

    /// <summary>
    /// A request that matches the current state returns at once, so a badge that is already visible
    /// is not re-checked. Showing needs a non-null SummonProp and must pass CheckSummonGradeMark.
    /// If the check fails, the request becomes a hide, which also resets the tween position.
    /// </summary>
    public void Set_isUpMark_Pet(bool isUpMark, NpcInfo.NpcProp SummonProp = null)
    {
        if (m_btPet_isUpMark == null)
            return;

        if (m_btPet_isUpMark.activeSelf == isUpMark )
            return;
        
        if(isUpMark)
        {
            if(!CheckSummonGradeMark(SummonProp))
            {
                isUpMark = false;
            }
            else
            {
                Set_isUpMark(isUpMark, m_btPet_isUpMark, btPet.GetComponent<TweenPosition>());
                return;
            }
        }

        Set_isUpMark(isUpMark, m_btPet_isUpMark, btPet.GetComponent<TweenPosition>());
    }

    /// <summary>
    /// Example: below the max grade, 12 pieces against a requirement of 10 gives true and 9 gives
    /// false. At or above the max grade, the count is never checked.
    /// </summary>
    public bool CheckSummonGradeMark(NpcInfo.NpcProp SummonProp)
    {
        if (SummonProp.Grade >= PetManager.Instance.m_SummonMaxGrade )
            return false;

        int NextCount = NpcManager.instance.NextGradePieceCount(SummonProp);
        if (SummonProp.Summon_nCount >= NextCount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The button must carry a TweenPosition, or Set_isNewMark throws.
    /// </summary>
    public void Set_isNewMark_Pet(bool isNewMark)
    {
        Set_isNewMark(isNewMark, m_btPet_isNewMark, btPet.GetComponent<TweenPosition>());
    }

    public void Set_isNewMark_Skill(bool _isNewMark)
    {
        Set_isNewMark(_isNewMark, m_btSkill_isNewMark, btSkill.GetComponent<TweenPosition>());
    }

    public void Set_isNewMark_Inven(bool _isNewMark)
    {
        Set_isNewMark(_isNewMark, m_btInven_isNewMark, btInven.GetComponent<TweenPosition>());
    }


    /// <summary>
    /// Reads only the first three tab flags, so m_MailBoxTapNew needs at least three entries.
    /// </summary>
    bool GetIsNew_Mail()
    {
        for (int i = 0; i < 3; i++ )
        {
            if (InGameManager.instance.m_MailBoxTapNew[i])
                return true;
        }
        return false;
    }

    /// <summary>
    /// Also stores the result in the shared InGameManager.m_MailNew. No tween is touched here.
    /// </summary>
    public void Set_isNewMark_Mail()
    {
        InGameManager.instance.m_MailNew = GetIsNew_Mail();
        m_btMail_isNewMark.SetActive(InGameManager.instance.m_MailNew);
    }


    /// <summary>
    /// Showing enables the button's tween. Hiding disables it and sets the button's local y to
    /// 1079, keeping x and z.
    /// </summary>
    private void Set_isNewMark(bool _isNewMark, GameObject _goNewMark, TweenPosition _tweener)
    {
        _goNewMark.SetActive(_isNewMark);
        _tweener.enabled = true;

        if (!_isNewMark)
        {
            _tweener.enabled = false;
            Vector3 _pos = _tweener.transform.localPosition;
            _pos.y = 1079;
            _tweener.transform.localPosition = _pos;
        }
    }
	
    /// <summary>
    /// Same steps as Set_isNewMark, applied to the pet up-badge.
    /// </summary>
    private void Set_isUpMark(bool _isUpMark, GameObject _goNewMark, TweenPosition _tweener)
    {

        _goNewMark.SetActive(_isUpMark);
        _tweener.enabled = true;

        if (!_isUpMark)
        {
            _tweener.enabled = false;
            Vector3 _pos = _tweener.transform.localPosition;
            _pos.y = 1079;
            _tweener.transform.localPosition = _pos;
        }
    }
	

    #endregion Button_Event Pet
}
