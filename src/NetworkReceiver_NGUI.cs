/*
 * Handles server replies for login, characters, inventory, pets, drops and rebirth. Each public
 * handler unwraps the body with FunapiMessage.GetMessage for one expected reply type, stops
 * quietly when that gives null, then switches on error_code to update shared singletons or show a
 * one-button popup with localized text. Login fills the lobby character list, selecting a
 * character builds player 0 and enters the contents flow, and logout clears per-player state and
 * returns to the title. In-game handlers read InGameManager.m_GameSaveState to decide what a reply
 * completes, and some of them release the network pause.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using Fun;
using blame_messages;
using funapi.network.fun_message;
using System.Collections.Generic;
using System;


public partial class NetworkReceiver
{
	public NetworkReceiver()
	{
	}
	//////////////////////////////////////////////
	private eRESULT IsSuccess(Dictionary<string, System.Object> dicResult)
	{
		// Only a parsed value of exactly 1 gives SUCCESS; any other number, such as 0 or -1, gives
		// FAIL. A missing "nResult" key throws from the dictionary indexer, and text that is not
		// an integer throws from int.Parse.
		int nResult = int.Parse(dicResult["nResult"].ToString()) ;		
		if( nResult == 1 )
		{
			return eRESULT.SUCCESS;	
		}
		else
		{
			return eRESULT.FAIL;
		}
	}

	private Dictionary<string,object> GetResultFromJson(object json)
	{
		// The input is serialized and parsed again, so the caller gets a new dictionary holding
		// the values as the parser reads them, not the original objects. Input that is not a
		// Dictionary<string, object> becomes null through the cast.
		string jsonString = Json.Serialize(json as Dictionary<string, object>);
		Dictionary<string,object> resultJson = Json.Deserialize(jsonString) as Dictionary<string,object>;
		return resultJson;
	}

	public void ReceiveLogin(string strMessageType, object body)
	{
		// The waiting indicator is removed before the reply is read, so it disappears even when
		// the reply is unreadable and the handler returns early.
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

		FunMessage message = body as FunMessage;
		object messageData = FunapiMessage.GetMessage(message, MessageType.LoginRepl);

		// An unreadable reply ends here with no popup and no state change.
		if (messageData == null)
			return;

		LoginRepl receiveMessage = messageData as LoginRepl;

		switch(receiveMessage.error_code) 
		{
		// Player info is cleared before the lobby data is set, so entries from an earlier session
		// do not remain. Both branches call SetLogInInfo. Only the Title scene is cast to
		// UI_Title; any other scene goes through TitleManager.
		case ErrorCode.OK:
			//맨처음 타이틀 씬 로그인 오케이면 로고에서 할 행동을 보낸다.
			if(PlayerManager.instance.m_PlayerInfo.Count > 0)
				PlayerManager.instance.ClearPlayerInfo();

			if(SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.Title)
			{
				SetLogInInfo(receiveMessage);
				UI_Title ui_Title = (UI_Title)SceneManager.instance.GetCurrentScene();
				ui_Title.ReceiveLogin();
			}
			else
			{
				SetLogInInfo(receiveMessage);
				TitleManager.instance.SetLogIn();
			}
			break;
		case ErrorCode.VERSION_CHECK:
			// Pressing the popup's button opens the store page through Application.OpenURL, and
			// login does not continue.
			PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["app_update"], CDataManager.m_LocalText["ok"], () =>  {
				Application.OpenURL("market://details?id=com.example.app");
			},false);
			break;
		case ErrorCode.BAN_USER:
			PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["id_banned"], CDataManager.m_LocalText["ok"], null,false);
			break;
		default:
			// For codes with no case of their own, the popup shows the enum name of the error
			// code.
			PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"], null,false);
			break;
		}
	}

	/// <summary>
	/// Appends one lobby entry for each character in the reply; nothing is cleared here. Optional
	/// fields are applied only when their Specified flag is set, and an unset field keeps the
	/// earlier value.
	/// </summary>
	void SetLogInInfo(LoginRepl receiveMessage)
	{
		for(int index = 0; index < receiveMessage.characters.Count; index ++)
		{
			CharacterLobbyInfo characterLobbyInfo = new CharacterLobbyInfo(receiveMessage.characters[index]);
            UserManager.instance.AddCharacterLobbyInfo(characterLobbyInfo);
        }

        if (receiveMessage.select_characterSpecified == true)
		{
			UserManager.instance.m_last_select_character = receiveMessage.select_character;
        }         

        if (receiveMessage.current_timeSpecified == true)
        {
            UI_Menu.LoginTime = UI_Menu.ServerTimeToTicks(receiveMessage.current_time);
        }

		if(receiveMessage.cashSpecified == true)
		{
			UserManager.instance.cash = receiveMessage.cash;
		}

		// This is always set to the reply's character count, even when the count is 0. For
		// example, 3 characters give iUserCount 3.
		UserManager.instance.iUserCount = receiveMessage.characters.Count;
    }

	public void ReceiveLogOut(string strMessageType, object body)
	{		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
		FunMessage message = body as FunMessage;
		object messageData = FunapiMessage.GetMessage(message, MessageType.LogOutRepl);
		
		if (messageData == null)
			return;
		LogOutRepl receiveMessage = messageData as LogOutRepl;
		// The flag is set for every readable reply, including non-OK ones. Only the OK case resets
		// any state.
		NetworkManager.instance.m_bSendLogOut = true;
		
		switch(receiveMessage.error_code) 
		{
		case ErrorCode.OK:
			
			// The reset order runs from managers to local DB tables to player 0's dictionaries,
			// and ends with PlayerPrefs and the flow change. m_PlayerInfo must hold an entry 0
			// here.
			InventoryManager.instance.m_IngameEquipItem = false;
			UserManager.instance.m_CharacterInfos.Clear();
			InGameManager.instance.CleanUpFloor();
			InGameManager.instance.m_bAutoBoss = false;
			InGameManager.instance.m_fadeOutStep = 0;
			InGameManager.instance.m_CurGroupRankers.Clear();
			CDataManager.InitShopDatas();

			NpcManager.instance.InitSummonDatas();

			//Pref DataBase Player Data Clear
			LocalDBManager.instance.m_DbDataInfoSummon.Clear();
			LocalDBManager.instance.m_DbDataInfo_MyShop.Clear();
			LocalDBManager.instance.m_DbDataInfo_Mission.Clear();
			LocalDBManager.instance.m_DbDataInfo_Potion.Clear();
			
			//로컬 플레이어 포션 데이터 초기화 , 로컬플레이어 씬에서의 아이템 초기화 
			//로컬 플레이어 Shop 데이터 초기화 
			PlayerManager.instance.m_PlayerInfo[0].myPotionDic.Clear();

			PlayerManager.instance.m_PlayerInfo[0].myShopPurchaseDic.Clear();
			PlayerManager.instance.m_PlayerInfo[0].purchasedShopInfoDic.Clear();
			PlayerManager.instance.m_PlayerInfo[0].m_ItemStatus.affects.Clear();
			// The affects are cleared before m_ItemStatus is set to null, because after that line
			// the list can no longer be reached.
			PlayerManager.instance.m_PlayerInfo[0].m_ItemStatus = null;
			// For a guest account converted to Google, the "ID" pref is copied into m_GuestLoginID
			// before DeleteAll wipes it. Other login types lose every pref.
			if(MainManager.instance.m_LastLogInType == eLOGIN_TYPE.GUEST_TO_GOOGLE)
			{
				NetworkManager.instance.m_GuestLoginID = PlayerPrefs.GetString("ID");
				PlayerPrefs.DeleteAll();
			}
			else
			{
				PlayerPrefs.DeleteAll();
			}
			// The flow changes to the title last, after all the resets above.
			LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eTITLE);
			break;
		}
	}

	/// <summary>
	/// Only ALREADY_LOGINED is handled, and any other code is ignored. The duplicate flag and a
	/// time scale of 0 stop scaled game time until the popup's button exits the application.
	/// </summary>
	public void BroadCastDuplicatedLogIn(string strMessageType, object body)											// broadcastduplicatedlogin
	{
		FunMessage message = body as FunMessage;
		object messageData = FunapiMessage.GetMessage(message, MessageType.BroadCastDuplicatedLogInRepl);

		if (messageData == null)
			return;
		BroadCastDuplicatedLogInRepl receiveMessage = messageData as BroadCastDuplicatedLogInRepl;
		string msg;

		switch(receiveMessage.error_code)
		{
		case ErrorCode.ALREADY_LOGINED:							
			NetworkManager.instance.DUPLICATEDLOGIN = true;
			Time.timeScale = 0;									//	게임을 종료 시킨다....
			msg = CDataManager.m_LocalText["duplicated_login_msg"];
			PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], () =>{
					MainManager.instance.ApplicationExit();
				}, false);
			
			break;
		}
	}    

	/// <summary>
	/// Unlike login, this handler does not remove the indicator. NO_DATABASE and DUPLICATED_ID show
	/// popups on the CharacterSelect component, while NO_EXIST only logs.
	/// </summary>
	public void ReceiveCreateCharacter(string strMessageType, object body)
	{
		FunMessage message = body as FunMessage;
		object messageData = FunapiMessage.GetMessage(message, MessageType.CreateCharacterRepl);
		
		if (messageData == null)
			return;

		CreateCharacterRepl receiveMessage = messageData as CreateCharacterRepl;
		string msg = string.Empty;

		switch(receiveMessage.error_code) 
		{
		case ErrorCode.NO_DATABASE:
			UI_CharacterSelect ui_characterSelect = (UI_CharacterSelect)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CharacterSelect);
			ui_characterSelect.ShowErrorPopup();
			break;
		case ErrorCode.NO_EXIST:
			Debug.Log("캐릭터가 존재 하지 않음");
			break;
		case ErrorCode.DUPLICATED_ID:
			UI_CharacterSelect ui_AddCharacterSelect = (UI_CharacterSelect)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CharacterSelect);
			ui_AddCharacterSelect.ShowExistIDPopup();
			break;
		case ErrorCode.OK:
			// An OK reply without a character gets the same feedback popup as an unknown code.
			if(receiveMessage.character != null)
			{
                // Both pref keys are deleted, so the new character starts without those saved
                // values.
                if (PlayerPrefs.HasKey("DailyCheckTime"))
                    PlayerPrefs.DeleteKey("DailyCheckTime");
                //캐릭터만들때 camera phaer가 attackjump가지고있는것을 없애줌
                if (PlayerPrefs.HasKey("QuarterViewCameraModeEnumValue"))
                    PlayerPrefs.DeleteKey("QuarterViewCameraModeEnumValue");


				UI_CharacterSelect ui_select = (UI_CharacterSelect)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CharacterSelect);
				ui_select.m_Select_CharacterInfo = new CharacterLobbyInfo(receiveMessage.character);
				// Potions are filled from the reply only if the constructor left the dictionary
				// null. A repeated potion code would make Dictionary.Add throw.
				if(ui_select.m_Select_CharacterInfo.playerInfo.myPotionDic == null)
				{
					ui_select.m_Select_CharacterInfo.playerInfo.myPotionDic = new Dictionary<int, PotionData>();
					for(int i=0;i<receiveMessage.potions.Count;i++)
						ui_select.m_Select_CharacterInfo.playerInfo.myPotionDic.Add((int)receiveMessage.potions[i].code, PlayerManager.instance.GetPotionData(receiveMessage.potions[i])) ;
				}

				// first_pet_index is 1-based here. For example, a value of 3 marks
				// m_PlayerSummonList[2] as acquired with count 1.
				ui_select.m_Select_CharacterInfo.playerInfo.firstPet_Index = (int)receiveMessage.first_pet_index;
				NpcManager.instance.m_PlayerSummonList[ui_select.m_Select_CharacterInfo.playerInfo.firstPet_Index - 1].Acquire = true;
				NpcManager.instance.m_PlayerSummonList[ui_select.m_Select_CharacterInfo.playerInfo.firstPet_Index - 1].isAcquire = true;
				NpcManager.instance.m_PlayerSummonList[ui_select.m_Select_CharacterInfo.playerInfo.firstPet_Index - 1].nCount = 1;

				// Starting cash is granted only on a first character creation, not while changing
				// characters, and only when the field is present.
				if (MyLobbyManager.instance.m_bChangeChar == false && receiveMessage.start_cashSpecified == true)
				{
					UserManager.instance.SetGoods(RewardType.CASH, receiveMessage.start_cash);
				}

				UserManager.instance.AddCharacterLobbyInfo(ui_select.m_Select_CharacterInfo);
				++UserManager.instance.iUserCount;
                // The new character becomes the current one by uid unless the previous scene was
                // MyLobby.
                if (SceneManager.instance.GetPrevScene() != SceneManager.eSCENE_STATE.MyLobby)
                {
                    UserManager.instance.SetCharacterIndex(receiveMessage.character.uid);
                    UserManager.instance.SetCurrentPlayingCharacterInfo(UserManager.instance.m_CurPlayingCharIdx);
                }

				// After the lobby data is stored, the select-character action runs for the new
				// character.
				ui_select.ClickButton_SendSelChar();

				//tapjoy char class place
				if (receiveMessage.character.attrclass == blame_messages.CharacterClass.MALE_CLASS)
				{
					SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.first_time_experience.ToString(),
					                                  SOLVITIX.TapjoyMgr.eACTIVITY.newcharater_male.ToString());
				}
				else
				{
					SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.first_time_experience.ToString(),
					                                  SOLVITIX.TapjoyMgr.eACTIVITY.newcharater_female.ToString());
				}
			}
			else
			{
				msg = CDataManager.m_LocalText["ask_to_front"];
				PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["feedback"], () =>{
					UserManager.instance.ClickFeedback();
				}, false);
			}
			break;
		default:
			msg = CDataManager.m_LocalText["ask_to_front"];
			PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["feedback"], () =>{
				UserManager.instance.ClickFeedback();
			}, false);
			break;
		}
	}

	public void ReceiveDeleteCharacter(string strMessageType, object body)
	{
		FunMessage message = body as FunMessage;
		object messageData = FunapiMessage.GetMessage(message, MessageType.DeleteCharacterRepl);
		
		if (messageData == null)
			return;
		DeleteCharacterRepl receiveMessage = messageData as DeleteCharacterRepl;
		
		switch(receiveMessage.error_code) 
		{
		case ErrorCode.OK:
			UI_ChangeCharacter ui_CharacterLobby = (UI_ChangeCharacter)SceneManager.instance.GetCurrentScene();
			LobbyManager.instance.DeleteCharacter(ui_CharacterLobby.DeletedCharacter);
			// The played character's index follows the shorter list, and the screen is built
			// again with the characters that are left.
			UserManager.instance.SetCharacterIndex(UserManager.instance.m_CurPlayingCharInfo.UniqueIndex);
			SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.ChangeCharacter);
			break;
		default:
			//LogError show to user , Error Code is message.error_code;
			PopupManager.instance.ShowPopupOneButton(receiveMessage.error_code.ToString(), CDataManager.m_LocalText["ok"], null,false);
			break;
		}
	}


	/// <summary>
	/// Builds the full player state for the chosen character, then resets the scene stack to
	/// MyLobby and switches to the contents flow. m_bChangeChar chooses between first entry and a
	/// character change, and it is reset to false only at the very end.
	/// </summary>
	public void ReceiveSelectCharacterRepl(string strMessageType, object body)
	{
		FunMessage message = body as FunMessage;
		object messageData = FunapiMessage.GetMessage(message, MessageType.SelectCharacterRepl);
		
		if (messageData == null)
			return;

		SelectCharacterRepl receiveMessage = messageData as SelectCharacterRepl;

		switch(receiveMessage.error_code) 
		{
		case ErrorCode.OK:
		{
			//타이틀에서 선택 로컬 캐릭터를 선택했을때 
			CharacterLobbyInfo ui_select = new CharacterLobbyInfo(receiveMessage.select_character);

			// The entry is stored at the current index before it becomes the current playing info,
			// which the steps below read.
			UserManager.instance.InsertCharacterLobbyInfo(UserManager.instance.m_CurPlayingCharIdx, ui_select);        //m_CurPlayingCharInfo는 아직 set전이라서 설정하지 않음
			UserManager.instance.SetCurrentPlayingCharacterInfo(UserManager.instance.m_CurPlayingCharIdx);     //멀티 플레이어를 위해 설정해줌

			// A character made or picked while another is loaded takes its place (its object
			// destroyed) as player 0, whose level and saves are read below.
			if (PlayerManager.instance.m_PlayerInfo.Count > 0)
			{
				GameObject.DestroyObject(PlayerManager.instance.m_PlayerInfo[0].playerObj);
				PlayerManager.instance.m_PlayerInfo.Clear();
			}
			// The character class, as an int, picks the player data to create. Both branches load
			// the same info into slot 0, and a character change first applies
			// SetCharacterChangeDatas.
			PlayerManager.instance.InitPlayerInfoData((int)(receiveMessage.select_character.attrclass));            
            if(MyLobbyManager.instance.m_bChangeChar == false )
            {
                PlayerManager.instance.LoadPlayerInfo(UserManager.instance.m_CurPlayingCharInfo.playerInfo, 0);
            }
            else//Change Character 설정정보,OptimizeType 생성 본인 전용
            {
                InGameManager.instance.SetCharacterChangeDatas();
                PlayerManager.instance.LoadPlayerInfo(UserManager.instance.m_CurPlayingCharInfo.playerInfo, 0);
            }            
			
			MissionManager.instance.LoadMission(receiveMessage.missions);
			
			SkillDataManager.instance.SetMySkillInfo(receiveMessage.skills);
			// The current stance's skills in slots (1-based) are the played character's skill slots, as a party member's are.
			for (int i = 0; i < receiveMessage.skills.Count; i++)
			{
				SkillInfo skill = receiveMessage.skills[i];
				// Only skills of the current stance with slot_no from 1 to m_nCurSkillCount fill a
				// slot. For example, with a count of 4, slot_no 2 writes curSkillSlots[1], while
				// slot_no 0 or 5 is skipped.
				if (skill.stance == (long)receiveMessage.select_character.current_stance && skill.slot_no > 0 && skill.slot_no <= PlayerManager.instance.m_PlayerInfo[0].m_nCurSkillCount)
					PlayerManager.instance.m_PlayerInfo[0].curSkillSlots[skill.slot_no - 1] = skill.id;
			}
			
			PlayerManager.instance.SetMyPotion(receiveMessage.potions);	
			PlayerManager.instance.SetMyShop(receiveMessage.myshop);
			PlayerManager.instance.SetMyPets(receiveMessage.mypets);

			PlayerManager.instance.SetMyShopPurchasedTime(receiveMessage.purchasedShop_TimeInfo);
			PlayerManager.instance.SetMyPurchasedSkillPoint(receiveMessage.purchasedShop_TimeInfo);
			
			// Each of the three mailbox tabs gets its own new-mail flag from the reply.
			InGameManager.instance.m_MailBoxTapNew[0] = receiveMessage.mailbox_tab_new_0;
			InGameManager.instance.m_MailBoxTapNew[1] = receiveMessage.mailbox_tab_new_1;
			InGameManager.instance.m_MailBoxTapNew[2] = receiveMessage.mailbox_tab_new_2;
			
			//서버에 저장된 Tuto 정보를 받아준다
			TutorialManager.instance.SetMyTutorialByServer(receiveMessage.tutorial_type, receiveMessage.tutorial_step, receiveMessage.tutorial_is_complete);
			
			MainManager.instance.m_bCheckSimul = true;
			TitleManager.instance.m_bFromTitle = true;

			//로컬디비에 저장해준다 
			LocalDBManager.instance.PutCharacterData( PlayerManager.instance.m_PlayerInfo[0] );
			// The local copy is read back when its save counter is not behind the server's.
			LocalDBManager.instance.LoadCharacter();
			if (LocalDBManager.instance.CheckSavedVersion())
				LocalDBManager.instance.LoadCharacterInfoByDBData();
							
			//받아온 Cash 정보를 넣어준다 
			UserManager.instance.InsertGoods(RewardType.CASH, receiveMessage.remain_cash);
					
			//인게임에 들어가면서 나의 아이템에 있는 OptimizeCode를 0으로 해준다 
			//인벤 데이터에서 움직이는 데이터를 제외한 것을 사용함으로 m_bUseUniqueIDCount = false로 바꿔줌 이것은 인게임에서 바꿔줘야할 코드 UniqueID를 Recive에서 바뀌주는것은 위험부담이 크다고 판단
			InGameItemManager.instance.m_bUseUniqueIDCount = false;
			InventoryManager.instance.CleanNewItemPool();
			//Server와 연동되는 상점의 갱신부분 Server로 부터 받아온 기간제 데이터 셋 용도
			//(CharacterLobbyInfo -> playerInfo -> 캐릭터SetPurchaseShopItemInfo())으로 옮겨짐. 
			//Change Character에서도 정상 작동
			UserManager.instance.m_CurPlayingCharInfo.SetPurchaseShopItemInfo();

			// The new stack holds only MyLobby, so backing out of the contents flow cannot return
			// to the title or select screens.
			Stack<SceneManager.eSCENE_STATE> stackScene = new Stack<SceneManager.eSCENE_STATE>();
			 
			stackScene.Push(SceneManager.eSCENE_STATE.MyLobby);
			SceneManager.instance.ResetSceneStack(stackScene);
			LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);   
           
            //캐릭터 체인지 할때 위에셋팅히고 Scene체인지 비동기 로드하는중 아래 셋팅이 돌아감 완료 되기전에
            //Recive가 돌아가버리면 셋 데이터 초기 설정이 되어버림
            //해당 Recive의 순서를 옮김
            if (MyLobbyManager.instance.m_bChangeChar == false)
            {
                // The heartbeat starts only on first entry. A character change keeps the heartbeat
                // that is already running.
                UserManager.instance.BeginSendingHeartBeat();
            }

			RaidManager.instance.Initialize();
            // This is reset last, so every check above, and ReceiveCreateCharacter before it, sees
            // the value set before the reply arrived.
            MyLobbyManager.instance.m_bChangeChar = false;
			
		} break;
		default:
		{
			string msg = CDataManager.m_LocalText["wrong_request"];
			PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null,false);
		}	break;
		}
	}

	public void ReceivePlayerLevelUp(string strMessageType, object body)
	{
		FunMessage message = body as FunMessage;
		object messageData = FunapiMessage.GetMessage(message, MessageType.PlayerLevelUpRepl);
		
		if (messageData == null)
			return;

		PlayerLevelUpRepl receiveMessage = messageData as PlayerLevelUpRepl;

		switch(receiveMessage.error_code) 
		{
		case ErrorCode.OK:
			// The level, exp and skill point fields are applied independently. A level resets
			// GainedExp to 0, and only a level triggers SetPlayerLevelUp.
			bool isRealLevelUp = false;
			if(receiveMessage.levelSpecified)
			{
				PlayerManager.instance.m_PlayerInfo[0].level = receiveMessage.level;
				PlayerManager.instance.m_PlayerInfo[0].GainedExp = 0;
				isRealLevelUp = true;
			}
			
			if(receiveMessage.expSpecified)
			{
				PlayerManager.instance.m_PlayerInfo[0].exp = receiveMessage.exp;
			}
			
			if(receiveMessage.my_skill_pointSpecified)
			{
				PlayerManager.instance.m_PlayerInfo[0].MySkillPoint = (int)receiveMessage.my_skill_point;
				// A new skill point sets the new mark keyed by the NORMAL_ATTACK stance name.
				MainManager.instance.SetNewMark(StanceType.NORMAL_ATTACK.ToString(), true);
			}

			if (isRealLevelUp)
				InGameItemManager.instance.SetPlayerLevelUp();

			break;
		// FALSE_DATA_ACCESS is ignored with no popup, here and in the handlers below.
		case ErrorCode.FALSE_DATA_ACCESS:
		{
			break;
		}default:
		{
			string msg = CDataManager.m_LocalText["wrong_request"];
			PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null,false);
		}break;
		}
	}

	public void ReceiveSimpleCharacterInfoRepl(string strMessageType, object body)
	{
		FunMessage message = body as FunMessage;
		object messageData = FunapiMessage.GetMessage(message, MessageType.SimpleCharacterInfoRepl);
		
		if (messageData == null)
			return;
		SimpleCharacterInfoRepl receiveMessage = messageData as SimpleCharacterInfoRepl;
		
		switch(receiveMessage.error_code) 
		{
		case ErrorCode.OK:
			// Of the save states, only LEVELUP has an effect. Every OK reply then sets the state
			// to NONE, while error replies leave it as it was.
			switch(InGameManager.instance.m_GameSaveState)
			{
			case InGameManager.eGAME_SAVE_STATE.LEVELUP:
				InGameItemManager.instance.SetPlayerLevelUp();
				break;
			case InGameManager.eGAME_SAVE_STATE.DIE:
				break;
			case InGameManager.eGAME_SAVE_STATE.NPCGROUP_ALL_DIE:
				break;
			}
			InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;
			break;
		case ErrorCode.FALSE_DATA_ACCESS:
		{
			break;
		}default:
		{
			// The log records the session-closed flag, the connection state and the error code
			// before the generic popup.
			Debug.Log("@@@ SimpleCharacterInfoRepl / m_bSessionClosed = " + NetworkManager.instance.m_bSessionClosed + "/ Connected = " + NetworkManager.instance.network.Connected + "/ ErrMsg = " + receiveMessage.error_code);
			string msg = CDataManager.m_LocalText["wrong_request"];
			PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null,false);
		}	break;
		}
	}
    //서버에 인벤데이터가 등록 되는 시기
    //이펙트 이후 스킬 사인,악세서리 구매
    public void ReceivePutInInventory(string strMessageType, object body)
    {
        FunMessage message = body as FunMessage;
        object messageData = FunapiMessage.GetMessage(message, MessageType.PutInInventoryRepl);

        if (messageData == null)
            return;

        PutInInventoryRepl receiveMessage = messageData as PutInInventoryRepl;
        String msg = String.Empty;
        switch (receiveMessage.error_code)
        {
            // PUTINVENTORY shows the stage clear and returns to NONE. OPEN_GOLDBOX opens the gold
            // shop popup when its data exists and leaves the state unchanged.
            case ErrorCode.OK:
                //인게임의 경우
                //정상적으로 인벤데이터가 등록되면 이펙트가 출력되고, 클리어 스테이지 연출  
                if (InGameManager.instance.m_GameSaveState == InGameManager.eGAME_SAVE_STATE.PUTINVENTORY)
                {
					InGameManager.instance.m_uiInGameInfo.SetClearStage();
					InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;
				}
				else if(InGameManager.instance.m_GameSaveState == InGameManager.eGAME_SAVE_STATE.OPEN_GOLDBOX)
				{
					if(InventoryManager.instance.m_PopupGoldShopData != null)
					{
						InGameManager.instance.m_uiInven.m_inventoryItems.inventoryStep = 1;
						InGameManager.instance.m_uiGoldShopPopup.Show( InventoryManager.instance.m_PopupGoldShopData, null ,true);
					}
				}
				break;
            case ErrorCode.INVALID_ID:
                //타이틀씬 skill point구매 오류 여기 받음
                msg = CDataManager.m_LocalText["save_fail_inven"] + "\n" + CDataManager.m_LocalText["no_exist_item"];
                PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null, false);
                break;
            case ErrorCode.TIMEOUT:
                msg = CDataManager.m_LocalText["save_fail_inven"] + "\n" + CDataManager.m_LocalText["save_fail_item"];
                PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null, false);
                break;
            case ErrorCode.ERR_ITEM_LEVELUP:
                msg = CDataManager.m_LocalText["err_item_levelup"];
                PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["feedback"], () => { UserManager.instance.ClickFeedback(); }, false);
                break;
            case ErrorCode.FALSE_DATA_ACCESS:
                {
                    break;
                }
            default:
                {
                    msg = CDataManager.m_LocalText["wrong_request"];
                    PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null, false);
                }
                break;
        }
		// The pause is released after every reply, OK or error, except while the state is still
		// OPEN_GOLDBOX. A PUTINVENTORY reply has already moved to NONE, so it releases the pause
		// as well.
		if(InGameManager.instance.m_GameSaveState != InGameManager.eGAME_SAVE_STATE.OPEN_GOLDBOX)
		{
			InGameManager.instance.NetworkPause(false);
		}
    }

	public void ReceivePutInPet(string strMessageType, object body)
	{
		FunMessage message = body as FunMessage;
		object messageData = FunapiMessage.GetMessage(message, MessageType.PutInPetRepl);
		
		// The pause is released before the null check, so even an unreadable reply resumes the
		// game.
		InGameManager.instance.NetworkPause(false);

		if (messageData == null)
			return;


		PutInPetRepl receiveMessage = messageData as PutInPetRepl;
		string msg = string.Empty;

		switch(receiveMessage.error_code) 
		{
		case ErrorCode.OK:
			break;
		default:
		{
			msg = CDataManager.m_LocalText["wrong_request"];
			PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null,false);
		}	break;
		}
	}

	public void ReceiveDropItem(string strMessageType, object body)
	{ 
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
		FunMessage message = body as FunMessage;
		object messageData = FunapiMessage.GetMessage(message, MessageType.DropItemRepl);
		
		if (messageData == null)
			return;
		DropItemRepl receiveMessage = messageData as DropItemRepl;
		switch(receiveMessage.error_code) 
		{
		case ErrorCode.OK:
			//아이템 Deserialize String->struct
			if(receiveMessage.dropitem != null)
			{
				// A boss drop is parsed a second time into m_BossDropItem for display, but
				// dropItem is the object inserted into the inventory in both cases.
				InGameManager.instance.dropItem = NetworkManager.instance.ParseItemInfo(receiveMessage.dropitem);
				
				if(receiveMessage.is_boss == true)
				{
					InGameManager.instance.m_BossDropItem = NetworkManager.instance.ParseItemInfo(receiveMessage.dropitem);
					InGameManager.instance.SetDropItem(InGameManager.instance.m_BossDropItem);
				}
				else
				{
					InGameManager.instance.SetDropItem(InGameManager.instance.dropItem);
				}
				
				//인게임 인벤에 바로 그리는 부분
				InventoryManager.instance.InsertItemToInventory(InGameManager.instance.dropItem, true);
				InGameManager.instance.m_uiInven.Refresh();
				InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Inven(true);
			}
			
			if(receiveMessage.droppet != null)
			{
				// droppet.index is used directly as the index into both m_PlayerSummonList and
				// m_PlayerSummonProp.
				int nType = (int)receiveMessage.droppet.index;
				if(receiveMessage.is_boss == true)
				{
					InGameManager.instance.m_BossDropPet = NpcManager.instance.m_PlayerSummonList[nType];
				}

				int nCount = (int)receiveMessage.droppet.count;
				// For a pet that was already acquired, only its count and isAcquire are updated. A
				// first acquisition also sets Acquire and checks the eGET_PET mission.
				if(NpcManager.instance.m_PlayerSummonList[nType].Acquire == true)
				{
					NpcManager.instance.m_PlayerSummonList[nType].nCount = nCount;
					NpcManager.instance.m_PlayerSummonProp[nType].Summon_nCount = nCount;
					NpcManager.instance.m_PlayerSummonProp[nType].Summon_Check_isAcquire = NpcManager.instance.m_PlayerSummonList[nType].isAcquire = true;
					InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
				}
				else
				{		
					NpcManager.instance.m_PlayerSummonProp[nType].Summon_Check_Acquire = NpcManager.instance.m_PlayerSummonList[nType].Acquire = true;
					NpcManager.instance.m_PlayerSummonProp[nType].Summon_Check_isAcquire = NpcManager.instance.m_PlayerSummonList[nType].isAcquire = true;
					NpcManager.instance.m_PlayerSummonList[nType].nCount = nCount;
					NpcManager.instance.m_PlayerSummonProp[nType].Summon_nCount = nCount;
					InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);

					MissionManager.instance.CheckMission(eMISSION_KIND.eGET_PET);
				}
				InGameManager.instance.m_uiIngameMenu.Set_isUpMark_Pet(true,NpcManager.instance.m_PlayerSummonProp[nType]);
			}
			break;
		case ErrorCode.OVER_INVEN_ITEM_COUNT:
		{	
			// Casting to UnityEngine.Object makes the comparison use Unity's equality, so a
			// destroyed popup counts as null. A new popup is shown only when none is open.
			if ((UnityEngine.Object)PopupManager.instance.m_PopupOneButton == (UnityEngine.Object)null)
			{
				if(InGameManager.instance.m_uiInven.GetActiveInventory() == true)
				{
					// With the inventory open, its step becomes 1, and pressing OK closes the
					// inventory popup.
					InGameManager.instance.m_uiInven.m_inventoryItems.inventoryStep = 1;
					PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["inven_fullmsg"], CDataManager.m_LocalText["ok"], () =>{
						InGameManager.instance.m_uiInven.ClickPopupClose();
					},false);
				}
				else
				{
					PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["inven_fullmsg"], CDataManager.m_LocalText["ok"], null,false);
				}

			}
		}	
			//신규인벤토리 꽉찬 메세지 요청오면 잡는 곳 , 인게임에서 드롭이 돼면 아이템을 이렇게 잡는곳 , 리시브에서 체크해주는곳 
			break;
		case ErrorCode.FALSE_DATA_ACCESS:
			break;
		default:
		{
			string msg = CDataManager.m_LocalText["wrong_request"];
			PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null,false);
		}	break;
		}
	}
	
	
	//환생보상
	public void ReceiveRebirthReward(string strMessageType, object body)
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
		FunMessage message = body as FunMessage;
		object messageData = FunapiMessage.GetMessage(message, MessageType.RebirthRewardRepl);
		if (messageData == null)
			return;
		
		RebirthRewardRepl receiveMessage = messageData as RebirthRewardRepl;
		
		switch(receiveMessage.error_code)
		{
		case ErrorCode.OK:
			
			// Each optional total is applied only when its Specified flag is set. Potions are
			// added one entry at a time with their code and count.
			if(receiveMessage.total_goldSpecified == true)
			{
				UserManager.instance.InsertGoods(RewardType.GOLD, receiveMessage.total_gold);
			}
			if(receiveMessage.total_coinSpecified == true)
			{
				UserManager.instance.InsertGoods(RewardType.COIN, receiveMessage.total_coin);
			}
			if(receiveMessage.max_coinSpecified == true)
			{
				PlayerManager.instance.m_PlayerInfo[0].m_MaxGainCoin = receiveMessage.max_coin;
			}
			if(receiveMessage.remain_rebirth_stoneSpecified == true)
			{
				PlayerManager.instance.m_PlayerInfo[0].InsertRebirthStone(receiveMessage.remain_rebirth_stone);
			}
			if(receiveMessage.reward_potion != null)
			{
				for(int i=0; i < receiveMessage.reward_potion.Count; i++)
				{
					PlayerManager.instance.AddPotion((int)receiveMessage.reward_potion[i].code, (uint)receiveMessage.reward_potion[i].count);
				}
			}
			
			if(receiveMessage.remove_item_uids != null)
			{
				for(int i=0; i < receiveMessage.remove_item_uids.Count; i++)
				{
					ItemData itemData = InventoryManager.instance.GetInventoryItemUid((int)receiveMessage.remove_item_uids[i]);
					// An item is removed, one unit, only while its state is Normal. Items in
					// any other state stay where they are.
					if(itemData.m_eState == blame_messages.ItemStatus.Normal)
					{
						InventoryManager.instance.InventoryItemRemove(itemData, 1);
					}
				}
			}
			
			if(receiveMessage.initlevel_item_uids != null)
			{
				for(int i=0; i < receiveMessage.initlevel_item_uids.Count; i++)
				{
					// Each listed item is set back to level 1, and its stats are then recomputed
					// for that level.
					ItemData itemData = InventoryManager.instance.GetInventoryItemUid((int)receiveMessage.initlevel_item_uids[i]);
					itemData.m_lLevel = 1;
					InGameItemManager.instance.SetItemStatByLevel(itemData, itemData.m_lLevel, false);
				}
			}
		
			PlayerManager.instance.m_PlayerInfo[0].m_lRebirthFloor = receiveMessage.rebirth_floor;
			// One more rebirth: the save below carries the count and the most reached.
			PlayerInfo rebornInfo = PlayerManager.instance.m_PlayerInfo[0];
			++rebornInfo.RebirthTimes;
			if (rebornInfo.RebirthTimes > rebornInfo.m_MaxRebirthTimes)
				rebornInfo.m_MaxRebirthTimes = rebornInfo.RebirthTimes;
			// The floor index is read before the save state and theme change. It is added to 10000
			// as the first argument, so a skipIdx of 25 gives 10025.
			int skipIdx = InGameManager.instance.GetModefiedCurrentFloor();
			
			InGameManager.instance.m_PreThemeIdx = 0;
			// The save state is set to REBIRTH before the next floor is requested.
			InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.REBIRTH;
			InGameManager.instance.SetNextFloorInfos( 10000 + skipIdx , 416 );

			break;
		case ErrorCode.FALSE_DATA_ACCESS:
		{
			break;
		}default:
		{
			string msg = CDataManager.m_LocalText["wrong_request"];
			PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], null,false);
		}	break;
		}
    }
}
