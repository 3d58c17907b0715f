/*
 * Shows the stage's kill-count gauge toward a boss and handles what happens when the count reaches
 * zero. ResetKillCount arms the counter, and SetKillCount lowers it once per call. At zero, an
 * existing boss NPC makes it reveal the boss button, or summon after a second when auto-boss is
 * on. With no boss it clears the floor, unless the inventory is open, in which case it sets a save
 * state and closes the inventory instead. The auto-boss toggle is mirrored into
 * InGameManager.m_bAutoBoss.
 */
using UnityEngine;

public class UI_InGameInfo : BaseUIComponent 
{
    private UISprite m_spGameInfo;
	private UILabel m_lbRemainCount;
    private UISprite m_spGauge;
    /// <summary>
    /// Floats so that the gauge ratio below divides without integer truncation.
    /// </summary>
    private float m_KillCountMax = 0;
    private float m_KillCount = 0;
    private GameObject m_uiAutoBoss;
    private UIToggle m_tgCheckBox;
    public GameObject m_spBoss;
    private UIButton m_btGoBoss;
	private UILabel m_lbDiff;

	void Awake () 
	{  
        m_spGameInfo = transform.FindChild("Sp_GameInfo").GetComponent<UISprite>();
        m_lbRemainCount = transform.FindChild("Sp_GameInfo/Lb_RemainCount").GetComponent<UILabel>();
        m_spGauge = transform.FindChild("Sp_GameInfo/Sp_Gauge").GetComponent<UISprite>();
        
        m_uiAutoBoss = transform.FindChild("UI_AutoBoss").gameObject;
        m_tgCheckBox = transform.FindChild("UI_AutoBoss/UI_Toggle").GetComponent<UIToggle>();
        // NGUI raises onChange whenever the toggle's value changes, including the assignment in
        // SetAutoBossActive.
        EventDelegate.Add(m_tgCheckBox.onChange, delegate()
        {
            Click_SetAutoBoss();
        });

        m_spBoss = transform.FindChild("Sp_GoBoss").gameObject;
        m_btGoBoss = transform.FindChild("Sp_GoBoss/Bt_GoBoss").GetComponent<UIButton>();
        
		UILabel lbGIBoss = transform.FindChild("Sp_GoBoss/Bt_GoBoss/Lb_Msg").GetComponent<UILabel>();
		lbGIBoss.text = CDataManager.m_LocalText["boss_battle"];

		m_lbDiff = transform.FindChild("Sp_GoBoss/Bt_GoBoss/Lb_difficulty").GetComponent<UILabel>();
		//ㅋㅋㅋㅋㅋㅋㅋㅋ 디폴트라.. 
		m_lbDiff.text = CDataManager.m_LocalText["lod_0"];

        EventDelegate.Add(m_btGoBoss.onClick, delegate()
        {
            ClickGoBoss();
        });

        // Relies on m_tgCheckBox already being found above, because SetBossButtonActive reads its
        // value.
        SetBossButtonActive(false);
	}

    public void SetKillCount()
    {
        // An unarmed or finished counter ignores further kills.
        if (m_KillCount <= 0)
            return;

        if (m_KillCount > 0)
        {
            m_KillCount -= 1;
			m_lbRemainCount.text = string.Format( CDataManager.m_LocalText["kill_goal"], m_KillCount.ToString() );
            // Example: with a max of 10, the first kill leaves 9 and fills the gauge to (10 - 9) /
            // 10 = 0.1.
            m_spGauge.fillAmount = (m_KillCountMax - m_KillCount) / m_KillCountMax;
        }
        
        if (m_KillCount <= 0)
        {
			m_KillCount = 0;
			//보스꺌러라 이미 스테이지에 등록된 npc가 있다면 
			if(NpcManager.instance.NpcBoss != null)
			{		
				// The tutorial check runs only on floor 3 with no rebirths, and only at inner step
				// 0. ClickGoBoss checks step 1.
				if( PlayerManager.instance.playerInfoList[0].m_CurFloor == 3 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 )
				{
					if(TutorialManager.instance.m_tutorial_1 != null && TutorialManager.instance.m_FoorStepInStep == 0  )
						TutorialManager.instance.Check_CompleteTutorial( PlayerManager.instance.playerInfoList[0].m_CurFloor );
				}

				SetGameInfoActive(false);	
				SetBossButtonActive(true);
				//스킬 셋팅에 의한 자동 보스소환,
				if( m_tgCheckBox.value)
				{
					// Uses a delayed call by name, and ClickGoBoss still returns without action if
					// the player has died by then.
					Invoke("ClickGoBoss", 1f);
				}					
			}
			else
			{
				//인벤토리가 있는 경우에는 인벤창을 닫아준다.
				if( InGameManager.instance.m_uiInven.GetActiveInventory() )
				{
					InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.PUTINVENTORY;
					InGameManager.instance.m_uiInven.ClickInvenClose();
				}
				else
				{
					// SetClearStage is called only on this branch, not after the inventory is
					// closed.
					SetClearStage();
				}
			}
        }
    }

