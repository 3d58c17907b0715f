/*
 * Handles server replies and broadcasts for PvP ranking, jewel and item composition, dungeon entry
 * and clear, multiplayer loading, scenarios, free fights, item selling and PvP invites. Most
 * handlers cast the body to FunMessage, unwrap it with FunapiMessage.GetMessage for their own
 * message type, return if that yields null, and then branch on error_code, usually showing the
 * code's enum name in a one-button popup. Successful replies write to shared singletons
 * (PlayerManager slot 0, UserManager, InventoryManager, QuestManager, MissionManager) and then
 * open or refresh a screen through SceneManager or UI_Menu. Several handlers rely on state set
 * before the request was sent: MapManager.LastPlayMapData, the composition screen's two
 * selections, QuestManager.CurrentQuest and RaidManager.m_SelectedMode. Free-fight kill and revive
 * broadcasts are acted on only while InGameManager's status is ePLAY, which the multi-load
 * broadcast sets.
 */
using System.IO.Compression;
using System.Collections.Generic;
using UnityEngine;
using Fun;
using funapi.network.fun_message;
using blame_messages;

public partial class NetworkReceiver
{
    /// <summary>
    /// Handles the ranking list reply. Stores the local player's PvP counters in slot 0, then
    /// refreshes the ranking screen or the PvP / free-fight management screen that asked, if it is
    /// the one showing.
    /// </summary>
    public void ReceiveRankingListRepl(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        // The payload is unwrapped for this one reply type; a null result ends the handler before
        // any game state is touched.
        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_RankingListRepl);
        if (funMessage == null)
            return;

        var message = funMessage as RankingListRepl;

        // A failed ranking reply returns without a popup, so the stored PvP counters and any open
        // screen keep their previous values.
        if (message.error_code != 0)
        {
            return;
        }

        // The counters are written before the screen checks below, so they are updated even when
        // no ranking or management screen is showing; slot 0 of m_PlayerInfo holds the local
        // player's record.
        PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.streakWinCount = (int)message.pvpinfo.pvpstreak;
        PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.stackedPoint = (int)message.pvpinfo.pvp_winstack_point;
        PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.winCount = (int)message.pvpinfo.pvp_wincount;
        PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.loseCount = (int)message.pvpinfo.pvp_losecount;
        PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.myRank = (int)message.pvpinfo.pvp_myrank;
        PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.myScore = (int)message.pvpinfo.pvp_myscore;

