using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The blacksmith's toughen tab: one item (equipment or jewel) in the toughen slot, up to five
/// inventory items offered as materials, and the button that asks the server to raise the item's
/// level for the next level's gold price. The upgrade reply swaps the item and drops the materials
/// from the inventory, reading selectedItem and m_materialSlots, then the result shows here.
/// </summary>
public class UI_Toughen : BaseUIComponent
{
	public ItemData selectedItem { get; private set; }
	public UI_Inventory_EquipedSlot[] m_materialSlots = new UI_Inventory_EquipedSlot[5];

	UI_InventoryItems	m_inventoryItems;

	UIButton	m_btSelectedItem;
	UISprite	m_spItem;
	UISprite	m_spGradeBack;
	UILabel		m_lbName;
	UILabel		m_lbLevel;
	UILabel		m_lbPrice;
	GameObject	m_goRunEffect;

	GameObject	m_goResult;
	UILabel		m_lbResultLevel;
	GameObject	m_goResultBonus;

	void Awake()
	{
		m_inventoryItems = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InventoryItems) as UI_InventoryItems;
		UI_InventoryItems.eOPTION[] eOptions = new UI_InventoryItems.eOPTION[]
		{
			UI_InventoryItems.eOPTION.WEAPON,
			UI_InventoryItems.eOPTION.DEFENCE,
			UI_InventoryItems.eOPTION.ACCESSORY,
			UI_InventoryItems.eOPTION.JEWEL,
		};
		m_inventoryItems.Init(eOptions, ClickInvenItem);

		m_btSelectedItem = transform.Find("UI_Item/Bt_Icon").GetComponent<UIButton>();
		EventDelegate.Set(m_btSelectedItem.onClick, ClickSelectedItem);
		m_btSelectedItem.gameObject.SetActive(false);

		m_spItem = transform.Find("UI_Item/Bt_Icon/Sp_Item").GetComponent<UISprite>();
		m_spGradeBack = transform.Find("UI_Item/Bt_Icon/Sp_Rank").GetComponent<UISprite>();
		m_lbName = transform.Find("UI_Item/Sp_Name/Label").GetComponent<UILabel>();
		m_lbName.text = string.Empty;
		m_lbLevel = transform.Find("UI_Item/Lb_Level").GetComponent<UILabel>();
		m_lbLevel.text = "-";

		for (int i = 0; i < m_materialSlots.Length; ++i)
		{
			UI_Inventory_EquipedSlot slot = transform.Find("UI_Info/UI_Materials/UI_Slot" + i).gameObject.AddComponent<UI_Inventory_EquipedSlot>();
			slot.Init(null, null, UI_Inventory_EquipedSlot.eSET.NONE);
			m_materialSlots[i] = slot;
		}

		m_lbPrice = transform.Find("Sp_Price/Lb_Price_Value").GetComponent<UILabel>();
		m_lbPrice.text = "-";

		UIButton btToughen = transform.Find("Bt_Toughen").GetComponent<UIButton>();
		EventDelegate.Set(btToughen.onClick, ClickToughen);

		m_goRunEffect = transform.Find("UI_FX_01").gameObject;
		m_goRunEffect.SetActive(false);

