/*
 * Lobby screen. Awake looks up the panels, labels and buttons under this object. It wires each
 * button to a scene switch or panel, sets each new mark from the managers' state, and leaves the
 * panels' slide tweens disabled. Start (which Unity runs after Awake) wires the side-menu toggle,
 * refreshes the friend mark and calls SetActiveLobby(true), which plays those tweens in reverse;
 * SetActiveLobby(false) plays them forward. The side toggle drives ClickShowSubMenu, which scales
 * the four side buttons and flips the arrow, and GoAttand closes that menu through the same path.
 */
using UnityEngine; 

public class UI_MyLobby : BaseScene 
{

    UIButton m_btTalk;
    /// <summary>
    /// Level last written to the labels. SetLevel compares the player's level against it and only
    /// rewrites name and level when they differ, so a level-0 player never gets the labels filled.
    /// </summary>
    long m_nCurLevel = 0;
    UIToggle m_tgSide;

    UISprite    m_spArr;

    UILabel     m_lbName;
    UILabel     m_lbLevelVal;
    
    GameObject m_goNew_Friend;
    GameObject m_goNew_Attend;

    
    TweenScale m_SelcharTS;
    TweenScale m_AttendTS;
    TweenScale m_AchievmentTS;
    TweenScale m_FriendTS;

    TweenPosition m_BgTopTP;
    TweenPosition m_BgLeftTP;
    TweenPosition m_BgRightTP;

    TweenPosition m_CInfoTP;

    TweenPosition       m_mBLeftTP;
    TweenPosition       m_sLeftTP;
    TweenPosition       m_mBRightTP;

    float m_fCurEXP = -1;

    /// <summary>
    /// New mark on the side menu's edge; Awake switches it on regardless of any state.
    /// </summary>
    GameObject      m_SlideMenuNewObj;

    void Awake ()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        // Back after an absence (the select reply asks for the check): the offline simulation, before a
        // floor is entered; the next fight shows its reward.
        MainManager.instance.CheckAskedSimulation();
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        m_BgTopTP = transform.FindChild("UI_Back/Sp_Title").GetComponent<TweenPosition>();
        m_BgLeftTP = transform.FindChild("UI_Back/UI_Left").GetComponent<TweenPosition>();
        m_BgRightTP = transform.FindChild("UI_Back/UI_Right").GetComponent<TweenPosition>();

        // The slide tweens stay off so nothing moves while the scene loads; SetActiveLobby starts
        // them later, and its false branch re-enables them explicitly before playing.
        m_BgTopTP.enabled = false;
        m_BgLeftTP.enabled = false;
        m_BgRightTP.enabled = false;

        m_CInfoTP = transform.FindChild("UI_CharacterInfo").GetComponent<TweenPosition>();
        m_CInfoTP.enabled = false;

        m_lbName = transform.Find("UI_CharacterInfo/UI_Icon/Lb_Name").GetComponent<UILabel>();
        m_lbLevelVal = transform.Find("UI_CharacterInfo/UI_Icon/Lb_Level_Value").GetComponent<UILabel>();

        UILabel classLb = transform.FindChild("UI_CharacterInfo/UI_Icon/Lb_Class").GetComponent<UILabel>();
        // The class label comes from the current character's job; a job outside these three cases
        // leaves the label's text as set in the scene.
        switch (UserManager.instance.m_CurPlayingCharInfo.playerInfo.jobType)
        {
            case eCharacter.eWarrior: classLb.text = "전사"; break;
            case eCharacter.eWizard: classLb.text = "비전술사"; break;
            case eCharacter.eArcher: classLb.text = "궁수"; break;
        }

        m_mBLeftTP = transform.FindChild("UI_Buttons/UI_Left").GetComponent<TweenPosition>();
        m_mBLeftTP.enabled = false;

        UIButton invenBt = transform.Find("UI_Buttons/UI_Left/Bt_Inventory").GetComponent<UIButton>();
        // EventDelegate.Set replaces any handlers already on onClick, so each button ends up with
        // exactly the one given here.
        EventDelegate.Set(invenBt.onClick, delegate () { ClickVillageUIButton(SceneManager.eSCENE_STATE.Inventory); });

        GameObject invenNew = invenBt.transform.FindChild("Sp_New").gameObject;
        // The inventory mark is on when any inventory item is flagged new, via GetInvenNewItem.
        invenNew.SetActive(GetInvenNewItem());

