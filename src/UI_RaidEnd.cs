/*
 * Runs the raid result screen. Awake hides the in-game HUD and the reward and party-rank groups,
 * wires the bottom buttons and deactivates the screen. Init then chooses the win or lose layout
 * and makes the screen visible after a delay. On a win, damage entries added through SetList are
 * ranked into up to four party rows, and SetRewardItem and SetRewardGold fill the reward slots.
 * Every bottom button ends in EndRaid, which resets the scene stack and leaves the raid on the
 * server unless a loss has already done so.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_RaidEnd : BaseUIComponent
{
    /// <summary>
    /// Per-player damage gathered by SetList; Win sorts and reads this list, so entries must be
    /// added before Init(true).
    /// </summary>
    private List<RaidDamageInfo>    m_listRaidDamageInfo = new List<RaidDamageInfo>();
	private GameObject				m_goReward;
	private GameObject				m_goPartyMemberList;

	/// <summary>
	/// Set on a loss, where the exit request is sent at once, so that EndRaid does not send it a
	/// second time.
	/// </summary>
	private bool	m_bLostConnect = false;
	/// <summary>
	/// Chooses which result track OnDisable stops.
	/// </summary>
	private bool	mRaidWin;

	void Awake()
	{
		SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.InGameButtons ).gameObject.SetActive( false );
		SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.DPad ).gameObject.SetActive( false );
		SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.InGameCharacterInfo ).gameObject.SetActive( false );
		SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.InGamePause ).gameObject.SetActive( false );
		BaseUIComponent cameraViewChange = SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.CameraViewChange );
		// The camera view change component is null-checked here, unlike the four components looked
		// up above it.
		if ( cameraViewChange != null ) {
			cameraViewChange.gameObject.SetActive( false );
		}
		InGameManager.instance.HideUI();

        m_goReward = transform.Find("UI_Top/victory_info/UI_ItemGroup").gameObject;
        m_goPartyMemberList = transform.Find("UI_Top/victory_info/UI_PartyRank").gameObject;
		m_goReward.SetActive( false );
		m_goPartyMemberList.SetActive( false );

		UIButton btn = transform.Find("UI_Bottom/Bt_QuickPlay").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, () => { ClickQuickPlay(); });

		btn = transform.Find("UI_Bottom/Bt_GoMain").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, () => { ClickGoTown(); });

		btn = transform.Find("UI_Bottom/Bt_GoRaid").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, () => { ClickGoRaidStep(); });

		// The screen starts hidden; Show, invoked from Init, makes it visible.
		gameObject.SetActive(false);
	}

    public void Show()
    {
        gameObject.SetActive(true);
    }

	public void Init( bool bCheckWin )
	{
		SoundManager.instance.Stop("Riad_Music", 0.4f);

		// A win shows the screen after 5 seconds, a loss after 1 second.
		if ( bCheckWin ) {
            Win();
            Invoke("Show", 5f);
			mRaidWin = true;
			SoundManager.instance.PlayMusic("Result_win");
		} else {
			m_bLostConnect = true;
			NetworkManager.instance.networkSender.SendExitRaid();
            Lose();
            Invoke("Show", 1f);
			mRaidWin = false;
			SoundManager.instance.PlayMusic("Result_lose");
		}
	}

	void OnDisable()
	{
		if (mRaidWin) {
			SoundManager.instance.Stop("Result_win", 0.4f);
		} else {
			SoundManager.instance.Stop("Result_lose", 0.4f);
		}
	}


    public void SetList(int nObjID, int nDamage)
    {
        RaidDamageInfo tempInfo = new RaidDamageInfo();
        tempInfo.m_nObjID = nObjID;
        tempInfo.m_nDamage = nDamage;
        m_listRaidDamageInfo.Add(tempInfo);
    }

    public void SetRewardItem( int p_iSlotIndex, ItemData p_ItemData, int p_iItemCount )
    {
        // Looks up slot UI_Item{index} under the reward group and ignores an index with no
        // matching slot; each call adds a new UI_RaidItemSlot component.
        Transform slotTransform = m_goReward.transform.Find("UI_Item" + p_iSlotIndex);
        if ( slotTransform != null )
        {
            UI_RaidItemSlot raidItemSlot = slotTransform.gameObject.AddComponent<UI_RaidItemSlot>();
            raidItemSlot.InitItem( p_ItemData, p_iItemCount );
        }
    }
    public void SetRewardGold(int p_iSlotIndex, int p_iGold)
    {
        Transform slotTransform = m_goReward.transform.Find("UI_Item" + p_iSlotIndex);
        if (slotTransform != null) {
            UI_RaidItemSlot raidItemSlot = slotTransform.gameObject.AddComponent<UI_RaidItemSlot>();
            raidItemSlot.InitGold(p_iGold);
        }
    }

	private void Win()
	{
		m_goReward.SetActive( true );
		m_goPartyMemberList.SetActive( true );

		// There are four fixed rows, UI_PartyMember0 to 3, and entry i of the damage list fills
		// row i, so the list may hold at most four entries.
		PartyMemberInfoUI[] arrPartyMemberInfoUI = new PartyMemberInfoUI[4];
		for (int i = 0; i < arrPartyMemberInfoUI.Length; i++)
		{
			arrPartyMemberInfoUI[i] = new PartyMemberInfoUI();
			arrPartyMemberInfoUI[i].m_goPartyMemberUI = transform.Find("UI_Top/UI_PartyRank/UI_PartyMember" + i).gameObject;

			arrPartyMemberInfoUI[i].m_spMarking = arrPartyMemberInfoUI[i].m_goPartyMemberUI.transform.Find("Sp_Marking").GetComponent<UISprite>();
			arrPartyMemberInfoUI[i].m_lbLevel = arrPartyMemberInfoUI[i].m_goPartyMemberUI.transform.Find("UI_UserInfo/Lb_Level").GetComponent<UILabel>();
			arrPartyMemberInfoUI[i].m_lbName = arrPartyMemberInfoUI[i].m_goPartyMemberUI.transform.Find("UI_UserInfo/Lb_Name").GetComponent<UILabel>();
			arrPartyMemberInfoUI[i].m_lbLevelOfContribution = arrPartyMemberInfoUI[i].m_goPartyMemberUI.transform.Find("UI_LevelOfContribution/Lb_Value").GetComponent<UILabel>();
			arrPartyMemberInfoUI[i].m_lbOrder = arrPartyMemberInfoUI[i].m_goPartyMemberUI.transform.Find("UI_Order/Lb_Order").GetComponent<UILabel>();
		}

        // An ascending sort followed by Reverse gives descending damage: 100, 300, 200 become 300,
        // 200, 100, so row 0 shows the top contributor.
        if (m_listRaidDamageInfo.Count > 1)
        {
            m_listRaidDamageInfo.Sort((tempInfo0, tempInfo1) => { return tempInfo0.m_nDamage.CompareTo(tempInfo1.m_nDamage); });
            m_listRaidDamageInfo.Reverse();
        }

        CharacterBase bossCharBase = NpcManager.instance.NpcBoss;
        int index = 0;
		for (int i = 0; i < m_listRaidDamageInfo.Count; i++)
		{
            arrPartyMemberInfoUI[i].m_goPartyMemberUI.SetActive(true);
            // The row whose player name matches entry 0 of playerInfoList, the local player, shows
            // its marking sprite.
            if (PlayerManager.instance.playerInfoList[PlayerManager.instance.GetPlayerIndexByObjID(m_listRaidDamageInfo[i].m_nObjID)].strName.Equals(PlayerManager.instance.playerInfoList[0].strName)) 
            {
				arrPartyMemberInfoUI[i].m_spMarking.gameObject.SetActive( true );
			}
            arrPartyMemberInfoUI[i].m_lbLevel.text = "LV. " + PlayerManager.instance.playerInfoList[PlayerManager.instance.GetPlayerIndexByObjID(m_listRaidDamageInfo[i].m_nObjID)].level.ToString();
            arrPartyMemberInfoUI[i].m_lbName.text = PlayerManager.instance.playerInfoList[PlayerManager.instance.GetPlayerIndexByObjID(m_listRaidDamageInfo[i].m_nObjID)].strName;
            // Contribution is damage as a percent of the boss's max HP, truncated: 2500 damage
            // against 10000 HP gives 25%.
            arrPartyMemberInfoUI[i].m_lbLevelOfContribution.text = ((int)((float)m_listRaidDamageInfo[i].m_nDamage / bossCharBase.damageCalculationData.fMAX_HIT_POINT * 100.0)).ToString() + "%";
            index++;
		}
        // Here index equals the list count, so every row after the last filled entry is hidden.
        for (int i = index; i < arrPartyMemberInfoUI.Length; i++)
        {
            arrPartyMemberInfoUI[i].m_goPartyMemberUI.SetActive(false);
        }

        //미션 처리.
        NpcAI bossAI = (NpcAI)NpcManager.instance.NpcBoss.m_CharAi;
        // The boss AI is null-checked before its NPC properties are passed on for mission
        // progress.
        if( bossAI != null ) {
            MissionManager.instance.CheckMission_NpcType( bossAI.m_NpcProp );
        }
	}

    /// <summary>
    /// Cached widgets for one party rank row; Win builds a new set of these on every call.
    /// </summary>
    private class PartyMemberInfoUI
    {
        public GameObject m_goPartyMemberUI;
        public UISprite m_spMarking;
        public UILabel m_lbLevel;
        public UILabel m_lbName;
        public UILabel m_lbLevelOfContribution;
        public UILabel m_lbOrder;
    }

	private void Lose()
	{
        // A missing win or lose group is skipped, so Lose still runs if one of them is absent.
        Transform win = base.transform.Find("UI_Top");
		Transform lose = transform.Find("UI_Lose");

        if (win != null) { win.gameObject.SetActive(false); }
        if (lose != null) { lose.gameObject.SetActive(true); }
	}

    /// <summary>
    /// One SetList record that pairs an object ID with the damage it dealt.
    /// </summary>
    private class RaidDamageInfo
    {
        public int m_nObjID;
        public int m_nDamage;
    }

	private void ClickReTry()
	{
	}

	private void ClickQuickPlay()
	{
		// The quick play flag is set before EndRaid, so it is already in place when the main flow
		// changes.
		RaidManager.instance.m_eQuickPlay = RaidManager.eRaidQuickPlay.QUICK;
		EndRaid(false);
	}

	private void ClickGoTown()
	{
		EndRaid(true);
	}

	private void ClickGoRaidStep()
	{
		EndRaid(false);
	}

	private void EndRaid(bool p_bGotoTown)
	{
		for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; ++i)
		{
			// The name is cleared in every party slot that has member info.
			if (RaidManager.instance.m_PartyMemberList[i].rMemInfo != null)
			{
				RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName = null;
			}
		}

		Stack<SceneManager.eSCENE_STATE> nextScenes = new Stack<SceneManager.eSCENE_STATE>();
		nextScenes.Push(SceneManager.eSCENE_STATE.MyLobby);
		// Going to town leaves MyLobby alone on the stack; otherwise WorldMap is pushed on top of
		// MyLobby.
		if (p_bGotoTown == false)
		{
			nextScenes.Push(SceneManager.eSCENE_STATE.WorldMap);
		}
		SceneManager.instance.ResetSceneStack(nextScenes);

		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
		// After a loss, Init has already sent the exit request.
		if (!m_bLostConnect)
		{
			NetworkManager.instance.networkSender.SendExitRaid();
		}
	}
}
