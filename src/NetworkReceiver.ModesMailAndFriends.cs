/*
 * Handles server replies for PVP invites, raid results, cheat commands, the day, gold and trial
 * dungeons, mail and friends. Each handler follows the same path: it casts the body to FunMessage,
 * extracts the typed reply with FunapiMessage.GetMessage, returns on null, and switches on
 * error_code. Success cases write into shared singletons such as UserManager, InventoryManager,
 * NpcManager and the dungeon managers, and open or refresh UI through SceneManager. Most failures
 * show a one-button popup, often with the error enum name as text. Some replies chain further
 * requests: a friend request reply asks for the friend list, and a friend list reply asks for the
 * friend request list.
 */
using UnityEngine;

using Fun;
using blame_messages;

using funapi;
using funapi.network;
using funapi.network.fun_message;

public partial class NetworkReceiver
{
    /// <summary>
    /// Handles the reply to a PVP invite. Success does nothing here. The "no PVP" error shows a
    /// popup and resets the mode only while FREE_PVP is selected. Several other errors show their
    /// own enum name as the popup text, and any unknown code gets a generic popup.
    /// </summary>
    public void InviteResultPvpRepl(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        // A null reply ends the handler with no popup and no state change. This guard appears in
        // every handler in this class.
        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.InviteResultPvp_Repl);
        if (null == recvMsg) return;

        // The switch below reads error_code straight from this cast, so the payload for this
        // message type must be of this class.
        blame_messages.InviteResultPvpRepl InviteResultPvpRepl = recvMsg as blame_messages.InviteResultPvpRepl;

