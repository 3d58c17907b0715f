/*
 * Handles server replies and broadcasts for cash and mail updates, daily missions, item upgrade,
 * advance, dismantle, crafting, equip, lock and jewel sockets, and for multiplayer rooms (create,
 * join, start, exit, party changes, object placement and the public flag). Each handler takes the
 * same first steps: the raw body is cast to a FunMessage, FunapiMessage.GetMessage unpacks the
 * payload for the expected message type, and a null result ends the handler. Most handlers then
 * switch on the reply's error_code, updating client state on success and showing a one-button
 * popup otherwise. State is read and written through singleton managers such as InventoryManager,
 * PlayerManager, RaidManager and SceneManager. Several handlers rely on state set when the request
 * was sent, such as the selected item in the toughen or decomposition UI, or
 * InventoryManager.m_equipSendMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;
using Fun;
using SOLVITIX;
using Facebook.MiniJSON;

public partial class NetworkReceiver
{
    /// <summary>
    /// Applies a server-pushed cash value. When the optional total_cash field was present, it is
    /// passed to InsertGoods as the CASH amount; without it the player's goods are left untouched.
    /// </summary>
    public void ReceiveBroadCastRestApiCashRepl(string strMessageType, object body)
    { 
        // The as cast gives null instead of throwing when body is some other type, and that value
        // is passed straight on to GetMessage.
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;    

        // GetMessage extracts the payload for this message type. A null result ends the handler
        // before any client state is changed.
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.BroadCastRestApiCashRepl);
        if (message == null)
            return;

        BroadCastRestApiCashRepl msg = message as BroadCastRestApiCashRepl;

        // total_cashSpecified tells whether the field was actually set in the message, so a
        // message without it never feeds a default 0 into InsertGoods.
        if (msg.total_cashSpecified == true)
            UserManager.instance.InsertGoods(RewardType.CASH, msg.total_cash);
    }

    /// <summary>
    /// Copies the three new-mail flags from the message into InGameManager, then asks the in-game
    /// menu to refresh its mail new-mark once all three slots hold this message's values.
    /// </summary>
    public void ReceiveBroadCastRestApiMailRepl(string strMessageType, object body)
    { 
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;    

        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.BroadCastRestApiMailRepl);
        if (message == null)
            return;

        BroadCastRestApiMailRepl msg = message as BroadCastRestApiMailRepl;

        // Indices 0 to 2 map one to one onto mailbox_tap_new_0, _1 and _2, so m_MailBoxTapNew
        // needs at least three entries.
        InGameManager.instance.m_MailBoxTapNew[0] = msg.mailbox_tap_new_0;
        InGameManager.instance.m_MailBoxTapNew[1] = msg.mailbox_tap_new_1;
        InGameManager.instance.m_MailBoxTapNew[2] = msg.mailbox_tap_new_2;

        InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();
    }

    /// <summary>
    /// On success the daily ad counters are reset through AdsMgr. DAILY_MISSION_ALREADY_PASSED is
    /// accepted silently with no reset. Any other code shows the localized wrong_request text.
    /// </summary>
    public void ReceiveSyncDailyMissionsRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;

        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.SyncDailyMissionsRepl);
        if (message == null)
            return;

        SyncDailyMissionsRepl msg = message as SyncDailyMissionsRepl;

        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                #region 성공
                AdsMgr.Instance.ResetDaily();
                #endregion
                break;

            case ErrorCode.DAILY_MISSION_ALREADY_PASSED:
                break;

            default:
                #region 실패
                string strNS_SyncDailyMissionsRepl = CDataManager.m_LocalText["wrong_request"];
                PopupManager.instance.ShowPopupOneButton(strNS_SyncDailyMissionsRepl, CDataManager.m_LocalText["ok"], null);
                #endregion
                break;
        }
    }

    /// <summary>
    /// Applies an upgrade result to the item chosen in the toughen UI. For equipment or jewels, the
    /// parsed item replaces the old one at the front of the inventory and every filled material
    /// slot's item is removed. Wallet goods come from the reply. Equipment also updates the worn
    /// copy and runs the toughen mission check.
    /// </summary>
    public void ReceiveUpgradeItem(string strMessageType, object body)
    {        
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;

        Debug.Log(rev_msg.msgtype);

        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.UpgradeItemRepl);
        if (message == null)			
            return;

        UpgradeItemRepl msg = message as UpgradeItemRepl;

        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                #region 성공

                // A success reply that carries no item only shows a diagnostic popup; inventory
                // and wallet stay as they were.
                if (msg.item != null)
                {
                    ItemData newItem = NetworkManager.instance.ParseItemInfo(msg.item);

                    // Only the EQUIP and JEWEL kinds are handled. A parsed item of any other kind
                    // leaves inventory, wallet and UI unchanged.
                    if (newItem.ItemKind == ItemData.eITEM_KIND.EQUIP)
                    {
                        UI_Toughen uiToughen = (UI_Toughen)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Toughen);                    
                        // The result coroutine runs on MainManager, and only when
                        // is_add_upgrade_chance was sent. A reply without that field still updates
                        // the data but shows no result animation.
                        if (msg.is_add_upgrade_chanceSpecified)
                            MainManager.instance.StartCoroutine(uiToughen.ShowToughenResult(newItem, msg.is_add_upgrade_chance));

                        // ui is fetched again from the same Toughen component slot as uiToughen.
                        // Its selectedItem is removed by reference and the new item is inserted at
                        // index 0, so the upgraded item moves to the front of the list.
                        UI_Toughen ui = (UI_Toughen)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Toughen);
                        ItemData oldItem = ui.selectedItem;
                        InventoryManager.instance.inventoryItems.Remove(oldItem);
                        InventoryManager.instance.inventoryItems.Insert(0, newItem);

                        // Material items used by the upgrade are removed by reference, and empty
                        // slots are skipped. List.Remove returns false and changes nothing for an
                        // item that is not in the list.
                        for (int i = 0; i < ui.m_materialSlots.Length; i++)
                        {
                            if (ui.m_materialSlots[i].Item != null)
                            {
                                InventoryManager.instance.inventoryItems.Remove(ui.m_materialSlots[i].Item);
                            }
                        }

                        // Entry 0 of m_PlayerInfo is the local player throughout this file.
                        PlayerInfo m_PlayerInfo = PlayerManager.instance.m_PlayerInfo[0];
                        // The equipped item in the selected item's sub-kind slot is replaced only
                        // when its server unique id equals the new item's id, meaning the upgraded
                        // item was the one being worn.
                        if (m_PlayerInfo.curEquipItems.m_dicItems[ui.selectedItem.ItemSubKind] != null &&
                            m_PlayerInfo.curEquipItems.m_dicItems[ui.selectedItem.ItemSubKind].m_lServerUniqueId == newItem.m_lServerUniqueId)
                        {
                            m_PlayerInfo.curEquipItems.m_dicItems[ui.selectedItem.ItemSubKind] = newItem;
                        }

                        // SetGoods takes the wallet from the reply, so upgrade costs are applied
                        // as the server's values instead of being computed on the client.
                        UserManager.instance.SetGoods(msg.wallet);

                        // Toughen mission progress is checked only for equipment; the jewel branch
                        // below skips it.
                        MissionManager.instance.CheckMission(eMISSION_KIND.eTOUGHEN_ITEM);
                    } // 강화 장비
                    else if (newItem.ItemKind == ItemData.eITEM_KIND.JEWEL)
                    {
                        UI_Toughen uiToughen = (UI_Toughen)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Toughen);
                        if (msg.is_add_upgrade_chanceSpecified)
                            MainManager.instance.StartCoroutine(uiToughen.ShowToughenResult(newItem, msg.is_add_upgrade_chance));

                        // Does the same list swap and material removal as the equipment branch,
                        // but touches no worn slot and no mission.
                        ItemData oldItem = uiToughen.selectedItem;
                        InventoryManager.instance.inventoryItems.Remove(oldItem);
                        InventoryManager.instance.inventoryItems.Insert(0, newItem);

                        for (int i = 0; i < uiToughen.m_materialSlots.Length; i++)
                        {
                            if (uiToughen.m_materialSlots[i].Item != null)
                            {
                                InventoryManager.instance.inventoryItems.Remove(uiToughen.m_materialSlots[i].Item);
                            }
                        }

                        UserManager.instance.SetGoods(msg.wallet);
                    }
                }
                else
                {
                    PopupManager.instance.ShowPopupOneButton("Packet UpgradeItem\nItem정보 없음", CDataManager.m_LocalText["ok"], null);
                }
                #endregion
                break;

            // A failure shows the enum name of the error code, not localized text.
            default:
                #region 실패
                PopupManager.instance.ShowPopupOneButton(msg.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
                #endregion
                break;
        }
    }


    /// <summary>
    /// Success changes nothing on the client here. Any other code shows its enum name in a popup.
    /// </summary>
    public void ReceiveResetSkillRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.ResetSkillRepl);
        if (message == null)			
            return;
        
        ResetSkillRepl msg = message as ResetSkillRepl;

        // Success
        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                break;
            default://실패
                {
                    PopupManager.instance.ShowPopupOneButton(msg.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }


    /// <summary>
    /// On success one point is added to the skill UI's current property, so CurProperty must still
    /// be the property the upgrade was requested for when the reply arrives.
    /// </summary>
    public void ReceiveUpgradeSkillRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;			
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.UpgradeSkillRepl);
        if (message == null)			
            return;

        UpgradeSkillRepl msg = message as UpgradeSkillRepl;

        // Success
        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                InGameManager.instance.m_uiSkill.CurProperty.AddPoint();
                break;
            default:
                {
                    PopupManager.instance.ShowPopupOneButton(msg.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }


    public void ReceiveEquipItem(string strMessageType, object body)
    {
        // The waiting indicator is removed before the payload is unpacked, so it closes on every
        // reply, including one that GetMessage cannot unpack.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.EquipItemRepl);
        if (message == null)			
            return;

        EquipItemRepl msg = message as EquipItemRepl;

        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                {
                    // The reply carries no item. The uid and the wanted status come from the
                    // request kept in m_equipSendMessage, which must still describe this request
                    // when the reply arrives.
                    long uid = InventoryManager.instance.m_equipSendMessage.item_uid;
                    ItemData item = InventoryManager.instance.GetInventoryItemUid((int)uid);
                    // The item is equipped when the request asked for equipment, else taken off.
                    if (InventoryManager.instance.m_equipSendMessage.want_status == blame_messages.ItemStatus.Worn)
                    {
                        InventoryManager.instance.EquipInvenItem(item);
                    }
                    else
                    {
                        InventoryManager.instance.UnEquipInvenItem(item);
                    }

                    PlayerInfo m_PlayerInfo = PlayerManager.instance.m_PlayerInfo[0];

                    // Runs after EquipInvenItem or UnEquipInvenItem, so the UI shader setting
                    // applies to the player object as it stands after the change.
                    CharacterFactory.ShaderUISetting(m_PlayerInfo.playerObj, true);
                }
                break;
            // As in the daily mission handler, this code produces no state change and no popup.
            case ErrorCode.DAILY_MISSION_ALREADY_PASSED:
                break;
            default:
                {
                    string strNS_EquipItemRepl = CDataManager.m_LocalText["wrong_request"];
                    PopupManager.instance.ShowPopupOneButton(strNS_EquipItemRepl, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }

    /// <summary>
    /// Closes the indicator, then on success passes the whole reply to InventoryManager.ItemLock.
    /// </summary>
    public void ReceiveLockItem(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.LockItemRepl);
        if (message == null)			
            return;

        LockItemRepl msg = message as LockItemRepl;

        // Success
        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                {
                    InventoryManager.instance.ItemLock(msg);
                }
                break;
            default:
                {
                    // CancelReserveLockItems runs before the popup so the reservation made for
                    // this request is dropped when the server refuses it.
                    InventoryManager.instance.CancelReserveLockItems();
                    string strNS_EquipItemRepl = CDataManager.m_LocalText["wrong_request"];
                    PopupManager.instance.ShowPopupOneButton(strNS_EquipItemRepl, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }

    /// <summary>
    /// Works like ReceiveLockItem: a successful unlock reply also goes to ItemLock, and a failure
    /// cancels the same reservation.
    /// </summary>
    public void ReceiveUnLockItem(string strMessageType, object body)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Indicator);
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.UnLockItemRepl);
        if (message == null)			
            return;

        UnLockItemRepl msg = message as UnLockItemRepl;

        // Success
        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                {
                    InventoryManager.instance.ItemLock(msg);
                }
                break;
            default:
                {
                    InventoryManager.instance.CancelReserveLockItems();
                    string strNS_EquipItemRepl = CDataManager.m_LocalText["wrong_request"];
                    PopupManager.instance.ShowPopupOneButton(strNS_EquipItemRepl, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }

    public void ReceiveAdvanceItem(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.AdvanceItemRepl);
        if (message == null)			
            return;

        AdvanceItemRepl msg = message as AdvanceItemRepl;

        // Success
        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                {
                    // The item in the toughen slot becomes its next grade at level 0, as the server
                    // keeps it (the reply's item: its stats, sockets and jewels).
                    UI_Toughen ui = (UI_Toughen)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Toughen);
                    ItemData oldItem = ui.selectedItem;
                    ItemData newItem = NetworkManager.instance.ParseItemInfo(msg.item);
                    // The new item takes the old item's position in the list, found by reference
                    // with IndexOf, so the old item must still be in inventoryItems when the reply
                    // arrives.
                    InventoryManager.instance.inventoryItems[InventoryManager.instance.inventoryItems.IndexOf(oldItem)] = newItem;
                    // The worn item is compared by reference, so the equipped copy is replaced
                    // only if the selected item is the same object as the one in the equip slot.
                    if (PlayerManager.instance.m_PlayerInfo[0].curEquipItems.m_dicItems[oldItem.ItemSubKind] == oldItem)
                        PlayerManager.instance.m_PlayerInfo[0].curEquipItems.SetEquip(newItem);
                    // Re-initialises the toughen UI with the new item so further actions apply to
                    // the advanced item rather than the old object.
                    ui.Init(newItem);
                }
                break;
            default:
                {
                    PopupManager.instance.ShowPopupOneButton(msg.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }

    /// <summary>
    /// On success the dismantled item is removed from the inventory, the one material in
    /// getmaterial is parsed and added, the decomposition UI shows the result, and the wallet is
    /// applied only when the reply includes one.
    /// </summary>
    public void ReceiveDismantleItem(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.DismantleItemRepl);
        if (message == null)			
            return;		
        
        DismantleItemRepl msg = message as DismantleItemRepl;

        // Success
        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                UI_Decomposition ui = (UI_Decomposition)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Decomposition);
                InventoryManager.instance.inventoryItems.Remove(ui.selectedItem);

                // The list holds exactly one parsed material. SetResult takes the parsed items
                // together with a list of the matching raw MaterialInfo entries, here one of each.
                List<ItemData> items = new List<ItemData>();
                items.Add(NetworkManager.instance.ParseMaterialInfo(msg.getmaterial));
                InventoryManager.instance.InsertItemToInventory(items[0], false);

                MainManager.instance.StartCoroutine(ui.SetResult(items, new List<MaterialInfo>() { msg.getmaterial }));

                // The wallet is optional in this reply, unlike in the upgrade handler, where
                // msg.wallet is passed on without a check.
                if (msg.wallet != null)
                {
                    UserManager.instance.SetGoods(msg.wallet);
                }
                break;
            default:
                PopupManager.instance.ShowPopupOneButton(msg.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
                break;
        }
    }
	
	/// <summary>
	/// On success with Getitem set, ItemProductionManager handles the whole reply. A success
	/// without an item shows the reply's type name with a diagnostic line, and any other code shows
	/// the error code name.
	/// </summary>
	public void ReceiveMakeItem(string strMessageType, object body)
	{
		funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;			
			
		object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.MakeItemRepl);
		if (message == null)			
			return;
		
		MakeItemRepl msg = message as MakeItemRepl;

		switch (msg.error_code)
		{
			case ErrorCode.SUCCESS:        				
				if (msg.Getitem != null)
                {
                    ItemProductionManager.instance.ReceiveMakeItem(msg);
                }
                else
                {
                    PopupManager.instance.ShowPopupOneButton(msg.GetType().ToString() + "\n" + "Item정보 없음", CDataManager.m_LocalText["ok"], null);
                }
				break;

			default:		
                PopupManager.instance.ShowPopupOneButton(msg.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
				break;
		}
	}

    // 보석을 장착
    public void ReceiveEquipJewel(string strMessageType, object body) 
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;

        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.EquipJewelRepl);
        if (message == null)
            return;

        EquipJewelRepl msg = message as EquipJewelRepl;

        // Success
        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                {
                    // Only a success that carries iteminfo changes state. The jewel selected in
                    // the EquipJewel popup goes into that popup's chosen slot of the parsed item
                    // on the client, then any open popup that shows this item is reloaded.
                    if (msg.iteminfo != null)
                    {
                        UI_EquipJewelPopup equipJewelUI = (UI_EquipJewelPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.EquipJewelPopup);
                        ItemData data = NetworkManager.instance.ParseItemInfo(msg.iteminfo);

                        // 클라에서 보석을 착용
                        InGameItemManager.instance.EquipJewel(data, equipJewelUI.SelectedJewel, equipJewelUI.m_EquipSlot);

                        // 아이템에 대이터 갱신
                        UI_ItemPopup itemPopup = (UI_ItemPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
                        UI_Inventory_Compare comparePopup = (UI_Inventory_Compare)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);

                        // Matching uses the server unique id, not a reference, because data is a
                        // newly parsed object. The item popup is checked first, and the compare
                        // popup only if the item popup did not match. ReplaceItem swaps the
                        // popup's old object for data in the inventory.
                        if (itemPopup != null && itemPopup.selectedItem.m_lServerUniqueId == data.m_lServerUniqueId)
                        {
                            InventoryManager.instance.ReplaceItem(itemPopup.selectedItem, data);

                            // The popup's current buttons and compare mode are read before Init,
                            // so the popup reopens with the same layout for the new data.
                            UI_Inventory_ItemPopup.eBUTTON[] buttons = itemPopup.buttonsOption;
                            UI_Inventory_ItemPopup.eCOMPARE compare = itemPopup.compare;

                            itemPopup.Init(data, buttons, compare);
                        } // 아이템 정보 팝업이 열려있는 경우 팝업 리로드
                        else if (comparePopup != null && comparePopup.selectedItem.m_lServerUniqueId == data.m_lServerUniqueId)
                        {
                            InventoryManager.instance.ReplaceItem(comparePopup.selectedItem, data);
                            // SetUIComponent is called for the compare popup before Init, and the
                            // component it returns is used from then on.
                            comparePopup = (UI_Inventory_Compare)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);
                            comparePopup.Init(data);
                        }      

                        // The inventory items view is refreshed whether or not a popup matched. It
                        // is fetched without a null check, so it has to be open when this reply
                        // arrives.
                        UI_InventoryItems uiInventoryPopup = (UI_InventoryItems)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InventoryItems);
                        uiInventoryPopup.Refresh();

                        // The jewel popup is deleted only after its SelectedJewel and m_EquipSlot
                        // have been read above.
                        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.EquipJewelPopup);

                        PopupManager.instance.ShowPopupOneButton("裝備完成.", CDataManager.m_LocalText["ok"], null);
                        SoundManager.instance.PlayFx("Button_Inven_Equip", Vector3.zero);
                    }
                    else
                    {
                        PopupManager.instance.ShowPopupOneButton(msg.GetType().ToString() + "\nItem정보 없음.", CDataManager.m_LocalText["ok"], null);
                    }
                }
                break;
            case ErrorCode.DAILY_MISSION_ALREADY_PASSED:
                break;
            default:
                {
                    string strNS_EquipJewel = CDataManager.m_LocalText["wrong_request"];
                    PopupManager.instance.ShowPopupOneButton(strNS_EquipJewel, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }

    // 보석을 착용 해제
    public void ReceiveUnEquipJewel(string strMessageType, object body) 
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;

        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.UnEquipJewelRepl);
        if (message == null)
            return;

        UnEquipJewelRepl msg = message as UnEquipJewelRepl;

        // Success
        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                {
                    // Unlike the equip handler, the confirmation popup is shown first, before any
                    // item data is updated.
                    PopupManager.instance.ShowPopupOneButton("已解除", CDataManager.m_LocalText["ok"], null);
                    UI_ItemPopup itemPopup = (UI_ItemPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
                    UI_Inventory_Compare comparePopup = (UI_Inventory_Compare)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);

                    if (msg.iteminfo != null)
                    {
                        ItemData data = NetworkManager.instance.ParseItemInfo(msg.iteminfo);

                        if (itemPopup != null && itemPopup.selectedItem.m_lServerUniqueId == data.m_lServerUniqueId)
                        {
                            // Buttons and compare mode are captured before SetUIComponent and Init
                            // rebuild the item popup.
                            UI_Inventory_ItemPopup.eBUTTON[] buttons = itemPopup.buttonsOption;
                            UI_Inventory_ItemPopup.eCOMPARE compare= itemPopup.compare;

                            // 보석의 착용을 해제
                            InGameItemManager.instance.UnEquipJewel(itemPopup.selectedItem, (int)msg.slot);

                            // UnEquipJewel has already been applied to the popup's old selected
                            // item, using the reply's slot cast to int. ReplaceItemByUID runs
                            // afterwards with the popup's selectedItem as it stands after Init.
                            itemPopup = (UI_ItemPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
                            itemPopup.Init(data, buttons, compare);

                            // 아이템에 보석 장착 해제하여 데이터 갱신
                            InventoryManager.instance.ReplaceItemByUID(itemPopup.selectedItem, data);
                        }
                        else if (comparePopup != null && comparePopup.selectedItem.m_lServerUniqueId == data.m_lServerUniqueId)
                        {
                            // 보석의 착용을 해제
                            InGameItemManager.instance.UnEquipJewel(comparePopup.selectedItem, (int)msg.slot);

                            // In the compare branch, ReplaceItem also runs after Init and is given
                            // the compare popup's selectedItem at that point.
                            comparePopup = (UI_Inventory_Compare)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);
                            comparePopup.Init(data);

                            InventoryManager.instance.ReplaceItem(comparePopup.selectedItem, data);
                        }      
                    }

                    // The inventory list is refreshed on every success, even when iteminfo is
                    // missing or neither popup matched.
                    UI_InventoryItems uiInventoryPopup = (UI_InventoryItems)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InventoryItems);
                    uiInventoryPopup.Refresh();
                }
                break;
            case ErrorCode.DAILY_MISSION_ALREADY_PASSED:
                break;
            default:
                {
                    string strNS_UnEquipJewel = CDataManager.m_LocalText["wrong_request"];
                    PopupManager.instance.ShowPopupOneButton(strNS_UnEquipJewel, CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }

    /// <summary>
    /// On success the local player's name (entry 0 of playerInfoList) is recorded as raid master
    /// before the switch to raid mode and the raid lobby. Not enough energy opens the AP shortage
    /// prompt for the stamina shop. Error codes without a case are ignored with no popup.
    /// </summary>
    public void ReceiveCreateMultiMode(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.CreateMultiRepl);
        if (message == null)			
            return;

        CreateMultiRepl msg = message as CreateMultiRepl;

        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:				
                RaidManager.instance.m_MasterRaidName = PlayerManager.instance.playerInfoList[0].strName;
                // The room is made: the game goes into the raid and its lobby opens.
                SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_RAID);
                SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.RaidLobby);
                
				break;

            case ErrorCode.REQURIED_ENERGY:
                ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eAP, ShopData.eSHOP_TYPE.STAMINA, null);
                
				break;
		}
    }

    /// <summary>
    /// Updates the party from a broadcast. Every new member is stored through GetRaidMemberInfo. If
    /// the broadcast had new members, named party members are loaded or refreshed as players; if it
    /// had none, the deleted names are processed and their player objects hidden. The raid lobby
    /// then redraws if it is showing.
    /// </summary>
    public void ReceiveBroadCastUpdateMultiPartyRepl(string strMessageType, object body)
    {
        int index = -1;
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.BroadCastUpdateMultiPartyRepl);
        if (message == null)			
            return;

        BroadCastUpdateMultiPartyRepl msg = message as BroadCastUpdateMultiPartyRepl;

        for (int i = 0; i < msg.new_members.Count; i++)
        {
            // The slot passed is the member's own position field cast to int, not the loop index.
            NetworkManager.instance.GetRaidMemberInfo(msg.new_members[i],(int)msg.new_members[i].position);
        }

        int IsplayerInfo = 0;
        // The two branches exclude each other: a broadcast with any new member skips
        // deleted_member_name entirely.
        if (msg.new_members.Count > 0)
        {
			for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; i++)
			{			
				// Only other named players in PVP (free fight included) and raid are loaded as
				// characters. In other modes the members are recorded but no player character is created.
				if (RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName != null 
				    && PlayerManager.instance.m_PlayerInfo[0].strName.Equals(RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName) == false
				    && (RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.PVP || RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.RAID))
				{	
					// GetPlayerIndexByName returns -1 when no player entry has that name. Only
					// then is a new player info loaded, with flag 1; a known player just has its
					// current items updated from the member info.
					index = PlayerManager.instance.GetPlayerIndexByName(RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName);
					if (index == -1)
                    {
                        IsplayerInfo = 1;
                        PlayerManager.instance.LoadPlayerInfo(RaidManager.instance.m_PartyMemberList[i].rMemInfo, IsplayerInfo);
                    }
					else
                    {
                        PlayerManager.instance.SetPlayerCurItems(RaidManager.instance.m_PartyMemberList[i].rMemInfo,index);
                    }
				}
			}
        }
		else
		{			
			for (int i = 0; i < msg.deleted_member_name.Count; i++)
			{
				// Deleted names are written over m_DeletedMembers starting at index 0. Entries
				// past the message's count keep their earlier values and are processed by the next
				// loop as well, and the count must not exceed the array length.
				RaidManager.instance.m_DeletedMembers[i] = msg.deleted_member_name[i];
			}			
			
			for (int i = 0; i < RaidManager.instance.m_DeletedMembers.Length; i++)
			{
				if (RaidManager.instance.m_DeletedMembers[i] != null)
				{
					int delIndex = PlayerManager.instance.GetPlayerIndexByName(RaidManager.instance.m_DeletedMembers[i]);
					// Departed players are hidden with SetActive(false) but stay in m_PlayerInfo.
					// A name with no entry, or an entry with no object, is skipped.
					if (delIndex != -1 && PlayerManager.instance.m_PlayerInfo[delIndex].playerObj != null)
                    {
                        PlayerManager.instance.m_PlayerInfo[delIndex].playerObj.SetActive(false);
                    }						
				}
			}
		}        

        // The raid lobby shows the party as it is now.
        if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.RaidLobby)
        {
            ((UI_RaidLobby)SceneManager.instance.GetCurrentScene()).SetPartyInfo();
        }
    }

    /// <summary>
    /// On success effect resources are destroyed. REQURIED_ENERGY shows a shortage prompt whose
    /// point type follows the current mode: AP for raid, CP for PVP, LP for free fight, and a plain
    /// popup for any other mode. Any other code shows a fixed start-failure popup.
    /// </summary>
    public void ReceiveStartMulti(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.StartMultiRepl);
        if (message == null)			
            return;

        StartMultiRepl msg = message as StartMultiRepl;


        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                EffectResourcesManager.instance.Destroy();
                break;
            case ErrorCode.REQURIED_ENERGY:

                if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
                {
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eAP, ShopData.eSHOP_TYPE.STAMINA, null);
                }
                else if(SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP)
                {
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eCP, ShopData.eSHOP_TYPE.STAMINA, null);
                }
                else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_FREEFIGHT)
                {
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eLP, ShopData.eSHOP_TYPE.STAMINA, null);
                }
                else
                {
                    PopupManager.instance.ShowPopupOneButton("POINT가 부족합니다.", CDataManager.m_LocalText["ok"], null);
                }
                break;
            default:
                PopupManager.instance.ShowPopupOneButton("레이드를 시작 할수 없습니다", CDataManager.m_LocalText["ok"], null);
                break;
        }
    }

    /// <summary>
    /// A successful join switches to raid mode and the raid lobby only when the selected mode is
    /// RAID; success changes nothing here for other modes. The energy case maps modes to point
    /// types exactly as ReceiveStartMulti does, and PARTY_BLACK_LIST_USER shows a fixed popup.
    /// </summary>
    public void ReceiveJoinMulti(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.JoinMultiRepl);
        if (message == null)			
            return;

        JoinMultiRepl msg = message as JoinMultiRepl;

        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                // A raid's room joined: the game goes into the raid and its lobby opens.
                if (RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.RAID)
                {
                    SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_RAID);
                    SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.RaidLobby);
                }
                break;
            case ErrorCode.PARTY_BLACK_LIST_USER:						/* 151 레이드진입 */
                PopupManager.instance.ShowPopupOneButton("레이드에 입장 할수 없습니다", CDataManager.m_LocalText["ok"], null);
                break;
            case ErrorCode.REQURIED_ENERGY:
                if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
                {
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eAP, ShopData.eSHOP_TYPE.STAMINA, null);
                }
                else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP)
                {
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eCP, ShopData.eSHOP_TYPE.STAMINA, null);
                }
                else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_FREEFIGHT)
                {
                    ShowNotEnoughPoint(eDUNGEONPOINT_TYPE.eLP, ShopData.eSHOP_TYPE.STAMINA, null);
                }
                else
                {
                    PopupManager.instance.ShowPopupOneButton("POINT가 부족합니다.", CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }

    /// <summary>
    /// Starts a multiplayer stage from the server's object list. The offline flag is cleared first,
    /// and in PVP the NPC lists are cleared and map creation switches to IN_GAME before the player
    /// data is stored.
    /// </summary>
    public void ReceiveBroadCastPutObjectRepl(string strMessageType, object body)
    {
        Debug.Log(strMessageType);

        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.BroadcastPutObjectsRepl);
        if (message == null)			
            return;

        InGameManager.instance.m_bOffLine = false;

        BroadcastPutObjectsRepl msg = message as BroadcastPutObjectsRepl;
		
        if(RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.PVP)
        {
            NpcManager.instance.ClearLists();
            SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
        }

        for (int i = 0; i < msg.pcs.Count; i++)
        {
            // Entries are written by index in message order, so m_RaidPcInfo needs at least as
            // many slots as msg.pcs has entries.
            RaidManager.instance.m_RaidPcInfo[i].id = msg.pcs[i].object_id;
            RaidManager.instance.m_RaidPcInfo[i].name = msg.pcs[i].name;
            RaidManager.instance.m_RaidPcInfo[i].iHP = msg.pcs[i].hp;
            RaidManager.instance.m_RaidPcInfo[i].imax_hp = msg.pcs[i].max_hp;
            // stance is stored one lower than the server sends it; for example, a server stance of
            // 1 becomes 0.
            RaidManager.instance.m_RaidPcInfo[i].istance = msg.pcs[i].stance - 1;
            // The start_pos components are cast to float to build a Unity Vector3.
            RaidManager.instance.m_RaidPcInfo[i].iStartPos = new Vector3((float)msg.pcs[i].start_pos.x, (float)msg.pcs[i].start_pos.y, (float)msg.pcs[i].start_pos.z);
            // The players built on the map take their object id and hit points from here.
            int player = PlayerManager.instance.GetPlayerIndexByName(msg.pcs[i].name);
            if (player != -1)
            {
                PlayerManager.instance.m_PlayerInfo[player].objID = msg.pcs[i].object_id;
                PlayerManager.instance.m_PlayerInfo[player].imaxHP = msg.pcs[i].max_hp;
            }
        }

        // Client 맵 생성
        if (RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.PVP || RaidManager.instance.m_SelectedMode == RaidManager.SelectedMode.RAID)
        {
            // dungeonID is cast to uint to look up the map row in dyMapDataSequenceIndex. That one
            // row gives both the event trigger index and the stage file name, and both are set
            // before the main flow changes to in-game.
            SpawnDataManager.instance.EventTriggerIndex = (int)CExcelData_MAP_DATA.instance.MAP_DATABASE_GetEVENTTRIGGER_INDEX(CDataManager.dyMapDataSequenceIndex[(uint)RaidManager.instance.dungeonID]);
            MapManager.instance.m_strSceneMapName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)RaidManager.instance.dungeonID]);
            LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
        }
    }

    /// <summary>
    /// On success every player entry except the local one at index 0 is cleared and removed, and
    /// the selected game mode is then reset to none.
    /// </summary>
    public void ReceiveExitMultiRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.ExitMultiRepl);
        if (message == null)			
            return;
        
        ExitMultiRepl msg = message as ExitMultiRepl;

        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                {
                    // Walking backward keeps RemoveAt from shifting entries that have not been
                    // visited yet. With four entries, i runs 3, 2, 1 and only entry 0 remains.
                    // Each entry with an object gets object id -1, is hidden and has its name
                    // nulled before removal.
                    for (int i = PlayerManager.instance.m_PlayerInfo.Count - 1; i >= 1; i--)
                    {
                        if (PlayerManager.instance.m_PlayerInfo[i].playerObj != null)
                        {
                            PlayerManager.instance.m_PlayerInfo[i].playerCharBase.m_IngameObjectID = -1;
                            PlayerManager.instance.m_PlayerInfo[i].playerObj.SetActive(false);
                            PlayerManager.instance.m_PlayerInfo[i].strName = null;  
                        }

                        PlayerManager.instance.m_PlayerInfo.RemoveAt(i);
                    }
                    SceneManager.instance.SetSelectedGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
                }
                break;
            default:
                {
                    PopupManager.instance.ShowPopupOneButton(msg.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
                }
                break;
        }
    }

    /// <summary>
    /// The reply is unpacked, but neither success nor failure changes anything here. m_bPublicRaid
    /// is set only in ReceiveBroadcastChangePublicRepl.
    /// </summary>
    public void ReceiveChangePublicRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.ChangePublicRepl);
        if (message == null)			
            return;

        ChangePublicRepl msg = message as ChangePublicRepl;
        switch (msg.error_code)
        {
            case ErrorCode.SUCCESS:
                {
                    // 성공
                }
                break;
            default:
                {
                }
                break;
        }
    }

	// 사용자 공개 변경 요청 정보
    public void ReceiveBroadcastChangePublicRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage rev_msg = body as funapi.network.fun_message.FunMessage;
        			
        object message = FunapiMessage.GetMessage(rev_msg, Fun.MessageType.BroadCastChangePublicRepl);
        if (message == null)			
            return;

        BroadCastChangePublicRepl msg = message as BroadCastChangePublicRepl;

		// The broadcast is applied only while the raid lobby is the current scene; otherwise
		// is_public is dropped and m_bPublicRaid keeps its old value. Inside the lobby, the flag
		// is stored before SetPublic is called.
		if(SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.RaidLobby)
		{
			UI_RaidLobby uiLobby = (UI_RaidLobby)SceneManager.instance.GetCurrentScene();
			if(uiLobby != null)
			{
                RaidManager.instance.m_bPublicRaid = msg.is_public;
				uiLobby.SetPublic();
			}
		}
    }
}