		m_goResult = transform.Find("UI_Result").gameObject;
		m_lbResultLevel = m_goResult.transform.Find("Lb_Level").GetComponent<UILabel>();
		m_goResultBonus = m_goResult.transform.Find("Sp_Bonus").gameObject;
		UIButton btResultOk = m_goResult.transform.Find("Bt_Ok").GetComponent<UIButton>();
		EventDelegate.Set(btResultOk.onClick, delegate() { m_goResult.SetActive(false); });
		m_goResult.SetActive(false);
	}

	/// <summary>
	/// Check marks follow the toughen item and the materials, also after the list is rebuilt.
	/// </summary>
	void Update()
	{
		for (int i = 0; i < m_inventoryItems.contents.Count; ++i)
		{
			ItemData item = m_inventoryItems.contents[i].item;
			m_inventoryItems.contents[i].SetCheck(item != null && (item == selectedItem || IsMaterial(item)));
		}
	}

	/// <summary>
	/// Puts an item in the toughen slot; the materials offered for the item before are taken out.
	/// </summary>
	public void Init(ItemData p_Item)
	{
		selectedItem = p_Item;
		ClearMaterials();

		m_btSelectedItem.gameObject.SetActive(true);
		m_spItem.atlas = ResourceManager.instance.GetAtlas(p_Item.AtlasName);
		m_spItem.spriteName = p_Item.SpriteName;
		m_spGradeBack.spriteName = "img_forge_grade_" + (int)p_Item.Grade;
		m_lbName.text = p_Item.ItemNameId;
		m_lbLevel.text = "+" + p_Item.m_lLevel;
		m_lbPrice.text = UI_Menu.NumToUnitStr(InGameItemManager.instance.GetLevelUpPrice(p_Item));

		m_inventoryItems.Refresh();
	}

	/// <summary>
	/// Plays the toughen effect and shows the new level, then keeps the toughened item in the slot
	/// with no materials. Until its first wait it changes nothing the reply reads afterwards.
	/// p_bAddChance: the server added a bonus chance to this toughening.
	/// </summary>
	public IEnumerator ShowToughenResult(ItemData p_NewItem, bool p_bAddChance)
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);

		m_goRunEffect.SetActive(false);
		m_goRunEffect.SetActive(true);

		yield return new WaitForSeconds(1.5f);

		Init(p_NewItem);

		m_lbResultLevel.text = "+" + p_NewItem.m_lLevel;
		m_goResultBonus.SetActive(p_bAddChance);
		m_goResult.SetActive(true);

		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);
	}

	bool IsMaterial(ItemData p_Item)
	{
		for (int i = 0; i < m_materialSlots.Length; ++i)
		{
			if (m_materialSlots[i].Item == p_Item)
				return true;
		}
		return false;
	}

	void ClearMaterials()
	{
		for (int i = 0; i < m_materialSlots.Length; ++i)
		{
			m_materialSlots[i].Init(null, null, UI_Inventory_EquipedSlot.eSET.NONE);
		}
	}

	/// <summary>
	/// With no item in the slot, the item's popup offers to put it there. Otherwise the item goes
	/// in the first free material slot, or out of its material slot when it is in one.
	/// </summary>
	void ClickInvenItem(ItemData p_Item)
	{
		if (selectedItem == null)
		{
			if (p_Item.ItemKind == ItemData.eITEM_KIND.JEWEL)
			{
				UI_JewelPopup jewelPopup = (UI_JewelPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.JewelPopup);
				jewelPopup.Init(p_Item, new UI_Inventory_ItemPopup.eBUTTON[] { UI_Inventory_ItemPopup.eBUTTON.REGIST_TOUGHEN });
			}
			else
			{
				UI_ItemPopup itemPopup = (UI_ItemPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
				itemPopup.Init(p_Item, new UI_Inventory_ItemPopup.eBUTTON[] { UI_Inventory_ItemPopup.eBUTTON.REGIST_TOUGHEN }, UI_Inventory_ItemPopup.eCOMPARE.OFF);
			}
			return;
		}

		if (p_Item == selectedItem)
			return;

		for (int i = 0; i < m_materialSlots.Length; ++i)
		{
			if (m_materialSlots[i].Item == p_Item)
			{
				m_materialSlots[i].Init(null, null, UI_Inventory_EquipedSlot.eSET.NONE);
				return;
			}
		}

		// A locked item is kept out of the materials.
		if (p_Item.itemIsLock)
			return;

		for (int i = 0; i < m_materialSlots.Length; ++i)
		{
			if (m_materialSlots[i].Item == null)
			{
				UI_Inventory_EquipedSlot slot = m_materialSlots[i];
				slot.Init(p_Item, delegate() { slot.Init(null, null, UI_Inventory_EquipedSlot.eSET.NONE); }, UI_Inventory_EquipedSlot.eSET.NONE);
				return;
			}
		}
	}

	/// <summary>
	/// Takes the item out of the toughen slot, with its materials.
	/// </summary>
	void ClickSelectedItem()
	{
		selectedItem = null;
		ClearMaterials();
		m_btSelectedItem.gameObject.SetActive(false);
		m_lbName.text = string.Empty;
		m_lbLevel.text = "-";
		m_lbPrice.text = "-";
		m_inventoryItems.Refresh();
	}

	void ClickToughen()
	{
		if (selectedItem == null)
		{
			PopupManager.instance.ShowPopupOneButton("단련할 아이템을 넣어주세요.", CDataManager.m_LocalText["ok"], null, false);
			return;
		}

		if (selectedItem.m_lLevel >= selectedItem.MaxLevel)
		{
			// An item at its top level with a next grade (CHANGE_GRADE) advances to it.
			if (selectedItem.ChangeGrade != 0)
			{
				NetworkManager.instance.networkSender.SendAdvanceItem(selectedItem.m_lServerUniqueId, 0);
				return;
			}
			PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["stat_max_level"], CDataManager.m_LocalText["ok"], null, false);
			return;
		}

		double dbPrice = InGameItemManager.instance.GetLevelUpPrice(selectedItem);
		if (PlayerManager.instance.m_PlayerInfo[0].gold < dbPrice)
		{
			PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gold"], CDataManager.m_LocalText["ok"], null, false);
			return;
		}

		List<int> offerItems = new List<int>();
		for (int i = 0; i < m_materialSlots.Length; ++i)
		{
			if (m_materialSlots[i].Item != null)
			{
				offerItems.Add((int)m_materialSlots[i].Item.m_lServerUniqueId);
			}
		}

		NetworkManager.instance.networkSender.SendUpgradeItem(selectedItem.m_lServerUniqueId, offerItems, (int)dbPrice);
	}
}
