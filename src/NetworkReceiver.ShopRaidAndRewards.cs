/*
 * Handles the server's replies for shop purchases, the pet random box, raid invitations,
 * heartbeats, attendance, inventory slots, rewards, skills and friend info, each as a public
 * Receive method that takes the raw body. Every handler follows one path: it casts the body to a
 * FunMessage and pulls out the typed reply with FunapiMessage.GetMessage for its own message type.
 * It stops if that yields null, then switches on the reply's error_code. On ok it writes the
 * result into shared singletons (UserManager, PlayerManager, NpcManager, SceneManager,
 * InGameManager) and refreshes whichever UI is open. Most other codes show a one-button popup
 * naming the code. Two private helpers build a "not enough points" popup whose second button opens
 * the shop.
 */
using UnityEngine;
using blame_messages;
using Fun;

public partial class NetworkReceiver
{
    public void ReceiveusePetRandomBox(string strMessageType, object body)
    {
        // A body that is not a FunMessage becomes null here and is handed to GetMessage as it is;
        // only the null check on the extracted reply guards what follows.
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        // GetMessage pulls the reply of the given type out of the message; a null result ends the
        // handler before PurchaseState changes, so a pending purchase stays pending.
        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.use_pet_random_box_repl);
        if (null == rep_body)
            return;
        var repl = rep_body as UsePetRandomBoxRepl;

        // Set before the error switch, so every parsed reply, success or error, ends the purchase
        // in progress.
        UI_Shop.PurchaseState = UI_Shop.ePURCHASE_STATE.COMPLETE;