        // The cases are tried in order: the menu's ranking state wins over the scene state, and if
        // none matches only the counters above are stored. Each cast assumes the current scene
        // object is the screen type matching the scene state.
        if (UI_Menu.Instance.STATE == UI_Menu.eSTATE.RANKING &&
            UI_Menu.Instance.m_uiRanking != null)
        {
            UI_Menu.Instance.m_uiRanking.SetRanking(message);
        }
        else if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.PvpManagement)
        {
            ((UI_PvpManagement)SceneManager.instance.GetCurrentScene()).SetRanking(message);
        }
        else if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.FreeFightManagement)
        {
            ((UI_FreeFightManagement)SceneManager.instance.GetCurrentScene()).SetRanking(message);
        }
    }

    public void ReceivePvpRankRewardRepl(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

		var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_PvpRankRewardRepl);
		if (funMessage == null)
			return;

		var message = funMessage as PvpRankRewardRepl;

		switch (message.error_code)
		{
			case blame_messages.ErrorCode.kSuccess:
				{
				}break;
			case blame_messages.ErrorCode.kPvpRankReward_NotYet:
				{
				}break;
		}
		// The result code, including kPvpRankReward_NotYet or any failure, reaches the player only
		// through the ranking screen; if that screen is not open the reply has no visible effect.
		if ( UI_Menu.Instance.STATE == UI_Menu.eSTATE.RANKING && UI_Menu.Instance.m_uiRanking != null)
		{
			UI_Menu.Instance.m_uiRanking.SetRecvRewardResult(message.error_code);
		}
    }
	/// <summary>
	/// On success the new jewel joins the inventory in place of the two put in, as for items.
	/// Failures reach the player as a popup with the raw error code name.
	/// </summary>
	public void ReceiveComposeJewelRepl(string strMessageType, object body)
	{
		var funMsg = body as FunMessage;

		var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_ComposeJewelRepl);
		if (funMessage == null)
			return;

		var message = funMessage as ComposeJewelRepl;

		// Both conditions must hold; a success reply with no new_jewel falls through to the popup
		// below, which then shows the success code's name.
		if (message.error_code == blame_messages.ErrorCode.kSuccess && message.new_jewel != null)
		{
			TakeComposed(message.new_jewel);
			return;
		}

		// The popup text is the error code's enum name, and the button label comes from the "ok"
		// entry of the local text table.
		PopupManager.instance.ShowPopupOneButton(message.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
	}

    public void ReceiveComposeItemRepl(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_ComposeItemRepl);
        if (funMessage == null)
            return;

        var message = funMessage as ComposeItemRepl;

        // Unlike the jewel reply, a failure here is handled first, and a success without an item
        // gets its own message below.
        if (message.error_code != blame_messages.ErrorCode.kSuccess)
        {
            PopupManager.instance.ShowPopupOneButton(message.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
            return;
        }

		if(message.new_item != null)
		{
			// Item and jewel composition share TakeComposed, so both update the inventory and
			// start the same result animation.
			TakeComposed(message.new_item);
		}
		else
		{
			// With no item in a success reply the inventory is left untouched; the popup names the
			// reply's type so the case can be told apart from an error code.
			PopupManager.instance.ShowPopupOneButton(message.GetType() + "\nItem정보 없음", CDataManager.m_LocalText["ok"], null);
		}
    }

	/// <summary>
	/// A composed item or jewel takes the place of the composition screen's two selections.
	/// </summary>
	void TakeComposed(ItemInfo newItem)
	{
		// The composition screen is read first because its two selections decide which items are
		// consumed.
		UI_Composition ui = (UI_Composition)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Composition);

		// The server's item record is turned into the client's ItemData, which is both inserted
		// and handed to the result animation.
		ItemData item = NetworkManager.instance.ParseItemInfo(newItem);

		InventoryManager.instance.InsertItemToInventory(item, false);

		// One unit of each of the two selected items is removed, as read from the composition
		// screen fetched above.
		InventoryManager.instance.InventoryItemRemove(ui.SelectedItem0, 1);
		InventoryManager.instance.InventoryItemRemove(ui.SelectedItem1, 1);

		// The result coroutine is hosted on MainManager, not on the composition screen, so it runs
		// for as long as MainManager's object does.
		MainManager.instance.StartCoroutine(ui.RunResult(item));
	}

    public void ReceiveEnterDungeon(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_EnterDungeonRepl);
        if (funMessage == null)
            return;

        var message = funMessage as EnterDungeonRepl;

        switch(message.error_code)
        {
            case blame_messages.ErrorCode.kSuccess:
                {
					// Every wallet in the reply is applied before entering, so currency changes
					// show even when the auto-clear path skips loading.
					for(int i = 0; i < message.wallets.Count; i++)
						UserManager.instance.SetGoods(message.wallets[i]);

					// The drop list is replaced by a fresh one, so entries from an earlier dungeon
					// never remain; each r_list entry becomes one DropItemInfo.
					NpcManager.instance.m_dropItems = new List<DropItemInfo>();

                    for(int i = 0; i < message.r_list.Count; i++)
                    {
                        DropItemInfo dropItem = new DropItemInfo(message.r_list[i]);
                        NpcManager.instance.m_dropItems.Add(dropItem);
                    }

					// In auto-clear single mode the stage is not loaded at all; a clear request is
					// sent at once and ReceiveClearDungeonRepl then finishes the run.
					if (InGameManager.instance.m_bAutoClearSingleMode)
					{
						NetworkManager.instance.networkSender.SendClearDungeonReq(50);
					}
					else
					{
						// Effects and NPC lists from the previous scene are cleared before the new
						// stage's data is copied in.
						SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
						EffectResourcesManager.instance.Destroy();

						NpcManager.instance.ClearLists();

						// Both the event trigger index and the scene map name come from
						// LastPlayMapData, which must already describe the stage that was
						// requested.
						SpawnDataManager.instance.EventTriggerIndex = MapManager.instance.LastPlayMapData.EventTriggerIndex;
						MapManager.instance.m_strSceneMapName = MapManager.instance.LastPlayMapData.StageFileName;
						// 시나리오에서 고른 스테이지는 시나리오 던전으로
						SceneManager.instance.SetCurGameMode(SceneManager.instance.GetSelectedGameMode() == SceneManager.eGAMEMODE.eMODE_SCENARIO ? SceneManager.eGAMEMODE.eMODE_SCENARIO : SceneManager.eGAMEMODE.eMODE_CHAPTER);
						// The selection is cleared once consumed, so the next entry decides its
						// mode again from a fresh choice.
						SceneManager.instance.SetSelectedGameMode(SceneManager.eGAMEMODE.eMODE_NONE);

						// The chosen stage is the floor played (InGameManager.SetNextFloorInfos: stage - 10000); a
						// scenario's own stage is no floor.
						if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER)
							PlayerManager.instance.m_PlayerInfo[0].m_CurFloor = MapManager.instance.LastPlayMapData.StageIndex - InGameManager.FLOOR_STAGE_INDEX_BASE;

						// The main flow switches last, after the map name, trigger index, mode and
						// floor are all set for the in-game load to read.
						LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
					}
                }
                break;

            // This error and the two currency errors below get their own messages; every other
            // code falls to the default popup.
            case blame_messages.ErrorCode.kEnterDungeon_NotClearPreviousDungeon:
                {
                    PopupManager.instance.ShowPopupOneButton("이전 던전이 클리어 안되어있습니다.", CDataManager.m_LocalText["ok"], null);
                }
                break;

            case blame_messages.ErrorCode.kNotEnoughGold:
                {
                    // A gold shortage points the player to the gold shop, with a message about
                    // buff items.
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eGOLD, ShopData.eSHOP_TYPE.GOLD, "골드가 모자라 버프아이템을 구매할 수 없습니다.");
                }
                break;

            case blame_messages.ErrorCode.kNotEnoughAP:
                {
                    // An AP shortage points the player to the stamina shop and passes no custom
                    // message.
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eAP, ShopData.eSHOP_TYPE.STAMINA, null);
                }
                break;


            default:
                {
                    PopupManager.instance.ShowPopupOneButton(message.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }

    public void ReceiveKillMonsterRepl(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_KillMonsterRepl);
        if (funMessage == null)
            return;

        var message = funMessage as KillMonsterRepl;

        if (message.error_code != blame_messages.ErrorCode.kSuccess)
        {
            PopupManager.instance.ShowPopupOneButton(message.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
            return;
        }

        // Level changes are applied only when the optional level field is present in the reply,
        // and are written both to slot 0 and to the current playing character's info.
        if(message.levelSpecified)
        {
            PlayerManager.instance.m_PlayerInfo[0].level = (int)message.level;
            UserManager.instance.m_CurPlayingCharInfo.playerInfo.level = (int)message.level;

            // 리치드레벨 미션 체크
            MissionManager.instance.CheckMission_RechedType(eMISSION_KIND.eREACHED_LEVEL, (uint)(int)message.level);

            // Combat stats are rebuilt from the new level and current buffs before the next line
            // copies max HP, so the order matters: reversed, HP would be set from the old maximum.
            PlayerManager.instance.m_PlayerInfo[0].playerCharBase.damageCalculationData.DataSetting(
                                                                    PlayerManager.instance.m_PlayerInfo[0],
                                                                    PlayerManager.instance.m_PlayerInfo[0].playerCharBase.m_BuffController);

            // Current HP is set to the freshly computed maximum, so every level change refills
            // health.
            PlayerManager.instance.m_PlayerInfo[0].playerCharBase.damageCalculationData.fCURRENT_HIT_POINT = PlayerManager.instance.m_PlayerInfo[0].playerCharBase.damageCalculationData.fMAX_HIT_POINT;
            PlayerManager.instance.m_PlayerInfo[0].playerCharBase.m_EffectSkillManager.FX_BUFF(PlayerManager.instance.m_PlayerInfo[0].playerCharBase, 501, -1f, false);

            // Modes 1 to 5 are each passed through SetOpenMode after every level change, cast
            // through byte to eGAMEMODE.
            for (int i = 1; i < 6; ++i)
                UserManager.instance.m_CurPlayingCharInfo.SetOpenMode((eGAMEMODE)(byte)i);
        }

        // Experience is applied only when present; it is cast to int for slot 0 but stored as
        // received in the character info.
        if (message.expSpecified)
        {
            PlayerManager.instance.m_PlayerInfo[0].exp = (int)message.exp;
            UserManager.instance.m_CurPlayingCharInfo.playerInfo.exp = message.exp;
        }
    }

    public void ReceiveClearDungeonRepl(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_ClearDungeonRepl);
        if (funMessage == null)
            return;

        var message = funMessage as ClearDungeonRepl;

        if (message.error_code != blame_messages.ErrorCode.kSuccess)
        {
            PopupManager.instance.ShowPopupOneButton(message.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
            return;
        }

        // A rank is kept only if better: no stored rank (0 or less) takes the new one, and
        // otherwise a larger rank replaces it; stored 2 with new 3 becomes 3, stored 3 with new 1
        // stays 3.
        if(message.rankSpecified)
        {
            if (UserManager.instance.m_CurPlayingCharInfo.GetStageRankInfo(MapManager.instance.LastPlayMapData.StageIndex) > 0)
            {
                if (UserManager.instance.m_CurPlayingCharInfo.GetStageRankInfo(MapManager.instance.LastPlayMapData.StageIndex) < message.rank)
                {
                    UserManager.instance.m_CurPlayingCharInfo.SetStageRankInfo(MapManager.instance.LastPlayMapData.StageIndex, (int)message.rank);
                }
            }
            else
            {
                UserManager.instance.m_CurPlayingCharInfo.SetStageRankInfo(MapManager.instance.LastPlayMapData.StageIndex, (int)message.rank);
            }
        }
        
		// The wallet is applied before the mission checks below, so those checks run after the
		// currency update.
		UserManager.instance.SetGoods(message.wallet); // wallet의 type으로 화폐정보 구분해서 넘겨준다.

        // 싱글던젼 클리어 미션 체크
        MissionManager.instance.CheckMission(eMISSION_KIND.eCLEAR_SINGLE_DUNGEON);

        // 특정 싱글던젼 클리어 미션 체크
        MissionManager.instance.CheckMission_ClearCheckIndexData(eMISSION_KIND.eCLEAR_SPECIFIC_SINGLE_DUNGEON, (uint)MapManager.instance.LastPlayMapData.StageIndex);

        List<ItemData> items = new List<ItemData>();
        for (int i = 0; i < message.getitems.Count; ++i)
        {
            // Equipment and materials are both parsed and inserted, but materials use
            // ParseMaterialInfo and are inserted with false as the second argument.
            ItemData item = NetworkManager.instance.ParseItemInfo(message.getitems[i]);

            // 인벤토리에 셋팅
            InventoryManager.instance.InsertItemToInventory(item);
            items.Add(item);
        }

        // 한 던젼에 재료템을 여러개 획득해서 들어올수 있음.
        for (int i = 0; i < message.getmaterials.Count; ++i)
        {
            ItemData item = NetworkManager.instance.ParseMaterialInfo(message.getmaterials[i]);

            // 인벤토리에 셋팅
            InventoryManager.instance.InsertItemToInventory(item, false);
            items.Add(item);
        }

        MapData mapData = MapManager.instance.LastPlayMapData;
        // The last played stage is flagged as cleared so later reads of LastPlayMapData see it as
        // done.
        mapData.IsClear = true;

        blame_messages.ChapterCount chapterCount = null;

        // The chapter counter is found by a linear search for the first entry whose chapter_id
        // equals the stage's ThemeIndex.
        for (int i = 0; i < UserManager.instance.ChapterCounts.Count; ++i)
        {
            if (UserManager.instance.ChapterCounts[i].chapter_id == MapManager.instance.LastPlayMapData.ThemeIndex)
            {
                chapterCount = UserManager.instance.ChapterCounts[i];
                break;
            }
        }

        // A chapter without a counter gets a new entry starting at 1, and an existing one is
        // incremented; the first clear in a theme gives 1, the second gives 2.
        if (chapterCount == null)
        {
            chapterCount = new blame_messages.ChapterCount();

            chapterCount.chapter_id = MapManager.instance.LastPlayMapData.ThemeIndex;
            chapterCount.count = 1;

            UserManager.instance.ChapterCounts.Add(chapterCount);
        }
        else
        {
            chapterCount.count++;

        }
    }

    public void ReceiveRewardDungeonRepl(string strMessageType, object body)
    {
    }

    public void ReceiveCompleteMultiLoadRepl(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_CompleteMultiLoadRepl);
        if (funMessage == null)
            return;

        var message = funMessage as CompleteMultiLoadRepl;		

        // On success this reply changes nothing; play starts only when the broadcast below
        // arrives.
        if (message.error_code != blame_messages.ErrorCode.kSuccess)
        {
            PopupManager.instance.ShowPopupOneButton(message.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
            return;
        }
    }

    public void ReceiveBroadcastCompleteMultiLoadRepl(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_BroadcastCompleteMultiLoadRepl);
        if (funMessage == null)
            return;

        var message = funMessage as BroadcastCompleteMultiLoadRepl;

        // The broadcast means every player has finished loading. The loading UI is removed and
        // play starts; PvP shows the ready countdown, the free fight starts its clock.
        UI_Loading ui = (UI_Loading)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Loading);
        ui.DestroyLoadingUI();

        // Setting ePLAY here is what lets the free-fight kill and revive broadcasts below be acted
        // on.
        InGameManager.instance.m_eStatus = InGameManager.eSTATUS.ePLAY;
		
		
		// Modes other than PvP and free fight get neither the countdown nor the clock.
		if(SceneManager.instance.GetCurGameMode().Equals(SceneManager.eGAMEMODE.eMODE_PVP))
			SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.PvpReadyCountDown);
		else if(SceneManager.instance.GetCurGameMode().Equals(SceneManager.eGAMEMODE.eMODE_FREEFIGHT))
			((UI_InGameFreeFightInfo)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameFreeFightInfo)).SetRemainingTime();
    }

    public void ReceiveOpenScenarioRepl(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_OpenScenarioRepl);
        if (funMessage == null)
            return;

        var message = funMessage as OpenScenarioRepl;

        if (message.error_code != blame_messages.ErrorCode.kSuccess)
        {
            PopupManager.instance.ShowPopupOneButton(message.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
            return;
        }

        // The scenario list is stored before the scene switch so the scenario screen opens with
        // the new data.
        QuestManager.instance.SetScenarioServerData(message.scenarios);
        // A persisted "QuestNew" flag is set to 1 on every successful open.
        PlayerPrefs.SetInt("QuestNew", 1);
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Scenario);
    }

    public void ReceivePvpInfo(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_PvpInfoRepl);
        if (funMessage == null)
            return;

        var message = funMessage as PvpInfoRepl;

        // A failed PvP info reply returns without a popup and opens no screen.
        if (message.error_code != blame_messages.ErrorCode.kSuccess)
        {
            return;
        }

        

        // The open management screen is reused; otherwise SetSceneState opens it and returns the
        // scene object, and either way Init gets the same reply.
        if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.PvpManagement)
        {
            UI_PvpManagement ui = (UI_PvpManagement)SceneManager.instance.GetCurrentScene();
			ui.Init(message);
        }
        else
        {
            UI_PvpManagement ui = (UI_PvpManagement)SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.PvpManagement);
			ui.Init(message);
        }
    }

    // 자유대전 심즈 결과 응답
    public void ReceiveFreeFightResultRepl(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_FreeFightResultRepl);
        if (funMessage == null)
            return;

        var message = funMessage as FreeFightResultRepl;

		// The end screen is created through SetUIComponent and given the reply's score.
		UI_FreeFightEnd ui = (UI_FreeFightEnd)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.FreeFightEnd);
		ui.Init(message.score);
    }

    // 유저 정보 조회
    public void ReceiveGetUserInfoRepl(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_GetUserInfoRepl);
        if (funMessage == null)
            return;

        var message = funMessage as GetUserInfoRepl;

        if (message.error_code != blame_messages.ErrorCode.kSuccess)
        {
            PopupManager.instance.ShowPopupOneButton(message.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
            return;
        }

		// A PlayerInfo is filled from the reply's name, level, class and worn items, with fresh
		// equipment, character, buff and damage objects.
		PlayerInfo info = new PlayerInfo();
		info.strName = message.userinfo.name;
        info.level = message.userinfo.level;

		// Only the three listed classes set a job type; any other value leaves jobType at its
		// default.
		switch(message.userinfo.attrclass)
		{
			case blame_messages.CharacterClass.kCharacterClass_Warrior:
				info.jobType = eCharacter.eWarrior;
				break;
			case blame_messages.CharacterClass.kCharacterClass_Wizard:
				info.jobType = eCharacter.eWizard;
				break;
			case blame_messages.CharacterClass.kCharacterClass_Archor:
				info.jobType = eCharacter.eArcher;
				break;
		}

        // Set Equip Item
        info.curEquipItems = new EquipedItems();

        for (int i = 0; i < message.userinfo.items.Count; ++i)
        {
            var item = NetworkManager.instance.ParseItemInfo(message.userinfo.items[i]);
               
            // Every item is parsed, but only items with Worn status are put in the equipment
            // set.
            if(message.userinfo.items[i].status == blame_messages.ItemStatus.Worn)
                info.curEquipItems.SetEquip(item);
        }

        info.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();

        info.playerCharBase = new CharacterBase();
        info.playerCharBase.m_BuffController = new BuffController(info.playerCharBase);

        info.playerCharBase.damageCalculationData = new DamageCalculationData();
    }

    public void ReceiveFreeFightInfo(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_FreeFightInfoRepl);
        if (funMessage == null)
            return;

        var message = funMessage as FreeFightInfoRepl;

		// On failure the player sees the popup and no management screen is opened or refreshed.
		if (message.error_code != blame_messages.ErrorCode.kSuccess)
		{
			PopupManager.instance.ShowPopupOneButton(message.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
			return;
		}

		// The open management screen is refreshed; from elsewhere (the world map) it opens.
		UI_FreeFightManagement ui = SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.FreeFightManagement
			? (UI_FreeFightManagement)SceneManager.instance.GetCurrentScene()
			: (UI_FreeFightManagement)SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.FreeFightManagement);
		ui.Init(message);
    }

    public void ReceiveCompleteScenarioRepl(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_CompleteScenarioRepl);
        if (funMessage == null)
            return;

        var message = funMessage as CompleteScenarioRepl;

        if (message.error_code != blame_messages.ErrorCode.kSuccess)
        {
            PopupManager.instance.ShowPopupOneButton(message.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
            return;
        }

        // The quest is looked up by the completed id cast to int and marked both open and cleared;
        // without the id no quest is changed.
        if(message.complete_scenario_idSpecified)
        {
            long curQuestID = message.complete_scenario_id;
            QuestManager.instance.DicByQuestIndex[(int)curQuestID].IsOpen = true;
            QuestManager.instance.DicByQuestIndex[(int)curQuestID].IsClear = true;
        }

		//임무 체크
		MissionManager.instance.CheckMission_ClearCheckIndexData(eMISSION_KIND.eCLEAR_SPECIFIC_SCENARIO_DUNGEON, (uint)QuestManager.instance.CurrentQuest.ScenarioStage);
        
		// The damage UI is removed before the clear screen is shown.
		NpcManager.instance.SelDeleteDamageUI();

		UI_ScenarioClear ui = (UI_ScenarioClear)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ScenarioClear);
		// The game duration's fractional part is dropped by the int cast; 83.9 becomes 83.
		ui.Init((int)InGameManager.instance.m_fGameDurationTime);
    }

    public void ReceiveRewardScenarioRepl(string strMessageType, object body)
    {
        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_RewardScenarioRepl);
        if (funMessage == null)
            return;

        var message = funMessage as RewardScenarioRepl;

        if (message.error_code != blame_messages.ErrorCode.kSuccess)
        {
            PopupManager.instance.ShowPopupOneButton(message.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
            return;
        }

        // The reward of the current quest (the cleared one) is taken: the next quest becomes current.
        QuestManager.instance.CurrentQuest.State = ScenarioData.eSCENARIO_STATE.REWARDED;
        // The scenario scene is set again so it is shown with the quest in its rewarded state.
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Scenario);
    }

    public void BroadCastFreeFightKillRepl(string strMessageType, object body)
    {
        // The handler acts only while status is ePLAY; kills arriving during loading or after the
        // end are dropped.
        if (InGameManager.instance.m_eStatus != InGameManager.eSTATUS.ePLAY ||
           InGameManager.instance.m_eStatus == InGameManager.eSTATUS.eEND)
            return;

        var funMsg = body as FunMessage;

        var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_BroadCastFreeFightKillRepl);
        if (funMessage == null)
            return;

		var message = funMessage as  BroadCastFreeFightKillRepl;

		UI_InGameFreeFightInfo ui = (UI_InGameFreeFightInfo)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameFreeFightInfo);

		// The killer and victim from the broadcast go to the in-game free-fight panel to update
		// the score.
		ui.SetKillScore(message.killer, message.victim);
    }

	public void BroadCastReviveRepl(string strMessageType, object body)
	{
		// As for kills, revives are handled only while status is ePLAY.
		if (InGameManager.instance.m_eStatus != InGameManager.eSTATUS.ePLAY ||
			InGameManager.instance.m_eStatus == InGameManager.eSTATUS.eEND)
			return;

		var funMsg = body as FunMessage;

		var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_BroadCastReviveRepl);
		if (funMessage == null)
			return;

		var message = funMessage as BroadCastReviveRepl;

		// The local character is checked first and revived with true; other players are revived
		// with false.
		if (PlayerManager.instance.GetMyPlayerInfo().playerCharBase.m_IngameObjectID == message.object_id)
		{
			PlayerManager.instance.GetMyPlayerInfo().playerCharBase.CharRevivalPosition(message, true);
		}
		else
		{
			// The player list is searched from the end; entries without a character are skipped,
			// and only the first matching object id is revived. If nothing matches, nothing
			// happens.
			for (int i = (PlayerManager.instance.playerInfoList.Count - 1); i >= 0; i--)
			{
				if (PlayerManager.instance.playerInfoList[i].playerCharBase != null &&
					PlayerManager.instance.playerInfoList[i].playerCharBase.m_IngameObjectID == message.object_id)
				{

					PlayerManager.instance.playerInfoList[i].playerCharBase.CharRevivalPosition(message, false);
					break;
				}
			}
		}
	}

    public void BroadcastPcIntroSkipRepl(string strMessageType, object body)
    {
		var funMsg = body as FunMessage;

		var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_BroadcastPcIntroSkipRepl);
		if (funMessage == null)
			return;

		var message = funMessage as BroadCastPcIntroSkipRepl;
    }

	public void ReceiveSellItemRepl(string strMessageType, object body)
	{
        // The waiting indicator is removed before anything else, so it is cleared even when the
        // reply is empty or failed.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

		var funMsg = body as FunMessage;

		var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_SellItemRepl);
		if (funMessage == null)
			return;

		var message = funMessage as SellItemRepl;

	    if (message.error_code != blame_messages.ErrorCode.kSuccess)
	    {
            // On failure the inventory list is reset to step 1, and pressing OK closes the
            // inventory's popup.
            InGameManager.instance.m_uiInven.m_inventoryItems.inventoryStep = 1;
			PopupManager.instance.ShowPopupOneButton(message.error_code.ToString(), CDataManager.m_LocalText["ok"], () => { InGameManager.instance.m_uiInven.ClickPopupClose(); });
            return;
        }

		// One unit is removed for each listed uid, so a uid listed twice removes two units; a null
		// list removes nothing.
		if (message.removeItem_uids != null)
		{
			for (int i = 0; i < message.removeItem_uids.Count; i++)
			{
				var item = InventoryManager.instance.GetInventoryItemUid((int)message.removeItem_uids[i]);

				InventoryManager.instance.InventoryItemRemove(item, 1);
			}
		}

        // The open item popup decides the path: with it, gold is credited through UserManager and
        // the popup and compare views are closed; without it, the inventory list records the gain
        // itself and repositions its table.
        var popup = (UI_ItemPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
        var inven = UI_Inventory.Current;

		if (popup != null)
		{
			// sell goods data setting
			UserManager.instance.SetGoods(RewardType.kGold, (long)message.gain);

			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);
			inven.Refresh();
            inven.m_inventoryItems.ShowSoldPopup((long)message.gain);
        }
		else
		{
            // sell goods data setting
            inven.m_inventoryItems.inventoryStep = 1;
            inven.m_inventoryItems.SetGoodsData((long)message.gain);
			inven.m_inventoryItems.SetTablePosition();
            inven.m_inventoryItems.ShowSoldPopup((long)message.gain);
		}
	}

	// 클라이언트가 req를 보낸 경우
	public void InvitePvpRepl(string strMessageType, object body)
	{
		var funMsg = body as FunMessage;

		var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_InvitePvpRepl);
		if (funMessage == null)
			return;

		var message = funMessage as InvitePvpRepl;

		// 이 것은 내가 초대를 보냈을 때 받는다.
		switch (message.error_code)
		{
			// Success only marks the client as in free PvP; while that mode is set,
			// ReceiveInvitePvpRepl declines any incoming invite on its own.
			case blame_messages.ErrorCode.kSuccess:
				{
					RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.FREE_PVP;
				}
				break;

			case blame_messages.ErrorCode.kInvite_Pvp_Already_Multi:
                // The first two errors show fixed key strings, the next two show fixed messages,
                // and any other code gets a generic message.
                PopupManager.instance.ShowPopupOneButton("ERROR_INVITE_PVP_ALREADY_MULTI", CDataManager.m_LocalText["ok"], null);
                break;

            case blame_messages.ErrorCode.kInvite_Pvp_Wrong_ObjId:
                PopupManager.instance.ShowPopupOneButton("ERROR_INVITE_PVP_WRONG_OBJID", CDataManager.m_LocalText["ok"], null);
                break;

            case blame_messages.ErrorCode.kInvite_Pvp_Already_FreeFightOn:
                PopupManager.instance.ShowPopupOneButton("상대방이 친선대전 진행 중입니다.", CDataManager.m_LocalText["ok"], null);
                break;

            case blame_messages.ErrorCode.kInvite_Pvp_Already_ResultWait:
                PopupManager.instance.ShowPopupOneButton("상대방이 다른 친선대전 입장 준비 중입니다.", CDataManager.m_LocalText["ok"], null);
                break;

			default:
					PopupManager.instance.ShowPopupOneButton("InvitePvpRepl에서\n\n기타 오류가 발생하였습니다.", CDataManager.m_LocalText["ok"], null);
				break;
		}
	}

	// 상대방이 보낸 초대를 받은 클라이언트
	public void ReceiveInvitePvpRepl(string strMessageType, object body)
	{
		var funMsg = body as FunMessage;

		var funMessage = FunapiMessage.GetMessage(funMsg, MessageType.blame_ReceiveInvitePvpRepl);
		if (funMessage == null)
			return;

		var receiveMessage = funMessage as ReceiveInvitePvpRepl;
		
		// The mode is set to FREE_PVP before the popup opens, so further invites arriving while
		// the player decides are declined by the else branch.
		if(RaidManager.instance.m_SelectedMode != RaidManager.SelectedMode.FREE_PVP)
		{
			RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.FREE_PVP;
			PopupManager.instance.ShowPopupTwoButton("[" + receiveMessage.name + "]님께서 친선 대전을 요청하셨습니다.\n\n수락하시겠습니까?", "아니요", "예",
				() => {
					RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;
					NetworkManager.instance.networkSender.SendInviteResultPvpReq(PlayerManager.instance.playerInfoList[0].objID, receiveMessage.object_id, false);
				},
				() => {
					// Accepting keeps FREE_PVP set; both answers identify this client by the objID
					// of playerInfoList slot 0.
					NetworkManager.instance.networkSender.SendInviteResultPvpReq(PlayerManager.instance.playerInfoList[0].objID, receiveMessage.object_id, true);
				}
				);
		}
		else
		{
			// A client already in free PvP declines at once, without asking the player.
			NetworkManager.instance.networkSender.SendInviteResultPvpReq(PlayerManager.instance.playerInfoList[0].objID, receiveMessage.object_id, false);
		}		
	}
}
