/*
 * Sets up one reward slot in the stage lobby from an ItemData: grade frame, icon, enhancement
 * badge, empty jewel sockets and grade label, plus a button that opens the friend item popup for
 * this slot.
 */
using UnityEngine;

public class UI_StageLobby_RewardContent : MonoBehaviour 
{
	public void Init(ItemData itemData, int conIdx)
	{
		UISprite spFrame = transform.Find("UI_Item/Sp_Grade").GetComponent<UISprite>();
		spFrame.spriteName = "bg_item_info_" + itemData.Grade.ToString().ToLower();
		
		UISprite spItem = transform.Find("UI_Item/Sp_Item").GetComponent<UISprite>();
		spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		spItem.spriteName = itemData.SpriteName;

		UISprite spToughen = transform.Find("UI_Item/Sp_Toughen").GetComponent<UISprite>();
		UILabel lbToughen = transform.Find("UI_Item/Sp_Toughen/Lb_Toughen").GetComponent<UILabel>();
		// The enhancement badge is hidden at level 0 and shows the level number otherwise.
		if(itemData.m_lLevel == 0)
		{
			spToughen.gameObject.SetActive(false);
			lbToughen.gameObject.SetActive(false);
		}
		else
		{
			lbToughen.text = itemData.m_lLevel.ToString();
			spToughen.gameObject.SetActive(true);
			lbToughen.gameObject.SetActive(true);
		}
		
		UIButton bt = transform.FindChild("Bt_ItemInfo").GetComponent<UIButton>();
		// The handler captures this call's itemData and conIdx, so each slot opens its own item.
		EventDelegate.Set(bt.onClick, () =>
		                  {
			ClickItemInfo(itemData, conIdx);
		});	
		
		InitJewels(itemData);
		if(itemData.Grade != ItemData.eGRADE.NORMAL)
		{
			Color col = ItemManager.instance.GetColorOfGrade(itemData.Grade);
			
			UILabel lbGrade = transform.Find("UI_Item/Lb_Grade").GetComponent<UILabel>();
			lbGrade.text = ItemManager.instance.GetGradeText(itemData.Grade);	
			lbGrade.color = col;
		}		
	}
	
	/// <summary>
	/// Hides the first three slots, then shows one empty socket for each SocketCount with the jewel
	/// sprite off; a null item leaves the slots as they were.
	/// </summary>
	private void InitJewels(ItemData item)
	{
		if(item != null)
		{
			for(int j=0; j<3; ++j)
			{
				transform.Find("UI_Item/UI_Jewels/UI_Slot" + j).gameObject.SetActive(false);
			}
			
			for(int j=0; j<item.SocketCount; ++j)
			{
				GameObject goSlot = transform.Find("UI_Item/UI_Jewels/UI_Slot" + j).gameObject;
				goSlot.SetActive(true);
				goSlot.transform.Find("Sp_Socket").gameObject.SetActive(true);
				goSlot.transform.Find("Sp_Jewel").gameObject.SetActive(false);
			}
		}
	}
	
	private void ClickItemInfo(ItemData itemData, int conIdx)
	{
		UI_ItemPopup_Friend item = (UI_ItemPopup_Friend)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup_Friend);
		// The slot index is stored on InventoryManager before the popup's Init runs in stage-lobby
		// mode.
		InventoryManager.instance.m_IdxOfRewardSL = conIdx;
		item.Init(itemData, InventoryManager.eITEM_INFO_MODE.STAGELOBBY);
	}
}
