/*
 * Drives a screen for breaking down one equipment item into materials. Awake builds an inventory
 * list limited to weapon, defence and accessory items, and a click on any of them opens an item
 * popup. Init places an item into the screen: it sets selectedItem, shows the icon, name and
 * price, and clears the five material slots. The decompose button asks for confirmation and then
 * sends the server request with the item's id and price. SetResult runs as a coroutine that plays
 * the effects, clears the selection and reveals the returned materials one by one, while Update
 * keeps each list entry's check mark in line with selectedItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Decomposition : BaseUIComponent
{
	UIButton m_btDecomposition = null;

	UISprite m_spItem = null;
	UISprite m_spGradeBack = null;
	UIButton m_btSeletedItem = null;
	UILabel m_lbPrice = null;
	GameObject m_goRunEffect = null;
	GameObject m_goHighlightEffect = null;
	UILabel m_lbName = null;
	public ItemData selectedItem { get; private set; }
	/// <summary>
	/// Five slots, each bound in Awake to a child named UI_Slot0 through UI_Slot4; SetResult fills
	/// them by index from the returned materials.
	/// </summary>
	public UI_Inventory_EquipedSlot[] m_slots = new UI_Inventory_EquipedSlot[5];
	/// <summary>
	/// Holds one effect object per slot, added in the same order as m_slots, so both lists share an
	/// index.
	/// </summary>
	List<GameObject> m_goMaterialEffects = new List<GameObject>();
	private UI_InventoryItems m_inventoryItems;

	void Awake()
	{
		//인벤토리
		m_inventoryItems = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InventoryItems) as UI_InventoryItems;
		UI_InventoryItems.eOPTION[] eOption = new UI_InventoryItems.eOPTION[3];
		eOption[0] = UI_InventoryItems.eOPTION.WEAPON;
		eOption[1] = UI_InventoryItems.eOPTION.DEFENCE;
		eOption[2] = UI_InventoryItems.eOPTION.ACCESSORY;
		// ClickInvenItem becomes the click handler for every item the list shows.
		m_inventoryItems.Init(eOption, ClickInvenItem);

		m_btSeletedItem = transform.Find("UI_Item/Bt_Icon").GetComponent<UIButton>();
		EventDelegate.Set(m_btSeletedItem.onClick, delegate() { ClickSeletedItem(); });
		m_btSeletedItem.gameObject.SetActive(false);

		m_spItem = transform.Find("UI_Item/Bt_Icon/Sp_Item").GetComponent<UISprite> ();
		m_spGradeBack = transform.Find("UI_Item/Bt_Icon/Sp_Rank").GetComponent<UISprite> ();

		for (int i = 0; i < m_slots.Length; ++i) 
		{
			// The slot component is attached at runtime, so the child must exist at exactly this
			// path under the screen.
			UI_Inventory_EquipedSlot slot = transform.Find("UI_Info/UI_Materials/UI_Slot" + i).gameObject.AddComponent<UI_Inventory_EquipedSlot>();
			slot.Init(null, null, UI_Inventory_EquipedSlot.eSET.NONE);
			m_slots[i] = slot;

			m_goMaterialEffects.Add(slot.transform.Find("UI_FX_04").gameObject);
			m_goMaterialEffects [i].SetActive (false);
		}

		m_goRunEffect = transform.Find ("UI_FX_01").gameObject;
		m_goRunEffect.SetActive (false);

		m_goHighlightEffect = transform.Find ("UI_Item/Bt_Icon/UI_FX_02").gameObject;
		m_goHighlightEffect.SetActive (false);

		m_lbPrice = transform.Find("Sp_Price/Lb_Price_Value").GetComponent<UILabel>();
		m_lbPrice.text = "-";

		m_btDecomposition = transform.Find ("Bt_Decomposition").GetComponent<UIButton> ();
		EventDelegate.Set (m_btDecomposition.onClick, delegate() { ClickDecomposition (); });

		m_lbName = transform.Find ("UI_Item/Sp_Name/Label").GetComponent<UILabel> ();
		m_lbName.text = string.Empty;
	}

	/// <summary>
	/// Rechecks every list entry each frame, so the check mark follows selectedItem however it
	/// changed, including when SetResult or ClickSeletedItem sets it to null.
	/// </summary>
	void Update()
	{
		for (int i = 0; i < m_inventoryItems.contents.Count; ++i) 
		{
			if (selectedItem != null && selectedItem == m_inventoryItems.contents[i].item)
			{
				m_inventoryItems.contents[i].SetCheck(true);
			} 
			else 
			{
				m_inventoryItems.contents[i].SetCheck(false);
			}
		}
	}

	public void Init(ItemData itemData)
	{
		selectedItem = itemData;

		m_goHighlightEffect.SetActive (true);

		m_spItem.atlas = ResourceManager.instance.GetAtlas (itemData.AtlasName);
		m_spItem.spriteName = itemData.SpriteName;
		// The grade enum's numeric value picks the sprite; a grade whose value is 3 gives
		// "img_forge_grade_3".
		m_spGradeBack.spriteName = "img_forge_grade_" + (int)itemData.Grade;
		m_btSeletedItem.gameObject.SetActive (true);

		m_lbName.text = itemData.ItemNameId;

		// Empties any materials left from an earlier decomposition before the new item is shown.
		for (int i = 0; i < m_slots.Length; ++i)
		{
			m_slots [i].Init (null, null, UI_Inventory_EquipedSlot.eSET.NONE);
		}

		m_lbPrice.text = selectedItem.DisPrice.ToString();

		m_inventoryItems.Refresh();
	}

	public IEnumerator SetResult(List<ItemData> materials, List<blame_messages.MaterialInfo> materialInfos)
	{
		// Puts up the input blocker for the whole sequence; it is removed only after the last
		// material has appeared.
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);
		selectedItem = null;
		m_lbPrice.text = "-";
		// Turning the effect off before on restarts it if it is still active from an earlier run.
		m_goRunEffect.SetActive (false);
		m_goRunEffect.SetActive (true);
		m_goHighlightEffect.SetActive (false);
		m_lbName.text = string.Empty;
		// Timeline: the icon stays for 2 seconds and then hides, and 2 seconds later the materials
		// appear at 0.3 second steps, so three materials finish about 4.9 seconds in.
		yield return new WaitForSeconds (2f);
		m_btSeletedItem.gameObject.SetActive (false);
		yield return new WaitForSeconds (2f);
		for (int i = 0; i < materials.Count; ++i) 
		{
			yield return new WaitForSeconds (0.3f);
			m_goMaterialEffects [i].SetActive (false);
			m_goMaterialEffects [i].SetActive (true);
			m_slots [i].Init (materials[i], null, UI_Inventory_EquipedSlot.eSET.NONE);
			// materialInfos is read at the same index as materials, so both lists must be in the
			// same order and at least as long; a value of 3 shows "x3".
			m_slots[i].transform.Find("Bt_Item/Lb_Number").GetComponent<UILabel>().text = "x" + materialInfos[i].value;
		}

		m_inventoryItems.Refresh();
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);
	}

	/// <summary>
	/// Opens the item popup for the clicked item with only the register-for-decomposition button
	/// and comparison off; this method itself leaves selectedItem unchanged.
	/// </summary>
	private void ClickInvenItem(ItemData itemData)
	{
		UI_ItemPopup itemPopup = SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup) as UI_ItemPopup;
		itemPopup.Init(itemData, 
			new UI_Inventory_ItemPopup.eBUTTON[] 
			{
				UI_Inventory_ItemPopup.eBUTTON.REGIST_DECOMPOSITION,
			}, UI_Inventory_ItemPopup.eCOMPARE.OFF); 
	}

	private void ClickDecomposition()
	{
		// With nothing selected, a one-button notice is shown instead of the two-button
		// confirmation.
		if (selectedItem != null) 
		{
            PopupManager.instance.ShowPopupTwoButton(
				        "아이템을 분해하시겠습니까?\n한번 분해된 아이템은\n복구되지 않습니다.", 
				        "아니오",
				        "예",
				        null,
				        () => ClickDecompositionYes(),
						string.Empty);
		} 
		else 
		{
			PopupManager.instance.ShowPopupOneButton(
						"분해할 아이템을 넣어주세요.",
						CDataManager.m_LocalText["ok"],
						null,false);
		}
	}

	private void ClickDecompositionYes()
	{
		// Sends the item's server unique id together with DisPrice truncated to an int.
		NetworkManager.instance.networkSender.SendDismatleItem(selectedItem.m_lServerUniqueId, (int)selectedItem.DisPrice);
	}

	/// <summary>
	/// Tapping the placed item's icon takes it back out: the selection and name are cleared and the
	/// list is refreshed so its check marks update.
	/// </summary>
	private void ClickSeletedItem()
	{
		selectedItem = null;
		m_lbName.text = string.Empty;
		m_btSeletedItem.gameObject.SetActive (false);
		m_inventoryItems.Refresh ();
	}
}