        UIButton skillBt = transform.Find("UI_Buttons/UI_Left/Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Set(skillBt.onClick, () => { this.ClickSkill(); });
        GameObject skillNew = skillBt.transform.FindChild("Sp_New").gameObject;
        // The skill mark is keyed by the name of the current character's stance type, passed as a
        // string to MainManager.GetNewMark.
        skillNew.SetActive(MainManager.instance.
            GetNewMark(UserManager.instance.m_CurPlayingCharInfo.playerInfo.m_eStanceType.ToString()));
        
        UIButton smithjBt = transform.Find("UI_Buttons/UI_Left/Bt_Smithy").GetComponent<UIButton>();
        EventDelegate.Set(smithjBt.onClick, delegate () { ClickVillageUIButton(SceneManager.eSCENE_STATE.BlacksmithShop); });
        
        UIButton shopBt = transform.Find("UI_Buttons/UI_Left/Bt_Shop").GetComponent<UIButton>();
        EventDelegate.Set(shopBt.onClick, () => { this.ClickShop(); });
        
        m_mBRightTP = transform.FindChild("UI_Buttons/UI_Right").GetComponent<TweenPosition>();
        m_mBRightTP.enabled = false;

        UIButton advantureBt = transform.Find("UI_Buttons/UI_Right/Bt_Advanture").GetComponent<UIButton>();
        EventDelegate.Set(advantureBt.onClick, () => { ClickSingleModeBuutton(); });
        
        UIButton battleBt = transform.Find("UI_Buttons/UI_Right/Bt_Battle").GetComponent<UIButton>();
        EventDelegate.Set(battleBt.onClick, delegate () { ClickVillageUIButton(SceneManager.eSCENE_STATE.WorldMap); });
        
        GameObject multiNew = battleBt.transform.FindChild("Sp_New").gameObject;
        // The battle mark shows when the current character reports a new mode.
        multiNew.SetActive(UserManager.instance.m_CurPlayingCharInfo.CheckNewMode());

        UIButton questBt = transform.Find("UI_Buttons/UI_Right/Bt_Quest").GetComponent<UIButton>();
        EventDelegate.Set(questBt.onClick, delegate () { ClickVillageUIButton(SceneManager.eSCENE_STATE.Scenario); });

        UISprite questNew = transform.Find("UI_Buttons/UI_Right/Bt_Quest/Sp_New").GetComponent<UISprite>();
        questNew.gameObject.SetActive(QuestManager.instance.m_bNewScenario);

        m_sLeftTP = transform.FindChild("Tg_SideButtons/UI_Left").GetComponent<TweenPosition>();
        m_sLeftTP.enabled = false;
        
        m_SlideMenuNewObj = transform.FindChild("Tg_SideButtons/UI_Left/Sp_New").gameObject;
        m_SlideMenuNewObj.SetActive(true);

        UIButton SelBt = transform.Find("Tg_SideButtons/UI_Left/UI_Buttons/Bt_SelChar").GetComponent<UIButton>();
        EventDelegate.Set(SelBt.onClick, () => { GoSelectCharacter(); });
        // Each side button's TweenScale is kept for ClickShowSubMenu, which plays all four
        // together.
        m_SelcharTS = SelBt.GetComponent<TweenScale>();
        
        UISprite SelNew = SelBt.transform.Find("Sp_New").GetComponent<UISprite>();
        // The character-select button's mark is always hidden.
        SelNew.gameObject.SetActive(false);

        UIButton friendBt = transform.Find("Tg_SideButtons/UI_Left/UI_Buttons/Bt_Friend").GetComponent<UIButton>();
        EventDelegate.Set(friendBt.onClick, delegate () { ClickVillageUIButton(SceneManager.eSCENE_STATE.Friend); });
        m_FriendTS = friendBt.GetComponent<TweenScale>();   
        // The friend mark is set in Start through SetFriendNew, not here, so it can be skipped
        // after a character change.
        m_goNew_Friend = friendBt.transform.FindChild("Sp_New").gameObject;
        
        UIButton attendBt = transform.Find("Tg_SideButtons/UI_Left/UI_Buttons/Bt_Attend").GetComponent<UIButton>();
        EventDelegate.Set(attendBt.onClick, delegate () { GoAttand(); });
        m_AttendTS = attendBt.GetComponent<TweenScale>();
        
        m_goNew_Attend = attendBt.transform.Find("Sp_New").gameObject;    
        // The attendance mark shows only while the attendance state is NOT_YET.
        m_goNew_Attend.SetActive(CheckAttendNew());

        UIButton achievBt = transform.Find("Tg_SideButtons/UI_Left/UI_Buttons/Bt_Achievement").GetComponent<UIButton>();
        EventDelegate.Set(achievBt.onClick, delegate () { this.ClickMissionButton(); });
        m_AchievmentTS = achievBt.GetComponent<TweenScale>();
        
        UISprite newObj = achievBt.transform.Find("Sp_New").GetComponent<UISprite>();
        newObj.gameObject.SetActive(MissionManager.instance.CheckIsMissionStateNew());


        // Fills the name and level labels; because m_nCurLevel starts at 0, this first call writes
        // them unless the level is 0.
        SetLevel();
    }

