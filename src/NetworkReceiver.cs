/*
 * Handles server replies for character progress, pets, skills, currency purchases, free gifts,
 * tutorial skipping, mission rewards, rankings and server-sent balance updates. Each handler takes
 * the body as a FunMessage and asks FunapiMessage.GetMessage for the payload of its expected
 * MessageType, returning early on null. It then branches on the reply's error_code, except the two
 * balance handlers, which read no error code. On success it writes server values into shared
 * singletons: UserManager goods, PlayerManager player info, MissionManager and InGameManager
 * state. Most handlers first remove the Indicator component, and several rely on state the caller
 * set before sending, such as InGameManager.m_GameSaveState or MissionManager.m_RewardMissionData.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using LitJson;
using System.Collections.Generic;
using Fun;
using SOLVITIX;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Purchasing;
using blame_messages;
using funapi.network.fun_message;
using ObjectiveC;

public partial class NetworkReceiver
{
	/// <summary>
	/// The reply's effect depends on the game mode and on InGameManager.m_GameSaveState. In chapter
	/// mode the save state must have been set before the request was sent, because it picks the
	/// scene transition.
	/// </summary>
	public void ReceivePutInCharacterInfoRepl (string strMessageType, object body)
	{
		// The indicator is removed before parsing, so it is cleared even when an unparseable reply
		// makes the handler return early.
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		// A null result means the body held no payload of this message type, and nothing else is
		// changed.
		object msg = FunapiMessage.GetMessage (funMessage, MessageType.PUT_IN_CHARACTER_INFO_REPL);
		if (msg == null)
			return;

		PutInCharacterInfoRepl putInCharacterInfoRepl = msg as PutInCharacterInfoRepl;

		Debug.Log ("ReceivePutInCharacterInfoRepl ===================  errCode = " + putInCharacterInfoRepl.error_code);

		ErrorCode nType = putInCharacterInfoRepl.error_code;
		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				// The PvP branch ignores the floor fields and goes straight to a real-time multi
				// join.
				if (SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_PVP) {
					// The dungeon id is stored on RaidManager and then read back from there for
					// SendJoinMulti.
					RaidManager.instance.dungeonID = 20010;
					NetworkManager.instance.networkSender.SendJoinMulti (RaidManager.instance.dungeonID, MultiMode.REAL);
				} else if (SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_CHAPTER) {
					// Each *Specified flag tells whether the optional field was present. An absent
					// field leaves the local floor value as it was.
					if (putInCharacterInfoRepl.current_stageSpecified == true)
						PlayerManager.instance.m_PlayerInfo [0].m_CurFloor = (int)putInCharacterInfoRepl.current_stage;

					if (putInCharacterInfoRepl.max_stageSpecified == true) {
						PlayerManager.instance.m_PlayerInfo [0].m_MaxFloor = (int)putInCharacterInfoRepl.max_stage;

						// The max floor is raised to the current floor when it lags behind. For
						// example, current 12 with max 10 gives max 12. This check runs only when
						// max_stage was sent.
						if (PlayerManager.instance.playerInfoList [0].m_CurFloor > PlayerManager.instance.playerInfoList [0].m_MaxFloor) {
							PlayerManager.instance.playerInfoList [0].m_MaxFloor = PlayerManager.instance.playerInfoList [0].m_CurFloor;
						}
					}

					// Only the save states NEXT_FLOOR, AGAIN and REBIRTH trigger a transition. Any
					// other state just falls through to the reset below.
					if (InGameManager.instance.m_GameSaveState == InGameManager.eGAME_SAVE_STATE.NEXT_FLOOR) {
						// 다음 스테이지 씬 이동
						int nextFloorAfterClear = MapManager.instance.LastPlayMapData.NextStage;

						// set MapData To Next Stage
						MapManager.instance.LastPlayMapData = MapManager.instance.GetMapDataByStageIndex (nextFloorAfterClear);
						// LastPlayMapData is replaced first, so the event trigger index copied
						// here belongs to the next stage, not the finished one.
						SpawnDataManager.instance.EventTriggerIndex = MapManager.instance.LastPlayMapData.EventTriggerIndex;

						// Fade step 1 is used for NEXT_FLOOR and AGAIN, while REBIRTH uses 0.
						InGameManager.instance.m_fadeOutStep = 1;

						// Drops are destroyed and the theme is advanced only when the next stage's
						// ThemeIndex differs from the previous theme index.
						if (InGameManager.instance.m_PreThemeIdx != MapManager.instance.LastPlayMapData.ThemeIndex) {
							NpcManager.instance.DestroyDropObjects ();
							InGameManager.instance.GoNextTheme ();
						}

						// close stageclear part
						if (SceneManager.instance.GetUIComponent (SceneManager.eCOMPONENT.StageClear) != null) {
							SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.StageClear);
						}

						// fadeout start
						InGameManager.instance.m_Loading.gameObject.SetActive (true);
						// The loading object is activated before SetFade so the fade runs on a
						// visible object.
						InGameManager.instance.m_Loading.SetFade (UI_Loading.eSTATE.OUT);

						//	tapjoy track (in game) -> stage progress
						int stageIndexForTapjoy = PlayerManager.instance.playerInfoList [0].m_CurFloor;

						// The tracking uses the floor just written from the reply. Floor 30 sends
						// an event named stageclear_30, while floors 31 or 510 send nothing.
						if (stageIndexForTapjoy > 0 && stageIndexForTapjoy <= 500 && stageIndexForTapjoy % 10 == 0) {
							TapjoyMgr.Instance.TrackEvent (TapjoyMgr.eCATEORY.first_time_experience.ToString (), TapjoyMgr.eACTIVITY.stageclear_.ToString () +
							                               stageIndexForTapjoy);
						}

						// stop AutoPlay
						UI_GetDropItem uiDrop = (UI_GetDropItem)SceneManager.instance.GetUIComponent (SceneManager.eCOMPONENT.GetDropItem);

						// Auto play is reset to eNone and then stopped, so the next stage starts
						// under manual control when a player object exists.
						if (PlayerManager.instance.playerInfoList [0].playerObj != null) {
							AutoAI ai = PlayerManager.instance.playerInfoList [0].playerObj.GetComponent<AutoAI> ();

							ai.SetAutoPlayState (AutoAI.eAutoProcessState.eNone);
							ai.StopAutoPlay ();
						}
					} else if (InGameManager.instance.m_GameSaveState == InGameManager.eGAME_SAVE_STATE.AGAIN) {
						// 다시 하기 이므로 현재 스테이지로 져장된 층을 불러 옴
						int stageIndexCurrent = MapManager.instance.LastPlayMapData.StageIndex;  // 현재 스테이지

						// Retrying reloads the map data of the same StageIndex, which also
						// refreshes the event trigger index for that stage.
						MapManager.instance.LastPlayMapData = MapManager.instance.GetMapDataByStageIndex (stageIndexCurrent);
						SpawnDataManager.instance.EventTriggerIndex = MapManager.instance.LastPlayMapData.EventTriggerIndex;

						// 무조건 Fade Out
						InGameManager.instance.m_fadeOutStep = 1;

						// fadeout start
						InGameManager.instance.m_Loading.gameObject.SetActive (true);
						InGameManager.instance.m_Loading.SetFade (UI_Loading.eSTATE.OUT);
					} else if (InGameManager.instance.m_GameSaveState == InGameManager.eGAME_SAVE_STATE.REBIRTH) {
						// 부활 이므로 처음으로 져장된 층을 불러 옴
						int stageIndexStart = 10000 +
							InGameManager.instance.GetModefiedCurrentFloor ();

						// The lookup index is 10000 plus GetModefiedCurrentFloor. For example, a
						// modified floor of 21 looks up stage 10021.
						MapManager.instance.LastPlayMapData = MapManager.instance.GetMapDataByStageIndex (stageIndexStart);
						SpawnDataManager.instance.EventTriggerIndex = MapManager.instance.LastPlayMapData.EventTriggerIndex;

						// Unlike NEXT_FLOOR, the theme is always advanced here, whether or not the
						// theme index changed.
						InGameManager.instance.GoNextTheme ();

						// 무조건 Fade In
						InGameManager.instance.m_fadeOutStep = 0;

						// fadeout start
						InGameManager.instance.m_Loading.gameObject.SetActive (true);
						InGameManager.instance.m_Loading.SetFade (UI_Loading.eSTATE.OUT);
					}

					// Both flags are reset after every chapter-mode reply, so a later reply
					// arriving with state NONE performs no transition. PvP mode leaves them
					// untouched.
					InGameManager.instance.m_bAutoNextFloor = false;
					InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;
				}
			}
			break;

		// INVALID_REQUEST is dropped with no popup. Every other error shows the localized text
		// with the error code appended.
		case ErrorCode.INVALID_REQUEST:
			{
			}
			break;

		default:
			{
				string text = CDataManager.m_LocalText ["wrong_request"] + "\n" + putInCharacterInfoRepl.error_code;

				PopupManager.instance.ShowPopupOneButton (text, CDataManager.m_LocalText ["ok"]);
			}
			break;
		}
	}

	/// <summary>
	/// On success the pet list is handed to PetManager only when it holds at least one entry. On
	/// failure the network pause is lifted before the error popup appears.
	/// </summary>
	public void ReceivePetExpLevelUp (string strMessageType, object body)
	{
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.PET_EXP_LEVEL_UP_REPL);
		if (msg == null)
			return;

		PetExpLevelUpRepl petExpLevelUpRepl = msg as PetExpLevelUpRepl;

		// 에러코드 체크 및 결과 갱신
		ErrorCode nType = petExpLevelUpRepl.error_code;
		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				if (petExpLevelUpRepl.petinfos.Count > 0) {
					PetManager.Instance.GainSummonLevelUp_Receive (petExpLevelUpRepl.petinfos);
				}
			}
			break;

		default:
			{
				// The pause is lifted only on the failure path here.
				InGameManager.instance.NetworkPause (false);

				PopupManager.instance.ShowPopupOneButton ( CDataManager.m_LocalText [ "wrong_request"], CDataManager.m_LocalText [ "ok"], null, true);
			}
			break;
		}

	}

	/// <summary>
	/// On success the remaining gold and enchant stones from the reply replace the local figures.
	/// Max-level and missing-stone errors produce no popup.
	/// </summary>
	public void ReceivePetEnchantLevelUp (string strMessageType, object body)
	{
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.PET_ENCHANT_LEVEL_UP_REPL);
		if (msg == null)
			return;

		PetEnchantLevelRepl petEnchantLevelUpRepl = msg as PetEnchantLevelRepl;

		// 에러코드 체크 및 결과 갱신
		ErrorCode nType = petEnchantLevelUpRepl.error_code;
		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				if (petEnchantLevelUpRepl.remain_goldSpecified == true) {
					// Remaining totals go through InsertGoods, whereas add_gold fields elsewhere
					// in these handlers go through SetGoods.
					UserManager.instance.InsertGoods (RewardType.GOLD, petEnchantLevelUpRepl.remain_gold);
				}

				if (petEnchantLevelUpRepl.remain_enchant_stoneSpecified == true) {
					PlayerManager.instance.m_PlayerInfo [0].InsertEnchantStone (petEnchantLevelUpRepl.remain_enchant_stone);		    // 보유 감옥석
				}
			}
			break;

		case ErrorCode.MAX_ENCHANT_LEVEL:
			{
				// 현재 최대 인챈트 레벨이므로 더 이상 업그레이드 불가
			}
			break;

		case ErrorCode.NOT_ENOUGH_ENCHANT_STONE:
			{
				// 보유 인챈트 스톤이 부족하므로 인첸트 레벨 불가능
			}
			break;

		default:
			{
				PopupManager.instance.ShowPopupOneButton ( CDataManager.m_LocalText [ "wrong_request"], CDataManager.m_LocalText [ "ok"], null, true);
			}
			break;
		}
	}

	public void ReceivePetLevelUp (string strMessageType, object body)
	{
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		// recive level_up Message
		object msg = FunapiMessage.GetMessage (funMessage, MessageType.PET_LEVEL_UP_REPL);
		if (msg == null)
			return;

		PetLevelUpRepl petLevelUpRepl = msg as PetLevelUpRepl;
	}

	#region SummonInfo
	/// <summary>
	/// On success the returned pet info goes to the summon info panel. On any other
	/// non-INVALID_REQUEST error, the popup's button action un-hides the skill UI.
	/// </summary>
	public void ReceivePetGradeUp(string strMessageType, object body)
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage(funMessage, MessageType.PET_GRADE_UP_REPL);
		if (msg == null)
			return;

		PetGradeUpRepl gradeUpRepl = msg as PetGradeUpRepl;

		switch (gradeUpRepl.error_code)
		{
			case ErrorCode.SUCCESS:
				{
					InGameManager.instance.m_uiSummon.m_SummonInfo.ConfirmGradelUp(gradeUpRepl.petinfo);
				}
				break;
			case ErrorCode.INVALID_REQUEST:
				break;
			default:
				{
					// The lambda given to the popup un-hides the skill UI, the same call
					// ReceiveUpdateSkill makes directly on success.
					PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["wrong_request"], CDataManager.m_LocalText["ok"],
						() =>
						{
							InGameManager.instance.m_uiSkill.SetSkillHide(false);
						}, true);
				}
				break;
		}
	}

	#endregion

	/// <summary>
	/// Both paths end with the skill UI shown again: directly on success, or through the popup's
	/// button action on failure.
	/// </summary>
	public void ReceiveUpdateSkill (string strMessageType, object body)
	{
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.UPDATE_SKILL_REPL);
		if (msg == null)
			return;

		UpdateSkillRepl updateSkillRepl = msg as UpdateSkillRepl;
		ErrorCode errorCode = updateSkillRepl.error_code;
		switch (errorCode) {
		case ErrorCode.SUCCESS:
			{
				InGameManager.instance.m_uiSkill.SetSkillHide (false);
			}
			break;
		default:
			{
				PopupManager.instance.ShowPopupOneButton ( CDataManager.m_LocalText [ "wrong_request"], CDataManager.m_LocalText [ "ok"],
					() => 
					{
						InGameManager.instance.m_uiSkill.SetSkillHide (false);
					}, true);
			}
			break;
		}
	}

	/// <summary>
	/// This handler leaves the indicator in place. The cost type decides which balance the
	/// remaining total updates.
	/// </summary>
	public void ReceiveUseGoods (string strMessageType, object body)
	{
		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.USE_GOODS_REPL);
		if (msg == null)
			return;

		UseGoodsRepl useGoodsRepl = msg as UseGoodsRepl;

		ErrorCode nType = useGoodsRepl.error_code;
		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				// Gems spent and gems earned on the offerwall (ECONO) both answer the cash total.
				switch (useGoodsRepl.cost_type) {
				// GEMS and ECONO both update the CASH balance. GOLD_POCKET updates COIN and the
				// max gain coin value. Any other cost type changes nothing.
				case CostType.GEMS:
				case CostType.ECONO:
				{
					if (useGoodsRepl.remain_totalSpecified == true) {
						UserManager.instance.InsertGoods (RewardType.CASH, useGoodsRepl.remain_total);
					}
				}
					break;
				case CostType.GOLD_POCKET:
				{
					if (useGoodsRepl.remain_totalSpecified == true)
						UserManager.instance.InsertGoods (RewardType.COIN, useGoodsRepl.remain_total);

					if (useGoodsRepl.max_gain_totalSpecified == true)
						PlayerManager.instance.m_PlayerInfo [0].m_MaxGainCoin = useGoodsRepl.max_gain_total;
				}
					break;
				}
			}
			break;

		case ErrorCode.INVALID_REQUEST:
			{
			}
			break;

		default:
			{
				string text = CDataManager.m_LocalText [ "wrong_request"];

				PopupManager.instance.ShowPopupOneButton ( text, CDataManager.m_LocalText [ "ok"]);
			}
			break;
		}

		// Update Tapjoy FreeGem
		if (InGameManager.instance.m_uiShop != null) {
			InGameManager.instance.m_uiShop.SendSpendTapjoyFreeGem ();
		}
	}

	/// <summary>
	/// On success the buy callback, the balance updates, the completion popup and the gold shop
	/// teardown all happen in that order. The error paths only show popups.
	/// </summary>
	public void ReceivePurchaseGoldBoxRepl (string strMessageType, object body)
	{
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.PURCHASE_GOLD_BOX_REPL);
		if (msg == null)
			return;

		PurchaseGoldBoxRepl purchaseGoldBoxRepl = msg as PurchaseGoldBoxRepl;
		ErrorCode nType = purchaseGoldBoxRepl.error_code;

		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				// The callback runs before the balances are updated, so it sees the balances held
				// before this reply.
				if (InGameManager.instance.m_uiGoldShopPopup.m_onBuyCallback != null) {
					InGameManager.instance.m_uiGoldShopPopup.m_onBuyCallback ();
				}

				// 보유 개수 갱신 : 젬 갱신
				if (purchaseGoldBoxRepl.remain_cashSpecified == true) {
					UserManager.instance.InsertGoods (RewardType.CASH, purchaseGoldBoxRepl.remain_cash);
				}

				// 보유 개수 갱신 : 골드 갱신
				if (purchaseGoldBoxRepl.add_goldSpecified == true) {
					UserManager.instance.SetGoods (RewardType.GOLD, purchaseGoldBoxRepl.add_gold); // 보유 골드  
				}

				// UI 대응 갱신
				if (InGameManager.instance.m_uiInven.GetActiveInventory() == true)
				{
					InGameManager.instance.m_uiInven.Refresh();

					PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText[ "purchase_complete"], CDataManager.m_LocalText[ "ok"],
						() => {
							InGameManager.instance.m_uiInven.ClickPopupClose ();
						});
				}
				else
				{
					PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText[ "purchase_complete"], CDataManager.m_LocalText[ "ok"]);
				}

				// The save state, the gold shop popup, its button and the pending shop data are
				// cleared only after a successful purchase.
				InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;

				InGameManager.instance.m_uiGoldShopPopup.SetActive( false);
				InGameManager.instance.m_uiGoldShopButton.SetActive( false);

				InventoryManager.instance.m_PopupGoldShopData = null;
			}
			break;

		case ErrorCode.NOT_ENOUGH_CASH:
			{
				if (InGameManager.instance.m_uiInven.GetActiveInventory() == true)
				{
					PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText[ "not_enough_gem"], CDataManager.m_LocalText[ "ok"],
						() => {
							InGameManager.instance.m_uiInven.ClickPopupClose ();
						} );
				}
				else
				{
					PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText[ "not_enough_gem"], CDataManager.m_LocalText[ "ok"]);
				}
			}
			break;

		case ErrorCode.INVALID_REQUEST:
			{
			}
			break;

		default:
			{
				if (InGameManager.instance.m_uiInven.GetActiveInventory() == true)
				{
					PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText[ "wrong_request"], CDataManager.m_LocalText[ "ok"],
						() => {
							InGameManager.instance.m_uiInven.ClickPopupClose ();
						});
				}
				else
				{
					PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText[ "wrong_request"], CDataManager.m_LocalText[ "ok"]);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Both the success and NOT_ENOUGH_CASH branches close the gold shop popup first. After that,
	/// success updates cash, coin and the max coin before showing the completion popup.
	/// </summary>
	public void ReceivePurchaseCoinBoxRepl (string strMessageType, object body)
	{
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.PURCHASE_COIN_BOX_REPL);
		if (msg == null)
			return;

		PurchaseCoinBoxRepl purchaseCoinBoxRepl = msg as PurchaseCoinBoxRepl;

		ErrorCode nType = purchaseCoinBoxRepl.error_code;
		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				InGameManager.instance.m_uiGoldShopPopup.ClickClose();

				if (InGameManager.instance.m_uiGoldShopPopup.m_onBuyCallback != null)
				{
					InGameManager.instance.m_uiGoldShopPopup.m_onBuyCallback();
				}

				// 보유 개수 갱신 : 젬 갱신
				if (purchaseCoinBoxRepl.remain_cashSpecified == true) {
					UserManager.instance.InsertGoods (RewardType.CASH, purchaseCoinBoxRepl.remain_cash);
				}

				// 보유 개수 갱신 : 신비한 재화 갱신
				if (purchaseCoinBoxRepl.remain_coinSpecified == true) {
					UserManager.instance.InsertGoods (RewardType.COIN, purchaseCoinBoxRepl.remain_coin); 
				}

				if (purchaseCoinBoxRepl.max_coinSpecified == true) {
					// max_coin is stored as the player's m_MaxGainCoin, the same field the
					// GOLD_POCKET use-goods reply updates.
					PlayerManager.instance.m_PlayerInfo [0].m_MaxGainCoin = purchaseCoinBoxRepl.max_coin;
				}

				// UI 대응 갱신
				if (InGameManager.instance.m_uiInven.GetActiveInventory() == true) {
					PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText[ "purchase_complete"], CDataManager.m_LocalText[ "ok"],
						() => {
							InGameManager.instance.m_uiInven.ClickPopupClose ();
						});
				} else {
					PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText[ "purchase_complete"], CDataManager.m_LocalText[ "ok"]);
				}
			}
			break;

		case ErrorCode.NOT_ENOUGH_CASH:
			{
				InGameManager.instance.m_uiGoldShopPopup.ClickClose();

				if (InGameManager.instance.m_uiInven.GetActiveInventory() == true) {
					PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText[ "not_enough_gem"], CDataManager.m_LocalText[ "ok"],
						() => {
							InGameManager.instance.m_uiInven.ClickPopupClose ();
						} );
				} else {

					// Outside the inventory, confirming the not-enough-gem popup opens the shop on
					// its CASH tab.
					PopupManager.instance.ShowPopupOneButton ( CDataManager.m_LocalText [ "not_enough_gem"], CDataManager.m_LocalText [ "ok"], () =>
						{
							UI_Menu.GotoShop(UI_Shop.eSTATE.CASH);
						});
				}
			}
			break;

		case ErrorCode.INVALID_REQUEST:
			{
			}
			break;

		default:
			{
				if (InGameManager.instance.m_uiInven.GetActiveInventory() == true) {
					PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText[ "wrong_request"], CDataManager.m_LocalText[ "ok"],
						() => {
							InGameManager.instance.m_uiInven.ClickPopupClose ();
						} );
				} else {
					PopupManager.instance.ShowPopupOneButton( CDataManager.m_LocalText[ "wrong_request"], CDataManager.m_LocalText[ "ok"]);
				}
			}
			break;
		}
	}

	/// <summary>
	/// This handler leaves the indicator in place. On success the gift popup button is configured
	/// from the reply's popup type and drop info.
	/// </summary>
	public void ReceiveFreeGiftRepl (string strMessageType, object body)
	{
		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.FREE_GIFT_REPL);
		if (msg == null)
			return;

		FreeGiftRepl freeGiftRepl = msg as FreeGiftRepl;
		UI_FreeGiftPopup.eTYPE popupType;
		eDROP_TYPE dropType;
		double dropValue;

		ErrorCode nType = freeGiftRepl.error_code;
		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				// Numeric reply fields are cast to int and then to client enums, so the server and
				// client values must match number for number.
				popupType = (UI_FreeGiftPopup.eTYPE)(int)freeGiftRepl.popup_type;
				dropType = (eDROP_TYPE)(int)freeGiftRepl.drop_info.drop_type;
				dropValue = freeGiftRepl.drop_info.drop_value;
				InGameManager.instance.m_uiFreeGiftButton.SetFreeGiftPopup (popupType, dropType, dropValue);

				// When popup_type equals 1, the drop value is also applied to gold through
				// SetGoods.
				if (freeGiftRepl.popup_type == 1) {
					UserManager.instance.SetGoods(RewardType.GOLD, dropValue);
				}
			}
			break;

		default:
			{
				PopupManager.instance.ShowPopupOneButton ( CDataManager.m_LocalText [ "wrong_request"], CDataManager.m_LocalText [ "ok"]);
			}
			break;
		}
	}

	/// <summary>
	/// The gift type code picks the balance to update: 1 and 8 set gold, 9 coin, 10 cash and 11 a
	/// potion. The result popup is shown for every type, including unlisted ones.
	/// </summary>
	public void ReceiveTakeFreeGift(string strMessageType, object body)
	{
		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.TAKE_FREE_GIFT_REPL);
		if (msg == null)
			return;

		TakeFreeGiftRepl takeFreeGiftRepl = msg as TakeFreeGiftRepl;
		ErrorCode nType = takeFreeGiftRepl.error_code;

		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				switch (takeFreeGiftRepl.type)
				{
				case 1:
				case 8:
					UserManager.instance.SetGoods (RewardType.GOLD, takeFreeGiftRepl.add_gold);
					break;

				case 9:
					UserManager.instance.InsertGoods (RewardType.COIN, takeFreeGiftRepl.remain_coin);
					break;

				case 10:
					UserManager.instance.InsertGoods (RewardType.CASH, takeFreeGiftRepl.remain_cash);
					break;

				case 11:
					// The potion code and count are cast to int and uint before they are added.
					PlayerManager.instance.AddPotion ((int)takeFreeGiftRepl.p_potion.code, (uint)takeFreeGiftRepl.p_potion.count);
					break;
				}

				InGameManager.instance.m_uiFreeGiftPopup.SetTakeFreeGift_Show( (eDROP_TYPE)(int)takeFreeGiftRepl.type, takeFreeGiftRepl.value);
			}
			break;

		default:
			{
				PopupManager.instance.ShowPopupOneButton ( CDataManager.m_LocalText [ "wrong_request"], CDataManager.m_LocalText [ "ok"]);
			}
			break;
		}
	}

	/// <summary>
	/// Success updates anything only when result_skip is present. The tutorial-start popup flag
	/// then decides between a skip call and marking every tutorial complete.
	/// </summary>
	public void ReceiveSkipTutorialRepl (string strMessageType, object body)
	{
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.SKIP_TUTORIAL_REPL);
		if (msg == null)
			return;

		SkipTutorialRepl skipTutorialRepl = msg as SkipTutorialRepl;
		ErrorCode nType = skipTutorialRepl.error_code;

		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				if (skipTutorialRepl.result_skipSpecified == true) {
					TutorialManager.instance.SetSkipMyTutorial (skipTutorialRepl.result_skip);

					if (InGameManager.instance.m_TutoialStart_Popup == true)
					{
						InGameManager.instance.m_TutoialStart_Popup = false;
						// The flag is cleared before TutorialSkip(false). The failure path calls
						// TutorialSkip(true) and leaves the flag set.
						InGameManager.instance.TutorialSkip( false);
					}
					else
					{
						TutorialManager.instance.SetAllTutoialComplete ();
					}
				
				}
			}
			break;

		case ErrorCode.INVALID_REQUEST:
			break;

		default:
			{
				// Except for INVALID_REQUEST, a failed reply still ends the tutorial locally, by
				// the same popup-flag choice as on success.
				if (InGameManager.instance.m_TutoialStart_Popup == true)
				{
					InGameManager.instance.TutorialSkip( true);
				}
				else
				{
					TutorialManager.instance.SetAllTutoialComplete ();
				}
			}
			break;
		}
	}

	// 펫 장착 어빌리티
	public void ReceiveEquipPet (string strMessageType, object body)
	{
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.EQUIP_PET_REPL);
		if (msg == null)
			return;

		EquipPetRepl equipPetRepl = msg as EquipPetRepl;

		// 에러코드 체크 및 결과 갱신
		ErrorCode nType = equipPetRepl.error_code;
		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				InGameManager.instance.m_uiSummon.m_SummonInfo.SetEquipSummon ();
			}
			break;

		case ErrorCode.INVALID_REQUEST:
			break;

		default:
			{
				string text = CDataManager.m_LocalText [ "wrong_request"];

				PopupManager.instance.ShowPopupOneButton ( text, CDataManager.m_LocalText [ "ok"]);
			}
			break;
		}
	}

	/// <summary>
	/// This mirrors ReceiveEquipPet, but success removes the summon from the summon info panel
	/// instead.
	/// </summary>
	public void ReceiveUnEquipPet (string strMessageType, object body)
	{
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.UNEQUIP_PET_REPL);
		if (msg == null)
			return;

		UnEquipPetRepl unEquipPetRepl = msg as UnEquipPetRepl;

		// 에러코드 체크 및 결과 갱신
		ErrorCode nType = unEquipPetRepl.error_code;
		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				InGameManager.instance.m_uiSummon.m_SummonInfo.RemoveSummon ();
			}
			break;

		case ErrorCode.INVALID_REQUEST:
			break;

		default:
			{
				string text = CDataManager.m_LocalText [ "wrong_request"];

				PopupManager.instance.ShowPopupOneButton ( text, CDataManager.m_LocalText [ "ok"]);
			}
			break;
		}
	}

	/// <summary>
	/// This works on MissionManager.m_RewardMissionData, which must hold the claimed mission before
	/// the request is sent. The cleanup after the switch runs for every parsed reply.
	/// </summary>
	public void ReceiveRewardMissionRepl (string strMessageType, object body)
	{
		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.REWARD_MISSION_REPL);
		if (msg == null)
			return;

		RewardMissionRepl rewardMissionRepl = msg as RewardMissionRepl;

		// 에러코드 체크
		ErrorCode nType = rewardMissionRepl.error_code;
		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				MissionData missionData = MissionManager.instance.m_RewardMissionData;

				// A mission_Repeat of 0 marks the mission as claimed for good. Any other value
				// resets progress to 0 and reopens it as not cleared.
				if( MissionManager.instance.m_RewardMissionData.mission_Repeat == 0)
				MissionManager.instance.SetRewardState( missionData, eMISSION_CLEAR_STATE.eHAVE_CLEARED);
				else
				{
					MissionManager.instance.m_RewardMissionData.currentProgress = 0;

					MissionManager.instance.SetRewardState( missionData, eMISSION_CLEAR_STATE.eNOT_CLEAR);
				}


				if( rewardMissionRepl.reward_goldSpecified == true)
				UserManager.instance.SetGoods (RewardType.GOLD, rewardMissionRepl.reward_gold);

				if( rewardMissionRepl.reward_cashSpecified == true)
				UserManager.instance.InsertGoods (RewardType.CASH, rewardMissionRepl.reward_cash);

				if( rewardMissionRepl.reward_potion != null)
				PlayerManager.instance.SetTotalPotion ((int)rewardMissionRepl.reward_potion.code, (uint)rewardMissionRepl.reward_potion.count);

				// The reward popup is shown when the mission or achievement menu is open and its
				// panel exists, or over the lobby's mission window (an achievement on its achievements' tab).
				bool bLobby = SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.Mission;
				// Because && binds tighter than ||, each test is read as menu state and panel, or
				// the lobby clause. When none holds, the rewards are still granted but no popup
				// appears.
				bool bLobbyAchievement = bLobby && MissionManager.instance.m_eMissionUITab == eMISSION_TYPE.eACHIEVEMENT;
				if( UI_Menu.Instance.STATE == UI_Menu.eSTATE.MISSION && UI_Menu.Instance.m_uiMission != null || bLobby && !bLobbyAchievement)
					UI_Menu.Instance.m_uiMissionReward.Show( CDataManager.m_LocalText[ "mission_reward"], missionData.reward_Type, missionData.reward_Index_Warrior, missionData.reward_Value);
				else if( UI_Menu.Instance.STATE == UI_Menu.eSTATE.ACHIEVEMENT && UI_Menu.Instance.m_uiAchievement != null || bLobbyAchievement)
					UI_Menu.Instance.m_uiMissionReward.Show( CDataManager.m_LocalText[ "achievement_reward"], missionData.reward_Type, missionData.reward_Index_Warrior, missionData.reward_Value);

				//Success
			}
			break;

		// Already Have REWARD
		case ErrorCode.ALREADY_HAVE_REWARD:
			{
				//Popup
				MissionData missionData = MissionManager.instance.m_RewardMissionData;

				// The mission is marked claimed locally so it matches the server. The refresh in
				// the popup action runs only if the mission menu is still open when the popup
				// closes.
				MissionManager.instance.SetRewardState( missionData, eMISSION_CLEAR_STATE.eHAVE_CLEARED);

				UI_Menu.ShowPopupOK( CDataManager.m_LocalText[ "already_have_received_reward"], ()=>
				{
					if( UI_Menu.Instance.STATE == UI_Menu.eSTATE.MISSION && UI_Menu.Instance.m_uiMission != null)
					UI_Menu.Instance.m_uiMission.RefreshContents();
				});
			}
			break;

		case ErrorCode.INVALID_REQUEST:
			break;

		default:
			{
				string text = "Err : " +  rewardMissionRepl.error_code;

				PopupManager.instance.ShowPopupOneButton ( text, CDataManager.m_LocalText [ "ok"]);
			}
			break;
		}

		// The menus are refreshed, the pause is lifted and the indicator is removed after any
		// parsed reply, so each switch branch leaves the UI unlocked.
		UI_Menu.RefreshMissionAchievement();

		InGameManager.instance.NetworkPause (false); 
		SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.Indicator);
	}



	/// <summary>
	/// The pause is lifted before parsing, so even an unparseable reply unpauses the game.
	/// </summary>
	public void ReceiveStageRanking (string strMessageType, object body)
	{
		InGameManager.instance.NetworkPause (false);

		SceneManager.instance.DeleteUIComponent (SceneManager.eCOMPONENT.Indicator);

		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.RANKING_LIST_REPL);
		if (msg == null)
			return;

		StageRankingListRepl rankingListRepl = msg as StageRankingListRepl;

		// 에러코드 체크
		ErrorCode nType = rankingListRepl.error_code;
		switch (nType) {
		case ErrorCode.SUCCESS:
			{
				List<RankerInfo> groupRankers = new List<RankerInfo> ();
				RankerInfo nMyRankInfo = new RankerInfo ();
				int nMyRankIndex = -1;

				if (rankingListRepl.cur_group_rankers != null)
				{
					if (InGameManager.instance.m_CurGroupRankers != null) {
						// The list is cleared before copying, so it holds only this reply's
						// rankers.
						InGameManager.instance.m_CurGroupRankers.Clear ();
					}
					for (int ii = 0; ii < rankingListRepl.cur_group_rankers.Count; ++ii)
					{
						// The player's rank is the first entry whose floor equals the local max
						// floor. Floors 50, 42, 42, 30 with a max of 42 give index 1, and -1 means
						// no entry matched.
						if (nMyRankIndex == -1 && rankingListRepl.cur_group_rankers [ii].floor == PlayerManager.instance.playerInfoList [0].m_MaxFloor) {
							nMyRankIndex = ii;
						}
						
						InGameManager.instance.m_CurGroupRankers.Add (rankingListRepl.cur_group_rankers [ii]);
					}
				}

				if (rankingListRepl.my_group_gradeSpecified == true) {
					long nMyGrpGrade = rankingListRepl.my_group_grade;
				}

				// The grade list is cleared even when grade_ranks is absent, which leaves it
				// empty.
				if (InGameManager.instance.m_GroupRankers != null) {
					InGameManager.instance.m_GroupRankers.Clear ();
				}

				if (rankingListRepl.grade_ranks != null) {
					for (int ii = 0; ii < rankingListRepl.grade_ranks.Count; ++ii) {
						InGameManager.instance.m_GroupRankers.Add (rankingListRepl.grade_ranks [ii]);
					}
				}

				UI_Menu.Instance.SetRanking (nMyRankIndex);
			}
			break;

		case ErrorCode.INVALID_REQUEST:
			break;

		// A missing ranking is handled like any other error: the menu goes back to NONE and a
		// generic popup appears.
		case ErrorCode.RANK_NOT_EXIST:
			{
				UI_Menu.Instance.SetState (UI_Menu.eSTATE.NONE);
				string text = CDataManager.m_LocalText [ "wrong_request"];

				PopupManager.instance.ShowPopupOneButton ( text, CDataManager.m_LocalText [ "ok"]);
			}
			break;

		default:
			{
				UI_Menu.Instance.SetState (UI_Menu.eSTATE.NONE);
				string text = CDataManager.m_LocalText [ "wrong_request"];

				PopupManager.instance.ShowPopupOneButton ( text, CDataManager.m_LocalText [ "ok"]);
			}
			break;
		}
	}

	/// <summary>
	/// Does a linear search comparing each ranker's name with string.Equals, which is ordinal and
	/// case-sensitive. It returns the first matching index, or -1 when there is no match or the
	/// list is empty.
	/// </summary>
	int GetMyIndex( List<RankerInfo> info, string name)
	{
		for(  int ii = 0; ii < info.Count; ++ii)
		{
			if ( info[ ii].name.Equals( name))
				return ii;
		}

		return -1;
	}

	/// <summary>
	/// Fits the Comparison&lt;RankerInfo&gt; shape for List.Sort and orders by floor, highest
	/// first. For x at floor 30 and y at floor 50, 50.CompareTo(30) is positive, so x sorts after
	/// y. A null argument yields 0.
	/// </summary>
	public int GetSortedByFloor(RankerInfo x, RankerInfo y)
	{ 
		int iRet = 0;

		if (x != null && y != null)
		{ 
			iRet = y.floor.CompareTo( x.floor);

			if( iRet == 0 )
			{
				if (x.floor > y.floor) {
					return 1;
				} 
			}
		}

		return iRet;
	}

	/// <summary>
	/// No error code is read here. Gold is set from add_gold only when that field is present.
	/// </summary>
	public void ReceiveBroadCastRestApiGoldRepl (string strMessageType, object body)
	{
		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.BROADCAST_REST_API_GOLD_REPL);
		if (msg == null)
			return;

		BroadCastRestApiGoldRepl broadCastRestApiGoldRepl = msg as BroadCastRestApiGoldRepl;

		if (broadCastRestApiGoldRepl.add_goldSpecified == true) {
			UserManager.instance.SetGoods (RewardType.GOLD, broadCastRestApiGoldRepl.add_gold);
		}
	}

	/// <summary>
	/// The coin total is cast to long and applied only when present. No error code is checked.
	/// </summary>
	public void ReceiveBroadCastRestApiCoinRepl(string strMessageType, object body)
	{
		FunMessage funMessage = body as FunMessage;

		object msg = FunapiMessage.GetMessage (funMessage, MessageType.BROADCAST_REST_API_COIN_REPL);
		if (msg == null)
			return;

		BroadCastRestApiCoinRepl broadCastRestApiCoinRepl = msg as BroadCastRestApiCoinRepl;

		if (broadCastRestApiCoinRepl.total_coinSpecified == true) {
			UserManager.instance.InsertGoods (RewardType.COIN, (long)broadCastRestApiCoinRepl.total_coin); 
		}
	}
}
