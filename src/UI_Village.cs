/*
 * Runs the village hub screen. Awake shows the top info bar and the quest component, sets the
 * character icon from player 0's job and wires each menu button to a scene-state change, with the
 * guild button opening a not-ready popup instead. It also hides the new-mark badges, and hides the
 * free-pass panel once the pass is used. Start ties the side-button toggle to its slide tween.
 * Update polls player 0's exp and level every frame, and rewrites the slider and name label only
 * when a value has changed.
 */
using UnityEngine;

public class UI_Village : BaseScene 
{
	UIButton        m_btTalk;
	UISlider		m_sliderEXP;
	/// <summary>
	/// Starts at -1 so the first SetEXP call writes the slider for any non-negative exp.
	/// </summary>
	float			m_fCurEXP = -1;
	/// <summary>
	/// Defaults to 0, so SetLevel first writes the name label once the level differs from 0.
	/// </summary>
	long			m_nCurLevel; 
	UIToggle		m_tgSide;
	UILabel			m_lbName;

	void Awake()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
		UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

		m_sliderEXP = transform.Find("UI_CharacterInfo/Pb_Exp").GetComponent<UISlider>();

        UISprite sprite = transform.Find("UI_CharacterInfo/UI_Icon/Sp_Character").GetComponent<UISprite>();
        sprite.spriteName = PlayerManager.instance.playerInfoList[0].jobType.ToString();

		m_lbName = transform.Find("UI_CharacterInfo/UI_Name/Lb_Name").GetComponent<UILabel>();

		UIButton	btn = transform.Find("UI_Buttons/Bt_Advanture").GetComponent<UIButton>();
		// Each menu button passes its target scene to ClickVillageUIButton; EventDelegate.Set
		// replaces any handler already on the button.
		EventDelegate.Set(btn.onClick, () => { ClickVillageUIButton(SceneManager.eSCENE_STATE.StageSelect); } );

		btn = transform.Find("UI_Buttons/Bt_Battle").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, () => { ClickVillageUIButton(SceneManager.eSCENE_STATE.BattleLobby); } );

		btn = transform.Find("UI_Buttons/Bt_Smithy").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, () => { ClickVillageUIButton(SceneManager.eSCENE_STATE.BlacksmithShop); } );
		btn = transform.Find("UI_Buttons/Bt_Skill").GetComponent<UIButton>();
		btn = transform.Find("UI_Buttons/Bt_Shop").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, () => { ClickShop(); });

		btn = transform.Find("UI_Buttons/Bt_Quest").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, () => { ClickVillageUIButton(SceneManager.eSCENE_STATE.Scenario); } );
		UISprite sp_New = transform.Find("UI_Buttons/Bt_Quest/Sp_New").GetComponent<UISprite>();
		// New-mark badges on the quest and side buttons all start hidden.
		sp_New.gameObject.SetActive(false);

		btn = transform.Find("UI_Buttons/Bt_Inventory").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, () => { ClickVillageUIButton(SceneManager.eSCENE_STATE.Inventory); } );

		btn = transform.Find("Tg_SideButtons/UI_Buttons/Bt_Achievement").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, () => { ClickVillageUIButton(SceneManager.eSCENE_STATE.Mission); } );
		UISprite sp_achi = btn.transform.Find("Sp_New").GetComponent<UISprite>();
		sp_achi.gameObject.SetActive(false);

		btn = transform.Find("Tg_SideButtons/UI_Buttons/Bt_Guild").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, () => { ShowReadyPopup(); } );
		UISprite sp_ped = btn.transform.Find("Sp_New").GetComponent<UISprite>();
		sp_ped.gameObject.SetActive(false);

		btn = transform.Find("Tg_SideButtons/UI_Buttons/Bt_Friend").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, () => { ClickVillageUIButton(SceneManager.eSCENE_STATE.Friend); } );
		UISprite sp_FriendMail = btn.transform.Find("Sp_New").GetComponent<UISprite>();
		sp_FriendMail.gameObject.SetActive(false);

		m_btTalk = transform.Find("UI_Buttons/Bt_Talk").GetComponent<UIButton>();
		EventDelegate.Set(m_btTalk.onClick, () => { ClickTalk(); } );

		UIButton btnCharacter = transform.Find("UI_CharacterInfo/UI_Icon/Sp_Frame").GetComponent<UIButton>();
		EventDelegate.Set(btnCharacter.onClick, () => { ClickVillageUIButton(SceneManager.eSCENE_STATE.Inventory); } );

        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Quest);		
			
		// The free-pass panel is hidden once the day-of-week dungeon free pass has been used.
		if(DayOfTheWeekDungeonManager.instance.bFreePassUse)
			transform.FindChild("UI_FreePass").gameObject.SetActive(false);
	}
	
	void Start()
	{
		// Side Button
		var tp = transform.Find("Tg_SideButtons").GetComponent<TweenPosition>();
		m_tgSide = transform.Find("Tg_SideButtons").GetComponent<UIToggle>();
        // Each toggle change plays the side-panel tween forward when the toggle is on and in
        // reverse when it is off.
        EventDelegate.Add(m_tgSide.onChange, () => { ClickSide(m_tgSide.value, tp); } );
		UISprite sp_achi = tp.transform.Find("Sp_New").GetComponent<UISprite>();
		sp_achi.gameObject.SetActive(false);
	}

	void Update()
	{
		SetEXP();
		SetLevel();
	}

	/// <summary>
	/// Lets other code show or hide the talk button.
	/// </summary>
	public void SetTalkActive(bool bActive)
	{
		m_btTalk.gameObject.SetActive(bActive);
	}

	void ClickSide(bool bActive, TweenPosition tp)
	{
		const bool FORWARD = true;

		bool bSlideIn = bActive;
		if (bSlideIn == false) 
		{
			tp.PlayReverse();
		}
		else if (bSlideIn == FORWARD) 
		{
			tp.PlayForward();
		}
	}

	void SetEXP()
	{
		long currEXP = PlayerManager.instance.m_PlayerInfo[0].exp;
		// The target is the next-level exp from the level-up table row for the current level.
		int tgtEXP = (int)PlayerManager.instance.m_playerLevelupData[(int)PlayerManager.instance.m_PlayerInfo[0].level].m_nNextExp;
		if (currEXP != m_fCurEXP)
		{
			// Fraction of the way to the next level: 300 exp out of 1200 fills the bar to 0.25.
			m_sliderEXP.value = (float)currEXP / (float)tgtEXP;
			m_fCurEXP = currEXP;
		}
	}

	void SetLevel()
	{
		if (m_nCurLevel != PlayerManager.instance.m_PlayerInfo[0].level)
		{
			m_nCurLevel = PlayerManager.instance.m_PlayerInfo[0].level;
            string  strName = PlayerManager.instance.m_PlayerInfo[0].strName;
			// NGUI's [FFB350] and [-] markup colors only the level part of the name label.
			m_lbName.text = string.Format("[FFB350]LV {0}[-]   {1}", m_nCurLevel, strName);
		}
	}

	/// <summary>
	/// Single-button not-ready popup used by the guild button.
	/// </summary>
	void ShowReadyPopup()
	{
		PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null, false);
	}

	void ClickVillageUIButton(SceneManager.eSCENE_STATE sceneState)
	{
		SceneManager.instance.SetSceneState(sceneState);
	}

	void ClickShop() 
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Shop);
	}

	void ClickTalk()
	{
		TalkManager.instance.Talk();
	}
}