	void Start () 
    { 
        // The toggle and arrow are looked up here rather than in Awake, and ClickShowSubMenu and
        // GoAttand use both, so neither may run before Start.
        m_tgSide = transform.Find("Tg_SideButtons").GetComponent<UIToggle>();
        m_spArr = m_tgSide.transform.Find("UI_Left/Sp_SlideEdge/Sp_Arrow").GetComponent<UISprite>();
        // EventDelegate.Add appends, so this listener runs alongside any handlers the toggle
        // already has; it passes the toggle's new value to ClickShowSubMenu.
        EventDelegate.Add(m_tgSide.onChange, delegate ()
        {
            this.ClickShowSubMenu(m_tgSide.value);
        });
	
        // After a character change the friend mark is left as it was set up in the scene.
        if(!MyLobbyManager.instance.m_bChangeChar)
        {

            SetFriendNew();
        }

        // Runs the reverse leg of each panel's slide tween as the lobby opens.
        SetActiveLobby(true);
        // Stores the moment the lobby opened as MyLobbyManager's last touch time.
        MyLobbyManager.instance.prevTouchedTime = Time.time;
    }
	void Update () { }
    
    public void SetTalkActive(bool bActive)
    {
        if (m_btTalk != null)
            m_btTalk.gameObject.SetActive(bActive);
    }

    public void SetActiveLobby(bool bActive)
    {
        // The false branch enables and plays the six panel tweens forward together; the true
        // branch plays the same six in reverse. The title tween m_BgTopTP takes part in neither.
        if (bActive == false)
        {
            
            m_BgLeftTP.enabled = true;
            m_BgRightTP.enabled = true;
            m_CInfoTP.enabled = true;
            m_mBLeftTP.enabled = true;
            m_sLeftTP.enabled = true;
            m_mBRightTP.enabled = true;
            m_BgLeftTP.PlayForward();
            m_BgRightTP.PlayForward();
            m_CInfoTP.PlayForward();
            m_mBLeftTP.PlayForward();
            m_sLeftTP.PlayForward();
            m_mBRightTP.PlayForward();
        }
        else
        {
            m_BgLeftTP.PlayReverse();
            m_BgRightTP.PlayReverse();
            m_CInfoTP.PlayReverse();
            m_mBLeftTP.PlayReverse();
            m_sLeftTP.PlayReverse();
            m_mBRightTP.PlayReverse();
        }
    }
    /// <summary>
    /// Public, so the friend mark can be re-evaluated after the lobby has opened.
    /// </summary>
    public void SetFriendNew()
    {
        m_goNew_Friend.SetActive(isThereFriendNew());
    }

    /// <summary>
    /// Toggle on: the four side buttons' scale tweens run in reverse and the arrow gets y scale -1,
    /// flipping it vertically. Toggle off: they run forward and y goes back to 1. The whole scale
    /// is replaced, so x and z are set to 1 as well.
    /// </summary>
    void ClickShowSubMenu(bool bActive)
    {
        Vector3 val = new Vector3(1, 1, 1);
        if (bActive == true)
        {
            m_SelcharTS.PlayReverse();
            m_AttendTS.PlayReverse();
            m_AchievmentTS.PlayReverse();
            m_FriendTS.PlayReverse();
            val.y = -1;
        }
        else
        {
            m_SelcharTS.PlayForward();
            m_AttendTS.PlayForward();
            m_AchievmentTS.PlayForward();
            m_FriendTS.PlayForward();
            val.y = 1;
        }
        
        m_spArr.transform.localScale = val;
    }

    void ClickSide(bool bActive, TweenPosition tp)
    {
        bool bValue = true;
        Vector3 val = new Vector3(1, 1, 1);
        if (bActive == false)
        {
            tp.PlayReverse();
            val.y = 1;
        }
        else if (bActive == bValue)
        {
            tp.PlayForward();
            val.y = -1;
        }

        m_spArr.transform.localScale = val;
    }