        // Codes not listed in this switch fall through with no popup and no state change beyond
        // the purchase state set above.
        switch (repl.error_code)
        {
            case ErrorCode.ok:
                // When pets is null, the ok case does nothing more: no gacha initialise, no goods
                // update, no indicator hide.
                if (null != repl.pets)
                {
                    // The gacha UI is sized with the number of pets first, then gets one
                    // PurchaseSummon call per pet in the loop, then PurchaseComplete once at the
                    // end; this order is what the three calls share.
                    InGameManager.instance.m_uiShop.UiGacha.PurchaseInitialize(repl.pets.Count);
                    ShopData shopData = InGameManager.instance.m_uiShop.UiGacha.GachaPurchaseData;
                    // The app event is logged once per reply with the gacha's purchase data, not
                    // once per pet.
                    InGameManager.instance.m_uiShop.SendLogAppEvent(shopData);

                    for (int i = 0; i < repl.pets.Count; ++i)
                    {
                        // The pet index is the key into both m_PlayerSummonList and
                        // m_PlayerSummonProp, and every write below updates the two in step so the
                        // list entry and its property mirror each other.
                        int _petcode = (int)repl.pets[i].index;

                        if (NpcManager.instance.m_PlayerSummonList[_petcode].Acquire)    // 해당 펫 보유 중
                        {
                            // Adds the reply's count to the stored count and copies the sum into
                            // the property; for example a pet held at 3 that arrives with count 2
                            // ends at 5 in both places.
                            NpcManager.instance.m_PlayerSummonList[_petcode].nCount += (int)repl.pets[i].count;
                            NpcManager.instance.m_PlayerSummonProp[_petcode].Summon_nCount = NpcManager.instance.m_PlayerSummonList[_petcode].nCount;
                            NpcManager.instance.m_PlayerSummonList[_petcode].isAcquire = NpcManager.instance.m_PlayerSummonProp[_petcode].Summon_Check_isAcquire = true;
                            if (InGameManager.instance.m_uiIngameMenu != null)
                                InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
                        }
                        else                                                            // 보유 중이지 않다면
                        {
                            // First acquisition sets both the Acquire and isAcquire flags on the
                            // list and the property through chained assignments, so each pair ends
                            // equal.
                            NpcManager.instance.m_PlayerSummonList[_petcode].Acquire = NpcManager.instance.m_PlayerSummonProp[_petcode].Summon_Check_Acquire = true;
                            NpcManager.instance.m_PlayerSummonList[_petcode].isAcquire = NpcManager.instance.m_PlayerSummonProp[_petcode].Summon_Check_isAcquire = true;
                            // The count is still added to the existing nCount rather than set, so
                            // a new pet with count 1 and a stored 0 ends at 1.
                            NpcManager.instance.m_PlayerSummonList[_petcode].nCount += (int)repl.pets[i].count;
                            NpcManager.instance.m_PlayerSummonProp[_petcode].Summon_nCount = NpcManager.instance.m_PlayerSummonList[_petcode].nCount;

                            if (InGameManager.instance.m_uiIngameMenu != null)
                                InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
                        }

                        // The up mark is raised in both branches, with the pet's property passed
                        // so the menu can tell which pet changed.
                        if (InGameManager.instance.m_uiIngameMenu != null)
                            InGameManager.instance.m_uiIngameMenu.Set_isUpMark_Pet(true, NpcManager.instance.m_PlayerSummonProp[_petcode]);
                        // Each pet gets its own PurchaseSummon call with the updated list entry
                        // and the reply's pet record, after the counts above are already written.
                        InGameManager.instance.m_uiShop.UiGacha.PurchaseSummon(NpcManager.instance.m_PlayerSummonList[_petcode], repl.pets[i]);
                    }

                    // Cash and coin totals are applied only when the server marked them as set, so
                    // a reply without them leaves the wallet as it was.
                    if (repl.total_cashSpecified)
                        UserManager.instance.InsertGoods(RewardType.cash, repl.total_cash);

                    if (repl.total_coinSpecified)
                        UserManager.instance.InsertGoods(RewardType.coin, repl.total_coin);

                    // The loading indicator is hidden before PurchaseComplete, after all pets and
                    // goods have been applied.
                    UI_Menu.HideIndicator();

                    InGameManager.instance.m_uiShop.UiGacha.PurchaseComplete();
                }
                break; // case ErrorCode.ok:

            case ErrorCode.not_enough_gem:
                // The popup's OK callback closes the shop along with the message.
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_enough_gem"], () => { InGameManager.instance.m_uiShop.Hide(); });
                break; // case ErrorCode.not_enough_gem

            case ErrorCode.randombox_purchase_limit_over:
                // Uses the localized random-box error text with a single ok button and no
                // callback.
                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["randombox_error_1"], CDataManager.m_LocalText["ok"], null, false);
                break; // case ErrorCode.randombox_purchase_limit_over