        switch (InviteResultPvpRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                break;
            case ErrorCode.ERROR_INVITE_RESULT_PVP_ALREADY_EXIST:
                // 이미 진행중인 PVP가 존재하는 경우
                PopupManager.instance.ShowPopupOneButton("ERROR_INVITE_RESULT_PVP_ALREADY_EXIST", CDataManager.m_LocalText["ok"]);
                break;
            case ErrorCode.ERROR_INVITE_RESULT_PVP_NOT_EXIST_PVP:
                // 현재 진행중인 PVP가 없는 경우
                if (RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.FREE_PVP)
                {
                    RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;
                    PopupManager.instance.ShowPopupOneButton("입장할 수 있는 PVP 방이 없습니다.", CDataManager.m_LocalText["ok"]);
                }
                break;
            case ErrorCode.ERROR_INVITE_RESULT_PVP_WRONG_OBJID:
                // 참여하려는 방의 오브젝트 아이디가 받은 오브젝트 아이디와 일치하지 않는 경우
                PopupManager.instance.ShowPopupOneButton("ERROR_INVITE_RESULT_PVP_WRONG_OBJID", CDataManager.m_LocalText["ok"]);
                break;
            case ErrorCode.ERROR_INVITE_RESULT_PVP_NOT_EXIST_OTHER_SESSION:
                PopupManager.instance.ShowPopupOneButton("ERROR_INVITE_RESULT_PVP_NOT_EXIST_OTHER_SESSION", CDataManager.m_LocalText["ok"]);
                break;
            default:
                PopupManager.instance.ShowPopupOneButton("InviteResultPvpRepl에서\n\n기타 오류가 발생하였습니다.", CDataManager.m_LocalText["ok"]);
                break;
        }
    }
    /// <summary>
    /// Handles the notice that a created PVP invite room was cancelled.
    /// </summary>
    public void ReceiveInviteCancelPvpRepl(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.InviteCancelPvp_Repl);
        if (null == recvMsg) return;

        blame_messages.ReceiveInviteCancelPvpRepl ReceiveInviteCancelPvpRepl = recvMsg as blame_messages.ReceiveInviteCancelPvpRepl;

        // The mode is reset before the switch, so it returns to NONE for every error code,
        // including unknown ones.
        RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;

        switch (ReceiveInviteCancelPvpRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                // 생성된 방이 취소됨.
                PopupManager.instance.ShowPopupOneButton("상대방이 친선대전 요청을 수락하지 않았거나\n\n친선대전 진행 중입니다.", CDataManager.m_LocalText["ok"]);
                break;
            default:
                PopupManager.instance.ShowPopupOneButton("ReceiveInviteCancelPvpRepl에서\n\n기타 오류가 발생하였습니다.", CDataManager.m_LocalText["ok"]);
                break;
        }
    }
    /// <summary>
    /// Handles the reply to the player's own request to cancel a PVP invite. Success shows nothing.
    /// Each known failure shows its enum name as the popup text.
    /// </summary>
    public void CancelInvitePvpRepl(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.CancelInvitePvp_Repl);
        if (null == recvMsg) return;

        blame_messages.CancelInvitePvpRepl CancelInvitePvpRepl = recvMsg as blame_messages.CancelInvitePvpRepl;

        switch (CancelInvitePvpRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                break;
            case ErrorCode.ERROR_CANCEL_INVITE_PVP_NOT_EXIST_PVP:
                // 방이 존재하지 않음
                PopupManager.instance.ShowPopupOneButton("ERROR_CANCEL_INVITE_PVP_NOT_EXIST_PVP", CDataManager.m_LocalText["ok"]);
                break;
            case ErrorCode.ERROR_CANCEL_INVITE_PVP_ALREADY_START:
                // 대전 상대가 들어옴 또는 어떤 문제로 해당 방으로 들어옴
                PopupManager.instance.ShowPopupOneButton("ERROR_CANCEL_INVITE_PVP_ALREADY_START", CDataManager.m_LocalText["ok"]);
                break;
            default:
                PopupManager.instance.ShowPopupOneButton("CancelInvitePvpRepl에서\n\n기타 오류가 발생하였습니다.", CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /// <summary>
    /// Applies a raid result broadcast: it builds the result screen, grants the rewards, updates
    /// the wallet and missions, and finishes the boss.
    /// </summary>
    public void BroadCastRaidResultRepl(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.BroadCastRaidResult_Repl);
        if (null == recvMsg) return;

        blame_messages.BroadCastRaidResultRepl BroadCastRaidResultRepl = recvMsg as blame_messages.BroadCastRaidResultRepl;

        // The rebirth popup is removed first, so it does not stay open alongside the result
        // screen.
        if (null != SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth))
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth);

        // Everything below runs only when no RaidEnd screen exists yet. A second broadcast while
        // the screen is open therefore adds no rewards and does not rebuild the list.
        if(null == SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.RaidEnd))
        {
            UI_RaidEnd uiRaidEnd = (UI_RaidEnd)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.RaidEnd);
            // Each rdi entry adds one row to the result list. Its obj_id and damage are narrowed
            // to int; an empty rdi list gives an empty table.
            for (int i = 0; i < BroadCastRaidResultRepl.rdi.Count; i++)
            {
                uiRaidEnd.SetList((int)BroadCastRaidResultRepl.rdi[i].obj_id, (int)BroadCastRaidResultRepl.rdi[i].damage);
            }
            // Reward slots are fixed by index: 0 holds the item, 1 the material and 2 the gold.
            // The item in slot 0 is always shown with a count of 1.
            ItemData tItemData = NetworkManager.instance.ParseItemInfo(BroadCastRaidResultRepl.getitem);
            uiRaidEnd.SetRewardItem(0, tItemData, 1);
            InventoryManager.instance.InsertItemToInventory(tItemData, true);
            if (null != BroadCastRaidResultRepl.getmaterial)
            {
                ItemData item = NetworkManager.instance.ParseMaterialInfo(BroadCastRaidResultRepl.getmaterial);
                // The material count comes from getmaterial.value, narrowed to int. The material
                // is inserted into the inventory with false, whereas the item above used true.
                uiRaidEnd.SetRewardItem(1, item, (int)BroadCastRaidResultRepl.getmaterial.value);
                InventoryManager.instance.InsertItemToInventory(item, false);
            }
            else
                uiRaidEnd.SetRewardItem(1, null, 0);

            // The gold slot is filled only when the wallet holds gold. The wallet is still applied
            // below whatever its type. It holds the new total in whole gold, so the slot shows what it
            // adds to the whole gold of the balance not applied yet.
            if (BroadCastRaidResultRepl.wallet.type == RewardType.REWARD_TYPE_GOLD)
            {
                // Worked example: a wallet value of 1500 and a current gold of 1200 show 300 in
                // slot 2. The subtraction is done in long and then narrowed to int.
                uiRaidEnd.SetRewardGold(2, (int)(BroadCastRaidResultRepl.wallet.value - (long)PlayerManager.instance.m_PlayerInfo[0].gold));    
            }

            // The wallet is applied only after the gold difference above was read, because the
            // difference needs the gold value as it was before this step.
            UserManager.instance.SetGoods(BroadCastRaidResultRepl.wallet);
        
            MissionManager.instance.CheckMission(eMISSION_KIND.eCLEAR_RAID);
            // Init(true) runs after every list row and reward slot has been filled.
            uiRaidEnd.Init(true);

            if (null != NpcManager.instance.NpcBoss)
            {
                // The boss's current hit point is forced to -1 before CheckDie, so the normal
                // death path runs regardless of the hit point the client had.
                NpcManager.instance.NpcBoss.damageCalculationData.fCURRENT_HIT_POINT = -1;
                NpcManager.instance.NpcBoss.CheckDie(DIE_TYPE.eDIE_NORMAL);
            }
        }
    }

    /// <summary>
    /// Applies the result of a cheat item request. The item and the material are each optional and
    /// are inserted independently, both with false.
    /// </summary>
    public void ReceiveCheatItemRepl(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Cheat_Item_Repl);
        if (null == recvMsg) return;

        CheatItemRepl CheatItemRepl = recvMsg as CheatItemRepl;

        switch (CheatItemRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:                
                if (null != CheatItemRepl.getitem)
                {
                    ItemData itemData = NetworkManager.instance.ParseItemInfo(CheatItemRepl.getitem);
                    InventoryManager.instance.InsertItemToInventory(itemData, false);
                }
                if (null != CheatItemRepl.getmaterial)
                {
                    ItemData itemData = NetworkManager.instance.ParseMaterialInfo(CheatItemRepl.getmaterial);
                    InventoryManager.instance.InsertItemToInventory(itemData, false);
                }
                // The success popup appears even when the reply carried neither an item nor a
                // material. Its text tells the user to leave and re-enter the inventory scene to
                // see the new item.
                PopupManager.instance.ShowPopupOneButton("아이템을 생성했습니다.\n인벤토리 씬 일경우 씬을 나갔다 들어오세요", CDataManager.m_LocalText["ok"]);
                break;

            default:
                // In this class's default branches, the popup text is the enum name produced by
                // ToString, not a localized string.
                PopupManager.instance.ShowPopupOneButton(CheatItemRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /// <summary>
    /// Handles the reply to a cheat account deletion. Only a popup is shown; this handler clears no
    /// client state.
    /// </summary>
    public void ReceiveCheatEraseID(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Cheat_EraseID_Repl);
        if (null == recvMsg) return;

        CheatEraseIDRepl CheatEraseIDRepl = recvMsg as CheatEraseIDRepl;

        switch (CheatEraseIDRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                PopupManager.instance.ShowPopupOneButton("계정이 삭제 되었습니다.\n게임을 다시 실행해 주세요.", CDataManager.m_LocalText["ok"]);
                break;                

            default:
                PopupManager.instance.ShowPopupOneButton(CheatEraseIDRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /// <summary>
    /// Enters the day dungeon on success. It prepares the scene state, applies the wallets and then
    /// starts the dungeon.
    /// </summary>
    public void ReceiveEnterDayDungeon(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Enter_DayDungeon_Repl);
        if (null == recvMsg) return;

        EnterDayDungeonRepl EnterDayDungeonRepl = recvMsg as EnterDayDungeonRepl;

        switch (EnterDayDungeonRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                // The order is fixed here: the map create type is set to IN_GAME, the NPC lists
                // are cleared, the spawn trigger index is taken from the day dungeon manager, the
                // wallets are applied and the effect resources are destroyed. DungeonStart runs
                // last, after all of these.
                SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
                NpcManager.instance.ClearLists();
                SpawnDataManager.instance.EventTriggerIndex = DayOfTheWeekDungeonManager.instance.nMapIndex;
                // The wallet field is a list, and each entry is applied in turn. An empty list
                // leaves all goods unchanged.
                for (int i = 0; i < EnterDayDungeonRepl.wallet.Count; i++)
                {
                    UserManager.instance.SetGoods(EnterDayDungeonRepl.wallet[i]);
                }
                EffectResourcesManager.instance.Destroy();
                DayOfTheWeekDungeonManager.instance.DungeonStart();
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(EnterDayDungeonRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }
    /// <summary>
    /// Handles the day dungeon clear. The whole reply is passed to ClearDungeon, and only after
    /// that is bFreePassUse set to true.
    /// </summary>
    public void ReceiveClearDayDungeon(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Clear_DayDungeon_Repl);
        if (null == recvMsg) return;

        ClearDayDungeonRepl ClearDayDungeonRepl = recvMsg as ClearDayDungeonRepl;

        switch (ClearDayDungeonRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                DayOfTheWeekDungeonManager.instance.ClearDungeon(ClearDayDungeonRepl);
                DayOfTheWeekDungeonManager.instance.bFreePassUse = true;
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(ClearDayDungeonRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);                
                break;
        }
    }

    //// 황금 특별 차원 입장
    public void ReceiveEnterGoldDungeon(string strMessageType, System.Object body)
    {
        // Like the day dungeon entry, except that the spawn index comes from GetStageIndex and
        // that a stamina shortage gets its own handling.
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Enter_GoldDungeon_Repl);
        if (null == recvMsg) return;

        EnterGoldDungeonRepl EnterGoldDungeonRepl = recvMsg as EnterGoldDungeonRepl;

        switch (EnterGoldDungeonRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
                NpcManager.instance.ClearLists();
                // The stage index is read from GoldDungeonManager before EnterDungeon runs, so the
                // manager must already hold the chosen stage when this reply arrives.
                SpawnDataManager.instance.EventTriggerIndex = GoldDungeonManager.instance.GetStageIndex();
                for (int i = 0; i < EnterGoldDungeonRepl.wallets.Count; i++)
                {
                    UserManager.instance.SetGoods(EnterGoldDungeonRepl.wallets[i]);
                }
                EffectResourcesManager.instance.Destroy();
                GoldDungeonManager.instance.EnterDungeon();
                break;
            case ErrorCode.ERROR_ENTER_EVENT_GOLD_DUNGEON_NOT_ENOUGH_STAMINA:
                // A stamina shortage does not show a raw error popup. It goes to
                // ShowNotEnoughPoint, another member of this class, with the eGP point type and
                // the STAMINA shop type.
                ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eGP, ShopData.eSHOP_TYPE.STAMINA);
                break;
            default:
                PopupManager.instance.ShowPopupOneButton(EnterGoldDungeonRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /// <summary>
    /// Handles the gold dungeon clear. The result screen is shown first, and the optional wallet is
    /// applied after it.
    /// </summary>
    public void ReceiveClearGoldDungeon(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Clear_GoldDungeon_Repl);
        if (null == recvMsg) return;

        ClearGoldDungeonRepl ClearGoldDungeonRepl = recvMsg as ClearGoldDungeonRepl;

        switch (ClearGoldDungeonRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                GoldDungeonManager.instance.ShowDungeonResult();
                // The wallet may be absent. In that case no goods change, but the result screen
                // has already been shown.
                if (null != ClearGoldDungeonRepl.wallet)
                    UserManager.instance.SetGoods(ClearGoldDungeonRepl.wallet);
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(ClearGoldDungeonRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /// <summary>
    /// Like the other dungeon entries. The trial dungeon also passes the gauge flag and the
    /// remaining gauge from the reply to EnterDungeon.
    /// </summary>
    public void ReceiveEnterTrialDungeon(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Enter_TrialDungeon_Repl);
        if (null == recvMsg) return;

        EnterTrialDungeonRepl EnterTrialDungeonRepl = recvMsg as EnterTrialDungeonRepl;

        switch (EnterTrialDungeonRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
                NpcManager.instance.ClearLists();
                // The spawn trigger index comes from curTrialDungeonIdx, which must be set before
                // the entry request is answered.
                SpawnDataManager.instance.EventTriggerIndex = TrialDungeonManager.instance.curTrialDungeonIdx;
                for (int i = 0; i < EnterTrialDungeonRepl.wallets.Count; i++)
                {
                    UserManager.instance.SetGoods(EnterTrialDungeonRepl.wallets[i]);
                }
                EffectResourcesManager.instance.Destroy();
                // is_gauge_use and remain_gauge are passed through unchanged. This handler does
                // not interpret them.
                TrialDungeonManager.instance.EnterDungeon(EnterTrialDungeonRepl.is_gauge_use, EnterTrialDungeonRepl.remain_gauge);
                break;
            case ErrorCode.ERROR_ENTER_EVENT_TRIAL_DUNGEON_NOT_ENOUGH_STAMINA:
                ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eGP, ShopData.eSHOP_TYPE.STAMINA);
                break;
            default:
                PopupManager.instance.ShowPopupOneButton(EnterTrialDungeonRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /// <summary>
    /// Handles the trial dungeon clear. The floor is advanced in some cases, and the result is
    /// shown in every success case.
    /// </summary>
    public void ReceiveClearTrialDungeon(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Clear_TrialDungeon_Repl);
        if (null == recvMsg) return;

        ClearTrialDungeonRepl ClearTrialDungeonRepl = recvMsg as ClearTrialDungeonRepl;

        switch (ClearTrialDungeonRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                // SetDungeonFloor runs only when the selected floor equals m_PlayableFloor. Any
                // other selected floor skips it, and the result screen is still shown.
                if (TrialDungeonManager.instance.m_PlayableFloor == TrialDungeonManager.instance.m_SelFloor)
                {
                    TrialDungeonManager.instance.SetDungeonFloor(TrialDungeonManager.instance.m_PlayableFloor);
                }
                TrialDungeonManager.instance.DungeonResultShow(ClearTrialDungeonRepl);
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(ClearTrialDungeonRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /////////////////////// 우편 아이템 획득 결과
    public void ReceiveMailBoxNewRepl(string strMessageType, System.Object body)
    {
        // On success, this reply closes the mail box: it calls SlowTimeScale(false), sets the mail
        // new mark and deletes the Mail component. Every error code is ignored without a popup.
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Mailbox_New_Repl);
        if (null == recvMsg) return;

        MailBoxNewRepl MailBoxNewRepl = recvMsg as MailBoxNewRepl;

        switch (MailBoxNewRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                InGameManager.instance.SlowTimeScale(false); //우편
                // The in-game menu may be absent, for example outside the game scene, so the new
                // mark is set only when the menu exists.
                if (InGameManager.instance.m_uiIngameMenu != null)
                    InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();
                SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Mail);
                break;

            default:
                break;
        }
    }

    /////////////////////// 우편 리스트 받음
    public void ReceiveMailListRepl(string strMessageType, System.Object body)
    {
        // Stores the mail list and opens the mail box. This handler is paired with
        // ReceiveMailBoxNewRepl, which calls SlowTimeScale(false) and deletes the same Mail
        // component.
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Mail_ListRepl);
        if (null == recvMsg) return;

        MailListRepl MailListRepl = recvMsg as MailListRepl;

        switch (MailListRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:                

                // The stored list is replaced, not merged, and it is assigned before the UI is
                // created and SetMailList is called.
                UserManager.instance.Mails = MailListRepl.mails;
                // 메일함
                InGameManager.instance.SlowTimeScale(true); //우편
                UI_Mail uiMail = (UI_Mail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Mail);          
                uiMail.SetMailList();
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(MailListRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /// <summary>
    /// Handles the reply to a cheat mail request. The success popup passes null and true as extra
    /// arguments, unlike the other popups in this class.
    /// </summary>
    public void ReceiveCheatMailRepl(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.CheatMail_Repl);
        if (null == recvMsg) return;

        CheatMailRepl CheatMailRepl = recvMsg as CheatMailRepl;

        switch (CheatMailRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                PopupManager.instance.ShowPopupOneButton("성공\n우편함을 확인하세요", CDataManager.m_LocalText["ok"],null,true);                
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(CheatMailRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /// <summary>
    /// Claims mail rewards. Each reward kind is gated by its own Specified flag or null check, so
    /// one reply can grant several kinds at once, and each granted kind is shown in the ReceiveMail
    /// screen.
    /// </summary>
    public void ReceiveReceiveMailRepl(string strMessageType, System.Object body)
    {
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Receive_Mail_Repl);
        if (null == recvMsg) return;

        ReceiveMailRepl ReceiveMailRepl = recvMsg as ReceiveMailRepl;

        switch (ReceiveMailRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:

                // The Mail screen may be closed, so this reference can be null. It is checked
                // before use near the end of the handler.
                UI_Mail uiMail = (UI_Mail)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Mail);

                UI_ReceiveMail uiReceiveMail = (UI_ReceiveMail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ReceiveMail);
                if (ReceiveMailRepl.add_goldSpecified)
                {
                    long goldValue = ReceiveMailRepl.add_gold;
                    // Gold is both displayed and applied using add_gold. NumToUnitStr takes a
                    // float, so the long value is converted before formatting.
                    string goldString = string.Format(CDataManager.m_LocalText["rebirth_reward_0"], UI_Menu.NumToUnitStr((float)ReceiveMailRepl.add_gold));
                    UserManager.instance.SetGoods(RewardType.REWARD_TYPE_GOLD, goldValue);
                    uiReceiveMail.ShowGoods(RewardType.REWARD_TYPE_GOLD, goldString);
                }
                // For cash, the value applied and the value shown differ. remain_cash goes to
                // InsertGoods, while add_cash is displayed. Example: add_cash 50 and remain_cash
                // 1050 display 50 and pass 1050.
                if(ReceiveMailRepl.remain_cashSpecified)
                {
                    long cashValue = ReceiveMailRepl.remain_cash;
                    string cashAdd = UI_Menu.NumToUnitStr((float)ReceiveMailRepl.add_cash);
                    string cashString = string.Format(CDataManager.m_LocalText["reward_gem"], cashAdd);
                    UserManager.instance.InsertGoods(RewardType.REWARD_TYPE_CASH, cashValue);
                    uiReceiveMail.ShowGoods(RewardType.REWARD_TYPE_CASH, cashString);
                }
                // Coin follows the same pattern as cash: remain_coin is passed to InsertGoods, and
                // add_coin is formatted for display.
                if(ReceiveMailRepl.remain_coinSpecified)
                {
                    long coinValue = ReceiveMailRepl.remain_coin;
                    string coinStr = UI_Menu.NumToUnitStr((float)ReceiveMailRepl.add_coin);
                    string coinString = string.Format(CDataManager.m_LocalText["rebirth_reward_1"], coinStr);
                    UserManager.instance.InsertGoods(RewardType.REWARD_TYPE_COIN, coinValue);
                    uiReceiveMail.ShowGoods(RewardType.REWARD_TYPE_COIN, coinString);
                }
                if (null != ReceiveMailRepl.getitem)
                {
                    // A mailed item is inserted with true, and its ItemNameId is passed to the
                    // random box display as its name.
                    ItemData itemData = NetworkManager.instance.ParseItemInfo(ReceiveMailRepl.getitem);
                    InventoryManager.instance.InsertItemToInventory(itemData, true);
                    
                    string name = itemData.ItemNameId;
                    uiReceiveMail.ShowItemRandomBox(itemData,name);
                }
                if(null != ReceiveMailRepl.pet_info)
                {
                    // The pet index from the reply indexes both m_PlayerSummonList and
                    // m_PlayerSummonProp directly, so it must be within range of both collections.
                    int nPetIndex = (int)ReceiveMailRepl.pet_info.index;
                    int nPetCount = (int)ReceiveMailRepl.pet_info.count;
                    
                    // On a first acquisition, Acquire and isAcquire are set on both the list entry
                    // and its prop. The count is set to the reply's value, replacing any earlier
                    // count. Only this branch checks the eGET_PET mission.
                    if (NpcManager.instance.m_PlayerSummonList[nPetIndex].Acquire == false)
                    {
                        NpcManager.instance.m_PlayerSummonProp[nPetIndex].Summon_Check_Acquire = NpcManager.instance.m_PlayerSummonList[nPetIndex].Acquire = true;
                        NpcManager.instance.m_PlayerSummonProp[nPetIndex].Summon_Check_isAcquire = NpcManager.instance.m_PlayerSummonList[nPetIndex].isAcquire = true;
                        NpcManager.instance.m_PlayerSummonList[nPetIndex].nCount = nPetCount;
                        NpcManager.instance.m_PlayerSummonProp[nPetIndex].Summon_nCount = nPetCount;
                        // m_uiIngameMenu is used here without a null check, so the in-game menu
                        // must exist whenever a mailed pet arrives.
                        InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
                        MissionManager.instance.CheckMission(eMISSION_KIND.eGET_PET); // 펫 소울 획득
                    }
                    else if (NpcManager.instance.m_PlayerSummonList[nPetIndex].Acquire == true)
                    {
                        // For a pet already acquired, the count is again replaced by the reply's
                        // value, not added to it, and isAcquire is reasserted.
                        NpcManager.instance.m_PlayerSummonList[nPetIndex].nCount = nPetCount;
                        NpcManager.instance.m_PlayerSummonProp[nPetIndex].Summon_nCount = nPetCount;
                        NpcManager.instance.m_PlayerSummonProp[nPetIndex].Summon_Check_isAcquire = NpcManager.instance.m_PlayerSummonList[nPetIndex].isAcquire = true;
                        InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Pet(true);
                    }
                    // The up mark is set in both branches, using the pet's prop entry.
                    InGameManager.instance.m_uiIngameMenu.Set_isUpMark_Pet(true, NpcManager.instance.m_PlayerSummonProp[nPetIndex]);
                    // The display text is the pet's name followed by the localized mail_info_msg_2
                    // text.
                    string tStr = NpcManager.instance.m_PlayerSummonList[nPetIndex].m_PlayerSummonName + " " + CDataManager.m_LocalText["mail_info_msg_2"];
                    uiReceiveMail.ShowPetRandomBox((int)ReceiveMailRepl.pet_info.index, tStr);
                }
                if (ReceiveMailRepl.add_rebirth_stoneSpecified)
                {
                    // The remaining rebirth stone total goes to InsertRebirthStone, while the
                    // added amount is formatted for display.
                    double remain_rebirth_stone = ReceiveMailRepl.remain_rebirth_stone;
                    double add_rebirth_stone_num = ReceiveMailRepl.add_rebirth_stone;
                    string tStr = string.Format(CDataManager.m_LocalText["rebirth_reward_2"], add_rebirth_stone_num);

                    PlayerManager.instance.m_PlayerInfo[0].InsertRebirthStone(remain_rebirth_stone);
                    uiReceiveMail.ShowGoods(RewardType.REWARD_TYPE_REBIRTH_STONE, tStr);
                }
                if (ReceiveMailRepl.remain_friend_pointSpecified)
                {
                    // The friend point balance is set from remain_friend_point. The display shows
                    // the goods name, then "+" and add_friend_point.
                    UserManager.instance.m_CurPlayingCharInfo.SetFriendPoint(ReceiveMailRepl.remain_friend_point);
                    uiReceiveMail.ShowGoods(RewardType.FriendPoint, string.Format("{0} +{1}",
                        UserManager.instance.GetGoodsName(RewardType.FriendPoint), ReceiveMailRepl.add_friend_point));
                }
                // This block is gated by add_enchant_stoneSpecified. remain_enchant_stone goes to
                // InsertEnchantStone, and add_enchant_stone fills the rebirth_reward_3 text.
                if (ReceiveMailRepl.add_enchant_stoneSpecified)
                {
                    double remain_enchant_stone = ReceiveMailRepl.remain_enchant_stone;
                    double add_enchant_stone_num = ReceiveMailRepl.add_enchant_stone;
                    string tStr = string.Format(CDataManager.m_LocalText["rebirth_reward_3"], add_enchant_stone_num);

                    PlayerManager.instance.m_PlayerInfo[0].InsertEnchantStone(remain_enchant_stone);
                    uiReceiveMail.ShowGoods(RewardType.REWARD_TYPE_REBIRTH_STONE, tStr);
                }

                if (null != uiMail)
                {
                    // When the Mail screen is open, the claimed mails are removed by the uid list
                    // from the reply and the new mark is recomputed. With the screen closed,
                    // neither step runs.
                    uiMail.RemoveMails(ReceiveMailRepl.mailuids);
                    uiMail.SetNewMark();
                }

                // The top bar is refreshed once after all rewards are applied, so it reflects
                // every currency change (in the lobby the top bar refreshes itself).
                if (InGameManager.instance.m_uiInGameTopInfo != null)
                    InGameManager.instance.m_uiInGameTopInfo.RefleshAll();

                break;

            case ErrorCode.ERROR_RECEIVE_MAIL_RANDOMBOX_FAIL:
                // A failed random box gets a localized popup rather than the raw enum name.
                PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["randombox_error_0"], CDataManager.m_LocalText["ok"]);
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(ReceiveMailRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /////////////////////// 유저 아이디로 검색
    public void ReceiveFindFriendRepl(string strMessageType, System.Object body)
    {
        // Passes a friend search result to the friend scene when one is current.
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Find_FriendRepl);
        if (null == recvMsg) return;

        FindFriendRepl FindFriendRepl = recvMsg as FindFriendRepl;

        switch (FindFriendRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                // The direct cast requires the current scene to be a UI_Friend or null. A null
                // scene only skips the search result.
                UI_Friend uiFriend = (UI_Friend)SceneManager.instance.GetCurrentScene();
                if (null != uiFriend)
                    uiFriend.SearchFriend.ReceiveSearchFriend(FindFriendRepl.friend);
                break;

            case ErrorCode.ERROR_FIND_FRIEND_NOT_EXIST_CHARACTER_ID:
                PopupManager.instance.ShowPopupOneButton("검색하신 아이디의 캐릭터가 존재하지 않습니다.", CDataManager.m_LocalText["ok"]);
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(FindFriendRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /////////////////////// 친구 추가 - 신청 보냄
    public void ReceiveSendFriendMailRepl(string strMessageType, System.Object body)
    {
        // After a friend request is sent, the search result is blocked and the friend list is
        // requested again.
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Send_FriendMailRepl);
        if (null == recvMsg) return;
        
        SendFriendMailRepl SendFriendMailRepl = recvMsg as SendFriendMailRepl;
        
        switch (SendFriendMailRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                UI_Friend uiFriend = (UI_Friend)SceneManager.instance.GetCurrentScene();
                // Unlike the search handler, this path has no null check, so the friend scene must
                // be current when this reply arrives.
                uiFriend.SearchFriend.SearchResultContent.SetBlock(true);

                // 친구목록 갱신
                NetworkManager.instance.networkSender.SendFriendListReq();
                break;

            case ErrorCode.ERROR_SEND_FRIENDMAIL_ALRAEDY_FRIEND:
                PopupManager.instance.ShowPopupOneButton("이미 친구입니다.", CDataManager.m_LocalText["ok"]);
                break;

            case ErrorCode.ERROR_ACCEPT_FRIENDMAIL_NOT_EXIST_CHARACTER_ID:
                PopupManager.instance.ShowPopupOneButton("존재하지 않는 캐릭터입니다.", CDataManager.m_LocalText["ok"]);
                break;

            case ErrorCode.ERROR_SEND_FRIENDMAIL_IT_IS_FULL_MAIL:
                PopupManager.instance.ShowPopupOneButton("상대방이 더 이상 친구 신청을 받을 수 없습니다.", CDataManager.m_LocalText["ok"]);
                break;

            case ErrorCode.ERROR_SEND_FRIENDMAIL_ALREADY_SEND_MAIL:
                PopupManager.instance.ShowPopupOneButton("이미 신청을 보낸 캐릭터입니다.", CDataManager.m_LocalText["ok"]);
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(SendFriendMailRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }
        
    /////////////////////// 친구요청 리스트
    public void ReceiveFriendMailListRepl(string strMessageType, System.Object body)
    {
        // Stores the received friend requests even when another scene is current.
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.FriendMail_ListRepl);
        if (null == recvMsg) return;

        FriendMailListRepl FriendMailListRepl = recvMsg as FriendMailListRepl;
        switch (FriendMailListRepl.error_code)
        {
            // The requests received are kept and listed on the friend screen when it is open.
            case ErrorCode.ERROR_NONE:
                UserManager.instance.m_CurPlayingCharInfo.friendsMail = FriendMailListRepl.friendmails;
                // The as cast gives null on any other scene. In that case the list is only stored,
                // and the screen refresh is skipped.
                UI_Friend uiFriend = SceneManager.instance.GetCurrentScene() as UI_Friend;
                if (null != uiFriend)
                {
                    uiFriend.Application.ReceiveAcceptList(FriendMailListRepl.friendmails);
                    uiFriend.RefleshNewMark();
                }
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(FriendMailListRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }
    /////////////////////// 친구요청 수락여부
    public void ReceiveAcceptFriendMailRepl(string strMessageType, System.Object body)
    {
        // Applies an accepted friend request to the friend scene and reopens list sending.
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Accept_FriendMailRepl);
        if (null == recvMsg) return;

        AcceptFriendMailRepl AcceptFriendMailRepl = recvMsg as AcceptFriendMailRepl;

        switch (AcceptFriendMailRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                 UI_Friend uiFriend = (UI_Friend)SceneManager.instance.GetCurrentScene();
                 // The accepted request's uid is passed to the application list, and the new mark
                 // is refreshed afterwards. The friend scene must be current because the cast is
                 // direct.
                 uiFriend.Application.ReceiveAcceptResult(AcceptFriendMailRepl.friendmailuid);
                 uiFriend.RefleshNewMark();

                 // This static flag is set back to true only on a successful accept.
                 UI_Friend_GameFriend.m_bCanSendList = true;
                break;

            case ErrorCode.ERROR_ACCEPT_FRIENDMAIL_NOT_EXIST_CHARACTER_ID:
                PopupManager.instance.ShowPopupOneButton("캐릭터가 존재하지 않습니다.", CDataManager.m_LocalText["ok"]);
                break;

            case ErrorCode.ERROR_ACCEPT_FRIENDMAIL_IT_IS_FULL_MAIL:
                PopupManager.instance.ShowPopupOneButton("상대방이 더 이상 친구를 추가할 수 없습니다.", CDataManager.m_LocalText["ok"]);
                break;

            case ErrorCode.ERROR_ACCEPT_FRIENDMAIL_MY_FRIEND_IS_FULL:
                PopupManager.instance.ShowPopupOneButton("더 이상 친구를 추가할 수 없습니다.", CDataManager.m_LocalText["ok"]);
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(AcceptFriendMailRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }
    
    /////////////////////// 친구목록
    public void ReceiveFriendListRepl(string strMessageType, System.Object body)
    {
        // Replaces the friend list, notifies listeners, starts checking and requests the friend
        // request list.
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Friend_ListRepl);
        if (null == recvMsg) return;

        FriendListRepl FriendListRepl = recvMsg as FriendListRepl;

        switch (FriendListRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                UserManager.instance.m_CurPlayingCharInfo.friends = FriendListRepl.friends;

                // The delegate is invoked only when it has a subscriber, and it runs after the
                // friends field has been replaced.
                if (null != UserManager.instance.m_CurPlayingCharInfo.g_FriendUpdateEventDeleGate)
                {
                    UserManager.instance.m_CurPlayingCharInfo.g_FriendUpdateEventDeleGate();
                }

                UI_Friend_GameFriend.StartChecking();

                // Every successful friend list reply is followed by a friend request list request,
                // whose reply is handled by ReceiveFriendMailListRepl.
                NetworkManager.instance.networkSender.SendFriendMailListreq();                
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(FriendListRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }
    /////////////////////// 친구 삭제
    public void ReceiveDeleteFriendRepl(string strMessageType, System.Object body)
    {
        // Removes a deleted friend, by the uid in the reply, from the game friend list of the
        // current friend scene.
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.Delete_FriendRepl);
        if (null == recvMsg) return;

        DeleteFriendRepl DeleteFriendRepl = recvMsg as DeleteFriendRepl;

        switch (DeleteFriendRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                UI_Friend uiFriend = (UI_Friend)SceneManager.instance.GetCurrentScene();
                uiFriend.GameFriend.DeleteFriend(DeleteFriendRepl.frienduid);
                break;

            // This case is keyed on the friendship mail send count error. Its popup text speaks of
            // the daily friend deletion limit.
            case ErrorCode.ERROR_SENDFRIENDSHIPMAIL_REMAIN_SEND_COUNT_ZERO:
                PopupManager.instance.ShowPopupOneButton("1일 친구 삭제는 최대 10명까지 가능합니다.", CDataManager.m_LocalText["ok"]);
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(DeleteFriendRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }

    /////////////////////// 친구포인트 보내기
    public void ReceiveSendFriendShipMailRepl(string strMessageType, System.Object body)
    {
        // Records the friends who were sent points, applies the wallet and checks the eHELP_FRIEND
        // mission.
        FunMessage funMsg = body as FunMessage;

        var recvMsg = FunapiMessage.GetMessage(funMsg, MessageType.SendFriendShipMail_Repl);
        if (null == recvMsg) return;

        SendFriendShipMailRepl SendFriendShipMailRepl = recvMsg as SendFriendShipMailRepl;

        switch (SendFriendShipMailRepl.error_code)
        {
            case ErrorCode.ERROR_NONE:
                UI_Friend uiFriend = (UI_Friend)SceneManager.instance.GetCurrentScene();
                // All recipient uids in the reply are passed in one call. The mission check below
                // runs once per reply, whatever the number of uids.
                uiFriend.GameFriend.RecieveSendPoint(SendFriendShipMailRepl.frienduids);
                UserManager.instance.SetGoods(SendFriendShipMailRepl.wallet);
                MissionManager.instance.CheckMission(eMISSION_KIND.eHELP_FRIEND); // 친구 지원
                break;

            // This is the same error code as in the deletion handler, and it shows the same popup
            // text.
            case ErrorCode.ERROR_SENDFRIENDSHIPMAIL_REMAIN_SEND_COUNT_ZERO:
                PopupManager.instance.ShowPopupOneButton("1일 친구 삭제는 최대 10명까지 가능합니다.", CDataManager.m_LocalText["ok"]);
                break;

            default:
                PopupManager.instance.ShowPopupOneButton(SendFriendShipMailRepl.error_code.ToString(), CDataManager.m_LocalText["ok"]);
                break;
        }
    }
}