    void SetLevel()
    {
        // Player slot 0 is read as the current hero for both the name and the level.
        if (m_nCurLevel != PlayerManager.instance.m_PlayerInfo[0].level)
        {
    
            m_nCurLevel = PlayerManager.instance.m_PlayerInfo[0].level;

            string name = PlayerManager.instance.m_PlayerInfo[0].strName;
            m_lbName.text = name.ToString();
            m_lbLevelVal.text = m_nCurLevel.ToString();
        }
    }


    /// <summary>
    /// True when the current character has any friend mail, or else when UtilManager reports a new
    /// game friend; the second check is skipped once mail is found.
    /// </summary>
    bool isThereFriendNew()
    {
        if(UserManager.instance.m_CurPlayingCharInfo.friendsMail.Count > 0)
        {
            return true;
        }

        if(UtilManager.instance.CheckNewGameFriend() == true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only for NOT_YET; every other attendance state gives false.
    /// </summary>
    bool CheckAttendNew()
    {
        if(UserManager.instance.m_attendState == eATTEND_STATE.NOT_YET)
        {
            return true;
        }

        return false;
    }

    bool GetInvenNewItem()
    {
        // Linear scan that stops at the first item flagged new; an empty inventory gives false.
        for(int i = 0; i < InventoryManager.instance.inventoryItems.Count; ++i)
        {
            if(InventoryManager.instance.inventoryItems[i].itemIsNew)
            {
                return true;
            }
        }

        return false;
    }

    bool isThereSlideMenuNew()
    {
        if(CheckAttendNew() == true)
        {
            return true;
        }

        if(MissionManager.instance.CheckIsMissionStateNew() == true)
        {
            return true;
        }

        return false;
    }

    void ShowReadyPopup()
    {
        PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null, false);
    }

    /// <summary>
    /// Shared handler for the scene buttons; the talk flag is set before every switch.
    /// </summary>
    void ClickVillageUIButton(SceneManager.eSCENE_STATE sceneState)
    {
        TalkManager.instance.m_TalkOnFlag = true;
		
		if(sceneState ==  SceneManager.eSCENE_STATE.Inventory){

            // Before switching to the inventory, the right-hand weapon's level and grade are
            // stored in PlayerManager's previous-weapon fields. An empty hand (null) leaves those
            // fields as they were.
            ItemData prevWeaponItem = PlayerManager.instance.m_PlayerInfo[0].curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT];
            if (prevWeaponItem != null)
            {
                PlayerManager.instance.m_preWeaponEffLevel = prevWeaponItem.m_lLevel;
                PlayerManager.instance.m_preWeaponEffGrade = prevWeaponItem.Grade;
            }
		}
		SceneManager.instance.SetSceneState(sceneState);
    }

    void ClickSingleModeBuutton()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.StageSelect);
    }

    void ClickMissionButton()
    {
        
        // The mission tab state is initialised before the switch to the Mission scene.
        MissionManager.instance.InitMissionUITab();
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Mission);
    }

    void ClickShop()
    {
        // The shop is a panel over the lobby, as the top bar opens it.
        InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
    }

    /// <summary>
    /// Opens the skill panel over the lobby, as the fight's menu opens it.
    /// </summary>
    void ClickSkill()
    {
        // Created once and kept on InGameManager; later clicks reuse the same component.
        if (InGameManager.instance.m_uiSkill == null)
            InGameManager.instance.m_uiSkill = (UI_Skill)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Skill);
        // The lobby's hero takes its skills, as the fight's hero does when it is made (the panel's
        // close re-applies those of the slots).
        PlayerManager.instance.m_PlayerInfo[0].playerCharBase.charUniqID = 0;
        PlayerManager.instance.m_PlayerInfo[0].playerCharBase.InitAttackInfos();
        InGameManager.instance.m_uiSkill.SetSkill();
        InGameManager.instance.m_uiSkill.SetActiveSkill(true, false);
    }

    void CheckNew()
    {
        
    }

    /// <summary>
    /// Switches to the character change screen (pick, delete, or create another character).
    /// </summary>
    void GoSelectCharacter()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.ChangeCharacter);
    }

    void GoAttand()
    {
        // The check's reply sets today's state and opens the attendance screen.
        NetworkManager.instance.networkSender.SendCheckAttendanceReq();

        // Closes the side menu: the toggle is cleared and ClickShowSubMenu is called with false,
        // so the side buttons play forward and the arrow's y scale is reset to 1.
        m_tgSide.value = false;
        ClickShowSubMenu(m_tgSide.value);
    }
}
