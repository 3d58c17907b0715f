/*
 * Drives the PvP lobby screen. Awake wires the bottom buttons and caches the player's info labels.
 * SetMyInfo formats rank, attack power, best rank, win rate, record and streak into those labels,
 * and SetChallengersInfo fills the challenger rows in rank order. SetActive(true) builds a model
 * of the local player under UI_MyCharacter and hides the in-game HUD. SetActive(false) destroys
 * that model, clears the global pause flag and brings the HUD back. Text comes from
 * CDataManager.m_LocalText, and player data comes from the first PlayerInfo in PlayerManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using blame_messages;

public class UI_PvpLobby : BaseUIComponent
{
    /// <summary>
    /// Character model that SetMyCharacter builds each time the lobby is activated;
    /// SetActive(false) destroys it.
    /// </summary>
    private GameObject pcObj;
    private UILabel lbMyRank;
    private UILabel lbMyAttackPower;
    private UILabel lbMyMaxRank;
    private UILabel lbMyWinRate;
    private UILabel lbMyScore;
    private UILabel lbMyStreak;
    /// <summary>
    /// Holds only the UI_ChallengerInfo components that SetChallengersInfo had to add itself; rows
    /// that already carried the component are not stored here.
    /// </summary>
    private List<UI_ChallengerInfo> challengerInfo = new List<UI_ChallengerInfo>();

    private void Awake()
    {
        // The labels cached below must exist before SetMyInfo is called, because SetMyInfo writes
        // to them without looking them up again.
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        UIButton btnClose = transform.FindChild("UI_Buttons/Bt_Back").GetComponent<UIButton>();
        EventDelegate.Set(btnClose.onClick, () => { ClickClose(); });
        UIButton btnRankers = transform.FindChild("UI_Buttons/Bt_Rankers").GetComponent<UIButton>();
        EventDelegate.Set(btnRankers.onClick, () => { ClickTakeRankers(); });
        UILabel lbRankers = transform.FindChild("UI_Buttons/Bt_Rankers/Lb_Value").GetComponent<UILabel>();
        lbRankers.text = CDataManager.m_LocalText[ "pvp_rankers" ];
        UIButton btnReward = transform.FindChild("UI_Buttons/Bt_Reward").GetComponent<UIButton>();
        // The reward and ticket buttons are wired to ClickClose as well, so the back, reward and
        // ticket buttons all close the lobby.
        EventDelegate.Set(btnReward.onClick, () => { ClickClose(); });
        UILabel lbReward = transform.FindChild("UI_Buttons/Bt_Reward/Lb_Value").GetComponent<UILabel>();
        lbReward.text = CDataManager.m_LocalText[ "pvp_reward_explain" ];
        UIButton btnTicket = transform.FindChild("UI_Buttons/Bt_Ticket").GetComponent<UIButton>();
        EventDelegate.Set(btnTicket.onClick, () => { ClickClose(); });
        UILabel lbTicket = transform.FindChild("UI_Buttons/Bt_Ticket/Lb_Value").GetComponent<UILabel>();
        lbTicket.text = CDataManager.m_LocalText[ "pvp_charge_ticket" ];

        UILabel lbName = transform.FindChild("UI_MyInfo/Lb_MyName").GetComponent<UILabel>();
        lbName.text = playerInfo.strName;
        lbMyRank = transform.FindChild("UI_MyInfo/Lb_MyRank").GetComponent<UILabel>();
        lbMyAttackPower = transform.FindChild("UI_MyInfo/Lb_MyAtkPower").GetComponent<UILabel>();
        lbMyMaxRank = transform.FindChild("UI_MyInfo/Lb_MyMaxRank").GetComponent<UILabel>();
        lbMyWinRate = transform.FindChild("UI_MyInfo/Lb_MyWinRate").GetComponent<UILabel>();
        lbMyScore = transform.FindChild("UI_MyInfo/Lb_MyScore").GetComponent<UILabel>();
        lbMyStreak = transform.FindChild("UI_MyInfo/Lb_MyStreak").GetComponent<UILabel>();

        SetMyPets();
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Attack power, best rank and win rate show a dash when they are 0; rank is always printed,
    /// and a streak of 0 or below hides the streak label.
    /// </summary>
    public void SetMyInfo(long rank, long maxRank, long winCount, long loseCount, long streak)
    {
		// Attack power is read from the stored player record instead of being passed in like the
		// other values.
		long attackPower = PlayerManager.instance.m_PlayerInfo[ 0 ].m_PvpAttackPower;

		lbMyRank.text = string.Format(CDataManager.m_LocalText["pvp_rank_en"] + " {0}", rank);

        string sData;
        if (attackPower == 0) {
            sData = CDataManager.m_LocalText["pvp_attackpower"] + " -";
        }
        else {
            sData = string.Format(CDataManager.m_LocalText["pvp_attackpower"] + " {0}", attackPower);
        }
		lbMyAttackPower.text = sData;


        if (maxRank == 0) {
            sData = CDataManager.m_LocalText["pvp_maxrank"] + " -";
        }
        else {
            sData = string.Format(CDataManager.m_LocalText["pvp_maxrank"] + " {0}", maxRank);
        }
		lbMyMaxRank.text = sData;


        int winRate = 0;
        if (winCount > 0) {
            // The float cast avoids integer division: 3 wins and 1 loss give 3/4*100 = 75. The
            // result is truncated, so 1 win in 200 games gives 0 and shows a dash, the same as
            // having no wins.
            winRate = (int)((float)winCount / (winCount + loseCount) * 100);
        }

        if (winRate == 0) {
            sData = CDataManager.m_LocalText["pvp_winrate"] + " -";
        }
        else {
            sData = string.Format(CDataManager.m_LocalText["pvp_winrate"] + " {0}", winRate);
        }
		lbMyWinRate.text = sData;

        lbMyScore.text = string.Format( CDataManager.m_LocalText[ "pvp_winlose"] + " {0}W {1}L", winCount, loseCount);

        if (streak > 0) {
            lbMyStreak.text = string.Format( "{0} " + CDataManager.m_LocalText["pvp_streak"], streak);
            lbMyStreak.gameObject.SetActive(true);
        }
        else {
            lbMyStreak.gameObject.SetActive(false);
        }
    }

    //메추린에 캐릭터생성
    public void SetMyCharacter()
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        GameObject parent = transform.FindChild("UI_MyCharacter").gameObject;
        // The model is created with the UI map type, then parented under UI_MyCharacter with a
        // fixed offset, a 180 degree turn about Y and a scale of 280.
        pcObj = CharacterFactory.CreateCharacter(playerInfo, SceneManager.eMAP_CREATE_TYPE.UI);
        pcObj.transform.parent = parent.transform;
        pcObj.transform.localPosition = new Vector3(0, 0, 300);
        pcObj.transform.localEulerAngles = new Vector3(-5, 180, 0);
        pcObj.transform.localScale = new Vector3(280, 280, 280);
        pcObj.name = "myPvpChar";
    }

    public void SetMyPets()
    {
        List<SummonData> summonDataList = PetManager.Instance.GetEquipSummonData();
        // Slots Sp_MyPetSlot0 to 2 are hidden first; then equipped summon i fills slot i with its
        // icon from the UI_IGSummonIcon_A atlas, so slots past the list's count stay hidden.
        UISprite[] sArray = new UISprite[ 3 ];
        for (int i = 0; i < sArray.Length; i++) {
            sArray[ i ] = transform.FindChild("UI_MyInfo/Sp_MyPetSlot" + i + "/Sp_PetPic").GetComponent<UISprite>();
            sArray[ i ].gameObject.SetActive(false);
        }
        for (int i = 0; i < summonDataList.Count; i++) {
            sArray[ i ].atlas = ResourceManager.instance.GetAtlas("UI_IGSummonIcon_A");
            sArray[ i ].spriteName = summonDataList[ i ].m_PlayerSummonIconName;
            sArray[ i ].gameObject.SetActive(true);
        }
    }

    public void SetChallengersInfo(List<PvpUserLobbyInfo> usersInfo)
    {
        // Sorts the caller's list in place by ascending rank, so row UI_Challenger0 gets the
        // lowest rank number; a row UI_Challenger{i} must exist for every entry.
        usersInfo.Sort((data0, data1) => { return data0.rank.CompareTo(data1.rank); });
        for (int i = 0; i < usersInfo.Count; i++) {
            UI_ChallengerInfo uiChallenger = transform.FindChild("UI_Challengers/UI_Challenger" + i).GetComponent<UI_ChallengerInfo>();
            // A row without the component gets one added at runtime, and that component is
            // remembered in challengerInfo.
            if (uiChallenger == null) {
                uiChallenger = transform.FindChild("UI_Challengers/UI_Challenger" + i).gameObject.AddComponent<UI_ChallengerInfo>();
                challengerInfo.Add(uiChallenger);
            }
            uiChallenger.SetPvpUserInfo(usersInfo[i]);
        }
    }

    public void SetActive(bool bActive)
    {
        if (bActive) {
            SetMyCharacter();
			SetActiveOtherUI(false);
        }
        else {
            // Closing clears the pause flag and destroys the model that was made when the lobby
            // opened.
            InGameManager.instance.m_bPauseAll = false;
            DestroyObject(pcObj);
            // This check runs before gameObject.SetActive(false) below, so the HUD is restored
            // only if the lobby was visible; closing a lobby that is already hidden leaves the HUD
            // as it is.
            if (GetActive()) {
				SetActiveOtherUI(true);
            }
        }
        gameObject.SetActive(bActive);
    }

	public bool GetActive()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// Callers pass the opposite of the lobby's own state, so the D-pad, menu show button, potion
	/// buttons, top info and GPGS button are hidden while the lobby is open.
	/// </summary>
	private void SetActiveOtherUI( bool bActive )
	{
		InGameManager.instance.m_uiDPad.gameObject.SetActive( bActive );
		InGameManager.instance.m_uiMenu.m_btShow.gameObject.SetActive( bActive );
		InGameManager.instance.m_uiPotionButtons.SetActive( bActive );
		InGameManager.instance.m_uiInGameTopInfo.gameObject.SetActive( bActive );
		InGameManager.instance.m_uiGPGSButton.gameObject.SetActive( bActive );
	}

    private void ClickTakeRankers()
    {
    }

    private void ClickClose()
    {
        SetActive(false);
    }
}