    //각층 스텝으로 넘어갈떄 불리는 함수 
    public void SetClearStage()
    {
		// Triggers are cleaned and the floor is marked finished before the player's AI queue is
		// emptied and the warp-out starts.
		EventTriggerManager.instance.CleanEventTrigger();
		InGameManager.instance.m_bFinishFloor = true;

		//인공지능 다 없앤다.
		((AutoAI)PlayerManager.instance.m_PlayerInfo[0].playerCharBase.m_CharAi).m_ActionController.RemoveAllAction();
		//워프실시, 워프 이펙트 
		PlayerManager.instance.m_PlayerInfo[0].playerCharBase.m_EffectSkillManager.FX_BUFF( PlayerManager.instance.m_PlayerInfo[0].playerCharBase, PlayerManager.instance.m_PlayerInfo[0].WarpEffResInfo, -1, true, false ); 

		//워프 모션을 실행 시킨다.
		PlayerManager.instance.m_PlayerInfo[0].playerCharBase.SetChangeMotionState(MOTION_STATE.eMOTION_WARP_OUT );        
		//죽여지게 전환한다.
		NpcManager.instance.SetAllNpcDie();
        NpcManager.instance.SetSummonAllEffect_Init();
		     
		//서먼창 갱신
		InGameManager.instance.m_uiSummon.SetActivePlayerSummonInfo(false);
		// 소환중지
		NpcManager.instance.SetSummonAllStop( false );
		//다음층으로 넘어감을 알린다.
		if(SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Mail) != null)
		{
			// The mailbox refresh and the removal of the received-mail component happen only while
			// a Mail component exists.
			NetworkManager.instance.networkSender.SendMailBoxNewReq();
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ReceiveMail);
		}
		InGameManager.instance.m_WarpInFinish = false;
		// WarpInFinish is reset just before NextFloor is called.
		InGameManager.instance.NextFloor();
    }

    public void SetBossButtonActive(bool bActive)
    {
        bool tempFlag = bActive;
        // While auto-boss is on, the boss button stays hidden even when asked to show, because the
        // delayed ClickGoBoss summons instead.
        if (bActive && m_tgCheckBox.value) { tempFlag = false; }
        m_spBoss.SetActive(tempFlag);
    }

    public void SetAutoBossActive(bool bActive)
    {
        m_tgCheckBox.value = bActive;
        // Writes the flag directly, because Click_SetAutoBoss copies the toggle only during ePLAY.
        InGameManager.instance.m_bAutoBoss = m_tgCheckBox.value;
    }

    public void SetGameInfoActive(bool bActive)
    {
        m_spGameInfo.gameObject.SetActive(bActive);

        if (bActive == true)
        {//자동보스 기능은 1층에서는 보이지 않고 튜토리얼을 마치면 1층부터 보인다.
            // Before the tutorial is complete, the auto-boss toggle appears only with a rebirth or
            // from floor 15 on. Afterward it appears whenever the info panel is shown.
            if (!TutorialManager.instance.m_CompleteTutoria)
            {
                if ( (PlayerManager.instance.m_PlayerInfo[0].m_MaxRebirthTimes <= 0 && PlayerManager.instance.m_PlayerInfo[0].m_CurFloor >= 15) ||
                   	PlayerManager.instance.m_PlayerInfo[0].m_MaxRebirthTimes > 0)
                {
                       m_uiAutoBoss.SetActive(true);
                }
                else
                {
                       m_uiAutoBoss.SetActive(false);
                }
            }
            else
            {
                m_uiAutoBoss.SetActive(true);
            }
        }
        else
        {
            m_uiAutoBoss.SetActive(false);
        }
    }

	public void SetDifficulty()
	{
		eBOSS_DIFFICULTY eBossDiff = NpcManager.instance.GetBossDifficulty();
		// The key is built from the enum's integer value, for example a value of 2 reads "lod_2".
		m_lbDiff.text = CDataManager.m_LocalText["lod_" + (int)eBossDiff];
	}

    //보스몹 소환이 가능한 몹 숫자를 설정한다.
    public void ResetKillCount(int count)
    {
        m_KillCountMax = count;
        m_KillCount = m_KillCountMax;
        // The gauge starts empty. A count of 0 leaves the counter inert, because SetKillCount
        // returns at once.
        m_spGauge.fillAmount = 0f;
        
        SetGameInfoActive(true);
        SetBossButtonActive(false);

		m_lbRemainCount.text = string.Format( CDataManager.m_LocalText["kill_goal"], m_KillCount.ToString() );
    }

    void ClickGoBoss()
    {
		if( PlayerManager.instance.m_PlayerInfo[0].playerCharBase.damageCalculationData.fCURRENT_HIT_POINT <= 0)
			return;
		
		//보스(튜토) 완료 조건 체크
		if( PlayerManager.instance.playerInfoList[0].m_CurFloor == 3 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 )
		{
			if(TutorialManager.instance.m_tutorial_1 != null && TutorialManager.instance.m_FoorStepInStep == 1 )
				TutorialManager.instance.Check_CompleteTutorial( PlayerManager.instance.playerInfoList[0].m_CurFloor );
		}
        
        EventTriggerManager.instance.TurnOnBossTriggerByButtonBoss();
    }
    
    void Click_SetAutoBoss()
    {
        if (InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY)
        {//경로 이동시 토글로 인도된 변경을 방지하기 위함

            // Outside ePLAY, toggle changes are not copied, so programmatic toggling during path
            // moves leaves m_bAutoBoss alone.
            InGameManager.instance.m_bAutoBoss = m_tgCheckBox.value;
        }
    }  
}
