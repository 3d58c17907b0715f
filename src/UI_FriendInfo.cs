/*
 * Hosts the friend info screen: Awake shows the top bar, wires the close button, and creates the
 * character panel with a callback that opens an item popup. Closing clears the shared friend data
 * and removes both screens.
 */
using UnityEngine;
using blame_messages;

public class UI_FriendInfo : BaseUIComponent
{
	private void Awake()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
		UtilManager.instance.SetTicketPointUI(UtilManager.instance.m_CurTpState);

		UIButton btClose = transform.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, delegate() { ClickClose(); });

		UI_FriendCharacterInfo charInfo = ((UI_FriendCharacterInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.FriendCharacterInfo));
		charInfo.Init(ClickFriendsEquipedItem);
	}

	private void ClickFriendsEquipedItem(ItemData itemData)
	{
		// Any open friend item popup is deleted first so only one exists; a new one then opens in
		// FRIEND_INFO mode.
		UI_ItemPopup_Friend preItemPopup = (UI_ItemPopup_Friend)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup_Friend);
		if(preItemPopup != null)
		{
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup_Friend);
		}
		UI_ItemPopup_Friend itemPopup = (UI_ItemPopup_Friend)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup_Friend);
		itemPopup.Init(itemData, InventoryManager.eITEM_INFO_MODE.FRIEND_INFO);
	}

	private void ClickClose()
	{
		// The CharacterBase is cleared before m_FriendInfo is nulled, since the manager can no
		// longer reach it after that.
		MyLobbyManager.instance.m_FriendInfo.playerInfo.playerCharBase = null;
		
		MyLobbyManager.instance.m_FriendInfo = null;
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.FriendInfo);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.FriendCharacterInfo);
	}
}