            // A login-required reply is dropped silently here.
            case ErrorCode.require_login:
                break; // case ErrorCode.require_login

        }
    } // public void ReceiveusePetRandomBox(string strMessageType, object body)


    public void ReceivePurchaseShopItemRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        // Same extraction as the random box, for the purchase_shop_item reply type; a null result
        // leaves PurchaseState unchanged.
        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.purchase_shop_item_repl);
        if (null == rep_body)
            return;
        var repl = rep_body as PurchaseShopItemRepl;

        // Marked complete for every parsed reply before the error code is read.
        UI_Shop.PurchaseState = UI_Shop.ePURCHASE_STATE.COMPLETE;

        switch (repl.error_code)
        {
            case ErrorCode.ok:
                // Purchased stats first go in as a whole list through SetMyShop, then each stat's
                // code is applied one by one through SetAdd_ShopStatValue.
                if (repl.p_stats.Count > 0)
                {
                    PlayerManager.instance.SetMyShop(repl.p_stats);

                    for (int i = 0; i < repl.p_stats.Count; ++i)
                    {
                        PlayerManager.instance.SetAdd_ShopStatValue((int)repl.p_stats[i].code);
                    }
                }

                // Every potion entry is added by code and count; the potion buttons refresh once
                // afterwards, only for the HEAL kind, and only when those buttons exist.
                if (repl.p_potion.Count > 0)
                {
                    for (int i = 0; i < repl.p_potion.Count; ++i)
                    {
                        PlayerManager.instance.AddPotion((int)repl.p_potion[i].code, (uint)repl.p_potion[i].count);
                    }

                    if (InGameManager.instance.m_uiPotionButtons != null)
                        InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.HEAL);
                }

                // Shop skill points go into both the spare points and the purchased total as
                // additions, the counterpart of ReceivePurchaseSkillPointRepl, which replaces that
                // total and adds only the difference.
                if (repl.p_skillpointSpecified)
                {
                    PlayerManager.instance.m_PlayerInfo[0].MySkillPoint += (int)repl.p_skillpoint;
                    UserManager.instance.PurchaseSkillPoint += (int)repl.p_skillpoint;
                }


                // A shop purchase carries at most one pet code, so this block adds exactly one
                // copy of that pet.
                if (repl.p_petcodeSpecified)
                {
                    if (NpcManager.instance.m_PlayerSummonList[(int)repl.p_petcode].Acquire)    // 해당 펫 보유 중
                    {
                        // An owned pet's count rises by one and is mirrored into the property, for
                        // example 2 becomes 3.
                        NpcManager.instance.m_PlayerSummonList[(int)repl.p_petcode].nCount++;
                        NpcManager.instance.m_PlayerSummonProp[(int)repl.p_petcode].Summon_nCount = NpcManager.instance.m_PlayerSummonList[(int)repl.p_petcode].nCount;
                        NpcManager.instance.m_PlayerSummonList[(int)repl.p_petcode].isAcquire
                             = NpcManager.instance.m_PlayerSummonProp[(int)repl.p_petcode].Summon_Check_isAcquire
                             = true;
                        if (InGameManager.instance.m_uiIngameMenu != null)
                            InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
                    }
                    else                                                                // 보유 중이지 않다면
                    {
                        NpcManager.instance.m_PlayerSummonList[(int)repl.p_petcode].Acquire
                            = NpcManager.instance.m_PlayerSummonProp[(int)repl.p_petcode].Summon_Check_Acquire
                            = true;
                        NpcManager.instance.m_PlayerSummonList[(int)repl.p_petcode].isAcquire
                            = NpcManager.instance.m_PlayerSummonProp[(int)repl.p_petcode].Summon_Check_isAcquire
                            = true;
                        // An unowned pet starts at a count of 1 in both the list and the property,
                        // set directly rather than added.
                        NpcManager.instance.m_PlayerSummonList[(int)repl.p_petcode].nCount
                            = NpcManager.instance.m_PlayerSummonProp[(int)repl.p_petcode].Summon_nCount
                            = 1;

                        if (InGameManager.instance.m_uiIngameMenu != null)
                            InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
                    }

                    if (InGameManager.instance.m_uiIngameMenu != null)
                        InGameManager.instance.m_uiIngameMenu.Set_isUpMark_Pet(true, NpcManager.instance.m_PlayerSummonProp[(int)repl.p_petcode]);

                    // The summon state is saved locally only after a pet code was applied.
                    LocalDBManager.instance.SaveSummon();
                }

                // Receipt validity counts as true unless the server sends the field, in which case
                // the server value wins.
                bool is_receipt_validate = true;

                if (repl.is_receipt_validateSpecified)
                    is_receipt_validate = repl.is_receipt_validate;

                // The coin cap is overwritten only when the server includes it.
                if (repl.max_coinSpecified)
                    PlayerManager.instance.m_PlayerInfo[0].m_MaxGainCoin = repl.max_coin;

                // Remaining cash and coin are applied on every ok reply, with no Specified check
                // as in the random box handler.
                UserManager.instance.InsertGoods(RewardType.cash, repl.total_remain_cash);
                UserManager.instance.InsertGoods(RewardType.coin, repl.total_remain_coin);

                // Records when this shop slot was bought, keyed by the shop index.
                PlayerManager.instance.SetMyShopPurchasedTime((int)repl.shopindex, repl.purchase_time);

                // Each of the three UIs that can show the purchase gets the validity flag only
                // while it is active; the two popups are also null-checked, the shop is not.
                if (InGameManager.instance.m_uiShop.gameObject.activeSelf)
                    InGameManager.instance.m_uiShop.ApplyValue(is_receipt_validate);

                if (InGameManager.instance.m_uiPurchasePopup != null && InGameManager.instance.m_uiPurchasePopup.gameObject.activeSelf)
                    InGameManager.instance.m_uiPurchasePopup.ApplyValue(is_receipt_validate);

                if (InGameManager.instance.m_uiFreePotionPopup != null && InGameManager.instance.m_uiFreePotionPopup.gameObject.activeSelf)
                    InGameManager.instance.m_uiFreePotionPopup.ApplyValue(is_receipt_validate);

                break; // case ErrorCode.ok:

            case ErrorCode.validation:
                // The store product from the shop's current PurchaseInfo is consumed with no
                // callbacks, then the wrong-receipt popup shows unless the shop is silenced.
                SOLVITIX.IAPMgr.Instance.ConsumeProduct(UI_Shop.Instance.PurchaseInfo.productId, null, null);

                if (false == UI_Shop.IsSilence)
                    UI_Menu.ShowPopupOK(CDataManager.m_LocalText["wrong_receipt"]);

                break; // case ErrorCode.validation

            case ErrorCode.receipt_validation_error:
                // Here the product is consumed and the open UIs refresh as if the receipt were
                // valid, with no popup shown.
                SOLVITIX.IAPMgr.Instance.ConsumeProduct(UI_Shop.Instance.PurchaseInfo.productId, null, null);

                if (InGameManager.instance.m_uiShop.gameObject.activeSelf)
                    InGameManager.instance.m_uiShop.ApplyValue(true);

                if (InGameManager.instance.m_uiPurchasePopup != null && InGameManager.instance.m_uiPurchasePopup.gameObject.activeSelf)
                    InGameManager.instance.m_uiPurchasePopup.ApplyValue(true);

                if (InGameManager.instance.m_uiFreePotionPopup != null && InGameManager.instance.m_uiFreePotionPopup.gameObject.activeSelf)
                    InGameManager.instance.m_uiFreePotionPopup.ApplyValue(true);

                break; // case ErrorCode.receipt_validation_error


            case ErrorCode.not_enough_gem:
                // IsSilence suppresses every error popup in this handler; the state change above
                // still happens.
                if (false == UI_Shop.IsSilence)
                    UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_enough_gem"]);

                break; // case ErrorCode.not_enough_gem

            case ErrorCode.not_enough_coin:
                if (false == UI_Shop.IsSilence)
                    UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_enough_coin"]);

                break; // case ErrorCode.not_enough_coin

            case ErrorCode.shop_stat_max_ownership:
                if (false == UI_Shop.IsSilence)
                    UI_Menu.ShowPopupOK(CDataManager.m_LocalText["stat_max_level"]);

                break; // case ErrorCode.shop_stat_max_ownership

            // A login-required reply is dropped with no popup, unlike the default case.
            case ErrorCode.require_login:
                break; // case ErrorCode.require_login

            default:
                // Unlisted codes show the enum name of the error code as the popup text.
                if (false == UI_Shop.IsSilence)
                    UI_Menu.ShowPopupOK(repl.error_code.ToString());

                break; // default
        }

    } // public void ReceivePurchaseShopItemRepl(string strMessageType, object body)


    // 레이드 파티 초청
    public void ReceiveInviteRaidRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.invite_raid_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as InviteRaidRepl;

        // Success needs no action; any error code is shown by its enum name.
        switch (repl.error_code)
        {
            case ErrorCode.ok:
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    // 레이드 파티 초청 받기
    public void ReceiveInviteRaidMessageRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        // An incoming invitation is not a reply to this client's request; it arrives unasked and
        // is only acted on if every guard below passes.
        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.invite_raid_message_repl);
        if (null == rep_body)
            return;

        var receiveMessage = rep_body as InviteRaidMessageRepl;

        // While any one- or two-button popup is open the invitation is dropped, not queued, so it
        // is never shown later.
        if (null != PopupManager.instance.m_PopupOneButton ||
            null != PopupManager.instance.m_PopupTwoButton)          // 팝업창이 팝업돼 있을 때
        {
            return;
        }

        if (MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME) // 게임내에서는 파티초청 불가
            return;

        // A notice setting of NOTUSE also drops the invitation without a popup.
        if (MainManager.instance.m_NoticeState == eTOGGLESTATE.NOTUSE)
            return;

        if (receiveMessage.chat_channelSpecified)
        {
            // The party chat channel is joined as soon as the invitation is shown, before the
            // player answers it.
            ChatNetworkManager.instance.JoinChannel(receiveMessage.chat_channel, ChatNetworkManager.eCHANNEL.PARTY);
        }

        // The dungeon uid is used as a stage index to find the map; an unknown index keeps the
        // fallback name set below.
        MapData _mapData = MapManager.instance.GetMapDataByStageIndex((int)receiveMessage.dungeon_uid);
        string stageName = "레이드";
        if (null != _mapData)
        {
            stageName = _mapData.StageName;
        }

        System.Text.StringBuilder msg = new System.Text.StringBuilder();

        // The bracketed codes color the inviter's name and the stage name inside the text, with
        // the inviter name filled in as {0} and the stage as {1}.
        msg.AppendFormat("[[0FFF0F]{0}[-]]님께서 [FF0F0F]{1}[-] 레이드에 초대하셨습니다.\n\n수락하시겠습니까?", receiveMessage.inviter_name, stageName);

        // Only the callback passed after null does anything: it sends the acceptance with the
        // dungeon uid and invitation key captured from this message; the other button just closes
        // the popup.
        PopupManager.instance.ShowPopupTwoButton(msg.ToString(), "아니요", "예", null, new EventDelegate.Callback(
                                                        () =>
                                                        {
                                                            RaidManager.instance.InviateRaid((int)receiveMessage.dungeon_uid, receiveMessage.invitation_key);
                                                        }));
    }

    // 레이드 파티 수락
    public void ReceiveConfirmRaidMessageRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.confirm_raid_message_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as ConfirmRaidMessageRepl;

        // The default branch shows the enum name of any error code.
        switch (repl.error_code)
        {
            case ErrorCode.ok:
                // In the inviter's room: the game goes into the raid and its lobby opens.
                SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_RAID);
                SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.RaidLobby);
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    // 레이드 파티 수락 거절
    public void ReceiveInviteRaidMessageResultRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.invite_raid_message_result_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as InviteRaidMessageResultRepl;

        // Success needs no action; only error codes produce a popup.
        switch (repl.error_code)
        {
            case ErrorCode.ok:
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    public void ReceiveHeartBeatRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        // The heartbeat reply carries nothing used here; only its arrival matters.
        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.heartbeat_repl);
        if (null == rep_body)
            return;

        // Clearing the pending flag and stamping Time.time (game time in seconds) records that the
        // last live packet was answered.
        UserManager.instance.bSendLivePkt = false;
        UserManager.instance.time_RecvLivePkt = Time.time;
    }

    public void ReceiveCheatExpRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.cheat_exp_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as CheatExpRepl;

        switch (repl.error_code)
        {
            case ErrorCode.ok:
                // A fixed success popup is shown on ok.
                PopupManager.instance.ShowPopupOneButton("성공", "ㅇㅇ");
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    public void ReceiveCheckAttendanceRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;
        // This handler and the attendance reward handler also stop when the body is not a
        // FunMessage.
        if (null == ptcMessage)
            return;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.check_attendance_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as CheckAttendanceRepl;

        // The attendance status and missions are loaded before the error switch, so they update
        // even when the reply carries an error code.
        UserManager.instance.m_attendState = repl.status;
        MissionManager.instance.LoadMission(repl.missions);
        MissionManager.instance.SetNewMarkOnEachMission();

        switch (repl.error_code)
        {
            case ErrorCode.ok:
                // The scene switch returns the new scene, cast to the attendance screen so it can
                // be initialised.
                UI_AttendNew scene_new = (UI_AttendNew)SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.AttendNew);
                // The screen is opened one past the reward count; for example 4 rewards received
                // opens it at 5.
                scene_new.Init(repl.reward_count + 1);

                break; // case ErrorCode.ok:

            case ErrorCode.attendance_reward_count_donot_match:
                // On a count mismatch the stored count is corrected from the status: DONE keeps
                // the server count as is, NOT_YET adds one, for example 4 becomes 4 or 5; any
                // other status leaves it unchanged.
                if (UserManager.instance.m_attendState == eATTEND_STATE.DONE)
                    UserManager.instance.m_CurPlayingCharInfo.attendRewardCount = repl.reward_count;
                else if (UserManager.instance.m_attendState == eATTEND_STATE.NOT_YET)
                    UserManager.instance.m_CurPlayingCharInfo.attendRewardCount = repl.reward_count + 1;

                break; // case ErrorCode.attendance_reward_count_donot_match

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }



    public void ReceiveAttendanceRewardRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;
        if (null == ptcMessage)
            return;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.attendance_reward_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as AttendanceRewardRepl;

        // Only ok is handled; every error code is dropped without a popup.
        switch (repl.error_code)
        {
            case ErrorCode.ok:
                {
                    // New-info flags, status and reward count are all replaced with the server
                    // values before the reward popup opens.
                    UserManager.instance.newInfo = repl.new_info;
                    UserManager.instance.m_attendState = repl.status;
                    UserManager.instance.m_CurPlayingCharInfo.attendRewardCount = repl.reward_count;

                    // The current scene is expected to be the attendance screen, since the reply
                    // is cast to it directly.
                    UI_AttendNew _scene = (UI_AttendNew)SceneManager.instance.GetCurrentScene();

                    _scene.ShowAttendanceRewardPopup(repl.reward_type);
                }
                break; // case ErrorCode.ok:
        }
    }

    public void ReceiveExtendInvenSlotRepl(string strMessageType, object body)
    {
        // The indicator is removed first, before the reply is even parsed, so it closes on every
        // reply including an unparseable one.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);

        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.extend_inven_slot_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as ExtendInvenSlotRepl;

        switch (repl.error_code)
        {
            case ErrorCode.ok:
                {
                    // Both the slot count and the number of extensions come straight from the
                    // server and replace the local values.
                    UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount = repl.extended_slot_count;
                    UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenCount = repl.extended_count;

                    // Remaining cash is applied only when the server includes it.
                    if (repl.remain_cashSpecified)
                        UserManager.instance.InsertGoods(RewardType.cash, repl.remain_cash);

                    // The inventory items component is expected to be open, since its methods are
                    // called without a null check.
                    UI_InventoryItems scene = (UI_InventoryItems)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InventoryItems);

                    scene.SetActiveExtendButton();
                    scene.RefreshExtend();
                    // The inventory step is reset to 1 after the refresh.
                    scene.inventoryStep = 1;

                    // Closing the confirmation also closes the inventory's popup (the fight's or the lobby's).
                    PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["inventorySlotPurchaseConfirm"], CDataManager.m_LocalText["ok"],
                                                                new EventDelegate.Callback(() => { UI_Inventory.Current.ClickPopupClose(); }), false);
                }
                break; // case ErrorCode.ok:

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    public void ReceiveReceiveWeekRewardRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.receive_week_reward_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as ReceiveWeekRewardRepl;

        switch (repl.error_code)
        {
            case ErrorCode.ok:
                // Rewards go to the mailbox, so no goods are applied here; the popup only tells
                // the player to check it.
                PopupManager.instance.ShowPopupOneButton("보상을 받았습니다.\n우편함을 확인하세요.", CDataManager.m_LocalText["ok"], null, true);
                // A fresh PvP info request is sent after a weekly reward is received.
                NetworkManager.instance.networkSender.SendPvpInfo();
                break; // case ErrorCode.ok:

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    public void ReceiveChangeSkillSlotRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.change_skill_slot_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as ChangeSkillSlotRepl;

        // Errors show the code's enum name whether or not the equip popup is still open.
        switch (repl.error_code)
        {
            case ErrorCode.ok:
                {
                    // The swap is the equip popup's choice: a popup closed before the reply has
                    // none left to apply (the server keeps it).
                    UI_Skill_Equip scene = (UI_Skill_Equip)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill_Equip);
                    if (scene != null)
                        scene.ReceiveFromServer();
                }
                break; // case ErrorCode.ok:

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    public void ReceiveChangeStanceRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.change_stance_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as ChangeStanceRepl;

        switch (repl.error_code)
        {
            case ErrorCode.ok:
                {
                    // The skill UI is expected to be open, since it is used without a null check.
                    UI_Skill scene = (UI_Skill)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill);
                    scene.Callback_ChangeStance();
                }
                break; // case ErrorCode.ok:

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    public void ReceiveMultiDayRewardRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.receive_multi_day_reward_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as ReceiveMultiDayRewardRepl;

        switch (repl.error_code)
        {
            // Success needs no action here; only error codes produce a popup.
            case ErrorCode.ok:
                break; // case ErrorCode.ok:

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }


    public void ReceiveReceiveChapterRewardRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.receive_chapter_reward_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as ReceiveChapterRewardRepl;

        switch (repl.error_code)
        {
            case ErrorCode.ok:
                {
                    // The whole reply is handed to the stage lobby, which must be the current
                    // scene for the cast to hold.
                    UI_StageNewLobby _scene = (UI_StageNewLobby)SceneManager.instance.GetCurrentScene();
                    _scene.ReceiveFromServer(repl);
                }
                break; // case ErrorCode.ok:

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    public void ReceivePurchaseSkillPointRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.purchase_skillpoint_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as PurchaseSkillPointRepl;

        switch (repl.error_code)
        {
            case ErrorCode.ok:
                {
                    // The purchased skill points total is replaced with the server value here,
                    // while the shop purchase adds to it; the points bought join the spare ones.
                    PlayerManager.instance.m_PlayerInfo[0].MySkillPoint += (int)(repl.purchase_skillpoint - UserManager.instance.PurchaseSkillPoint);
                    UserManager.instance.PurchaseSkillPoint = repl.purchase_skillpoint;
                    // The wallet is set wholesale with SetGoods, unlike the InsertGoods calls in
                    // the other handlers.
                    UserManager.instance.SetGoods(repl.wallet);

                    UI_Skill scene = (UI_Skill)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill);
                    // The skill window is refreshed only if it is open.
                    if (null != scene)
                        scene.SetSkillPointInfo();

                    // The buy skill point window closes before the confirmation popup shows.
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.BuySkillPoint);

                    PopupManager.instance.ShowPopupOneButton("스킬 포인트 구매가 완료되었습니다.", CDataManager.m_LocalText["ok"]);
                }
                break; // case ErrorCode.ok:

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    public void ReceiveShowFriendInfoRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.show_friend_info_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as ShowFriendInfoRepl;

        switch (repl.error_code)
        {
            case ErrorCode.ok:
                // The friend's character, with its equipped items' totals, is what the friend info screen shows.
                MyLobbyManager.instance.m_FriendInfo = new CharacterLobbyInfo(repl.friend_info);
                // The item totals are rebuilt from the friend's equipped items before the friend
                // info component opens.
                PlayerInfo friendInfo = MyLobbyManager.instance.m_FriendInfo.playerInfo;
                friendInfo.m_ItemStatus = new ItemStatus(friendInfo.curEquipItems.m_dicItems);
                SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.FriendInfo);
                break; // case ErrorCode.ok:

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    public void ReceiveRemoveItemNewMarkRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.remove_item_new_mark_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as RemoveItemNewMarkRepl;

        switch (repl.error_code)
        {
            case ErrorCode.ok:
                // Success needs no action; only an error produces a popup.
                break; // case ErrorCode.ok:

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    public void ReceivePurchaseMultiTicket(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.purchase_multi_ticket_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as PurchaseMultiTicketRepl;

        switch (repl.error_code)
        {
            case ErrorCode.ok:
                // Success needs no action here; only an error produces a popup.
                break; // case ErrorCode.ok:

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    public void ReceiveRisenRepl(string strMessageType, object body)
    {
        var ptcMessage = body as funapi.network.fun_message.FunMessage;

        var rep_body = Fun.FunapiMessage.GetMessage(ptcMessage, (Fun.MessageType)MessageType.risen_repl);
        if (null == rep_body)
            return;

        var repl = rep_body as RisenRepl;

        switch (repl.error_code)
        {
            case ErrorCode.ok:
                // On ok the local character is revived through its character base.
                PlayerManager.instance.m_PlayerInfo[0].playerCharBase.SetCharRevival();
                break; // case ErrorCode.ok:

            default:
                PopupManager.instance.ShowPopupOneButton(repl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    //-----------------------------------------------------------
    // 상점 이동 팝업 띄우기

    private void ShowShop(ShopData.eSHOP_TYPE type)
    {
        // Opens the shop on its STAT_ITEM state; it runs from the second button of the popup built
        // below.
        InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
    }

    /// <summary>
    /// Builds a two-button popup, cancel and move-to-shop, whose title and text depend on the
    /// dungeon point type.
    /// </summary>
    private void ShowNotEnoughPoint(eDUNGEONPOINT_TYPE aType, ShopData.eSHOP_TYPE type, string refMsg = null)
    {
        // Types not matched below keep empty title and text, and the popup still shows.
        string title = string.Empty;
        string msg = string.Empty;

        switch (aType)
        {
            case eDUNGEONPOINT_TYPE.eAP:
                title = "AP 부족";
                msg = "입장 시 필요한 [ff370a]모험AP[-]가 부족합니다.\n[ff370a]모험 AP[-]를 충전하시겠습니까?";
                break;

            case eDUNGEONPOINT_TYPE.eCP:
                title = "PVP 포인트 부족";
                msg = "입장 시 필요한 포인트가 부족합니다.\n[ff370a]PVP 포인트[-]를 충전하시겠습니까?";
                break;

            case eDUNGEONPOINT_TYPE.eLP:
                title = "난투장 포인트 부족";
                msg = "입장 시 필요한 포인트가 부족합니다.\n[ff370a]난투장 포인트[-]를 충전하시겠습니까?";
                break;

            case eDUNGEONPOINT_TYPE.eGP:
                title = "입장 포인트 부족";
                msg = "입장 시 필요한 포인트가 부족합니다.\n[ff370a]입장포인트[-]를 충전하시겠습니까?";
                break;

            // Gold is the only case with no fixed text: it uses the caller's refMsg, which is null
            // when the caller leaves it out.
            case eDUNGEONPOINT_TYPE.eGOLD:
                title = "GOLD 부족";
                msg = refMsg;
                break;
        }

        // The second callback captures the shop type and passes it to ShowShop when that button is
        // pressed.
        PopupManager.instance.ShowPopupTwoButton(msg, CDataManager.m_LocalText["cancel"], "상점 이동",
                                                null, new EventDelegate.Callback(() => { ShowShop(type); }), title);
    }


    /////////////////////////////////////////////////////
    // structure
    private enum eRESULT : byte
    {
        /// <summary>
        /// With no explicit values, SUCCESS is 0 and FAIL is 1 in the byte-backed enum.
        /// </summary>
        SUCCESS,
        FAIL
    }
}
