/*
 * Fills a popup that describes one inventory item, given to Init, which first moves the panel to a
 * fixed spot and records the item in selectedItem. Init then runs the section builders in a set
 * order: name, icon, main stat, base options, random options, jewel sockets and set bonuses. Each
 * builder finds its child widgets by hierarchy path and passes them to helpers inherited from
 * UI_Inventory_ItemPopup, which fill in the text. The difference helpers are called with
 * eCOMPARE.OFF. Jewel socket buttons are wired to the inherited equip and unequip handlers, each
 * bound to the item and its socket index.
 */
using UnityEngine;

public class UI_Inventory_Compare : UI_Inventory_ItemPopup
{
	#region properties
	public ItemData selectedItem { get; private set; }
	#endregion properties

	#region methods
	public void Init(ItemData itemdata)
	{
		// The panel is placed at a fixed local x of -258 every time Init runs, so calling Init
		// again does not move it further.
		transform.localPosition = new Vector3(-258f, 0f, 0f);

		// selectedItem is assigned before any section is built, and only this class can set it.
		selectedItem = itemdata;

		InitName(itemdata);
		InitItemIcon(itemdata);
		InitStat(itemdata);
		InitBaseOption(itemdata);
		InitRandomOption(itemdata);
		InitJewels(itemdata);
		InitSet(itemdata);
	}

	void InitName(ItemData itemdata)
	{
		// Along with the name, this hides the player's two weapon effect objects; each is checked
		// for null so either one may be missing.
		if (null != PlayerManager.instance.m_WeaponEffObj)	PlayerManager.instance.m_WeaponEffObj.SetActive(false);
		if (null != PlayerManager.instance.m_WeaponEffObj_2nd)	PlayerManager.instance.m_WeaponEffObj_2nd.SetActive(false);

		UILabel nameLabel = transform.Find("Sp_Name/Lb_Name").GetComponent<UILabel>();
		nameLabel.text = itemdata.ItemNameId;
	}

	void InitItemIcon(ItemData itemdata)
	{
		UISprite itemIcon = transform.Find("Sp_Item/Sp_Icon").GetComponent<UISprite>();
		UISprite itemFrame = transform.Find("Sp_Item").GetComponent<UISprite>();
		UILabel toughenText = transform.Find("Sp_Item/Sp_Toughen").GetComponent<UILabel>();
		toughenText.text = CDataManager.m_LocalText["level_short"];
		UILabel toughen = transform.Find("Sp_Item/Sp_Toughen/Lb").GetComponent<UILabel>();
		UILabel grade = transform.Find("Sp_Item/Lb_Grade").GetComponent<UILabel>();
		UILabel position = transform.Find("Sp_Item/Lb_Position").GetComponent<UILabel>();
		UILabel subPosition = transform.Find("Sp_Item/Lb_Sub").GetComponent<UILabel>();
		
		// The six widgets found above go to the inherited overload of the same name.
		InitItemIcon(itemIcon, itemFrame, grade, toughen, position, itemdata, subPosition);
	}

	void InitExp(ItemData itemdata)
	{
		UILabel expLabel = transform.Find("Sl_Exp/Lb_Exp").GetComponent<UILabel>();
		UISlider expSlider = transform.Find("Sl_Exp").GetComponent<UISlider>();

		// The label and slider under Sl_Exp are filled by the inherited InitToughen.
		InitToughen(expLabel, expSlider, itemdata);
	}

	void InitStat(ItemData itemdata)
	{
		UILabel statLabel = transform.Find("Sp_Stat/Lb_Stat").GetComponent<UILabel>();
		UILabel valueLabel = transform.Find("Sp_Stat/Lb_Value").GetComponent<UILabel>();

		InitStat(itemdata, statLabel, valueLabel);

		UILabel diffLabel = transform.Find("Sp_Stat/Lb_Diff").GetComponent<UILabel>();
		UISprite triangle = transform.Find("Sp_Stat/Sp_Diff").GetComponent<UISprite>();
		// The difference label and triangle are set through InitDiff_Stat with eCOMPARE.OFF, right
		// after the plain stat value is shown.
		InitDiff_Stat(itemdata, UI_Inventory_ItemPopup.eCOMPARE.OFF, diffLabel, triangle);
	}

	void InitBaseOption(ItemData itemdata)
	{
		// There are always two fixed rows, UI_Option0 and UI_Option1, and each gets the option at
		// its own index from m_baseOptions.
		for (int i = 0; i < 2; i++)
		{
			UILabel keyLabel = transform.Find("Sp_BaseOption/UI_Option" + i + "/Lb_Stat").GetComponent<UILabel>();
			UILabel valueLabel = transform.Find("Sp_BaseOption/UI_Option" + i + "/Lb_Value").GetComponent<UILabel>();

			InitOption(itemdata.m_baseOptions, i, keyLabel, valueLabel);

			UILabel diffLabel = transform.Find("Sp_BaseOption/UI_Option" + i + "/Lb_Diff").GetComponent<UILabel>();
			UISprite triangle = transform.Find("Sp_BaseOption/UI_Option" + i + "/Sp_Diff").GetComponent<UISprite>();
			InitDiff_Option(itemdata.m_baseOptions, i, UI_Inventory_ItemPopup.eCOMPARE.OFF, null, diffLabel, triangle);
		}

		// Lb_None is shown only when the item has no base options at all.
		transform.Find("Sp_BaseOption/Lb_None").gameObject.SetActive(itemdata.m_baseOptions.Count == 0);
	}

	void InitRandomOption(ItemData itemdata)
	{
		// Three rows are filled the same way, this time from m_randomOptions.
		for(int i = 0; i < 3; i++)
		{
			UILabel keyLabel = transform.Find("Sp_RandomOption/UI_Option" + i + "/Lb_Stat").GetComponent<UILabel>();
			UILabel valueLabel = transform.Find("Sp_RandomOption/UI_Option" + i + "/Lb_Value").GetComponent<UILabel>();

			InitOption(itemdata.m_randomOptions, i, keyLabel, valueLabel);

			UILabel diffLabel = transform.Find("Sp_RandomOption/UI_Option" + i + "/Lb_Diff").GetComponent<UILabel>();
			UISprite triangle = transform.Find("Sp_RandomOption/UI_Option" + i + "/Sp_Diff").GetComponent<UISprite>();
			InitDiff_Option(itemdata.m_randomOptions, i, UI_Inventory_ItemPopup.eCOMPARE.OFF, null, diffLabel, triangle);
		}

		transform.Find("Sp_RandomOption/Lb_None").gameObject.SetActive(itemdata.m_randomOptions.Count == 0);
	}

	void InitJewels(ItemData itemdata)
	{
		// Each of the three socket slots is handled. A slot whose index is not below
		// m_jewels.Length has both children hidden; with a length of 2, for example, socket 2
		// shows nothing.
		for (int i = 0; i < 3; i++)
		{
			GameObject equiped = transform.Find("Sp_Jewels/UI_Socket" + i + "/UI_Equiped").gameObject;
			GameObject unequiped = transform.Find("Sp_Jewels/UI_Socket" + i + "/UI_UnEquiped").gameObject;

			if (i < itemdata.m_jewels.Length)
			{
				// A null entry is an empty socket, so the unequipped view is shown with an equip
				// button.
				if (null == itemdata.m_jewels[i])
				{
					equiped.SetActive(false);
					unequiped.SetActive(true);

					UIButton button = unequiped.transform.Find("Bt").GetComponent<UIButton>();
					UILabel label = unequiped.transform.FindChild("Lb").GetComponent<UILabel>();
					label.text = itemdata.jewelGroupName[itemdata.SocketProp[i].grade - 11L] + "：可以穿戴。";
					// The index is copied so each lambda keeps its own socket number; capturing i
					// would leave every handler with the final loop value, 3.
					int index = i;
					// EventDelegate.Set replaces the button's earlier handlers, so calling Init
					// again does not stack extra clicks.
					EventDelegate.Set(button.onClick, () => { ClickEquipJewel(itemdata, index); });
				}
				else
				{
					equiped.SetActive(true);
					unequiped.SetActive(false);

					UILabel stat = equiped.transform.Find("Lb_Stat").GetComponent<UILabel>();
					UILabel value = equiped.transform.Find("Lb_Value").GetComponent<UILabel>();
					UILabel jewelIcon = equiped.transform.Find("Lb_jewel").GetComponent<UILabel>();

					Color jewelColor = ItemManager.instance.GetColorOfGrade(itemdata.m_jewels[i].Grade);
					jewelIcon.color = jewelColor;
					jewelIcon.text = itemdata.m_jewels[i].ItemNameId;

					// The equipped view shows only the jewel's first random option.
					InitOption(itemdata.m_jewels[i].m_randomOptions, 0, stat, value);

					UIButton button = equiped.transform.Find("Bt").GetComponent<UIButton>();
					int index = i;
					EventDelegate.Set(button.onClick, () => { ClickUnequipJewel(itemdata, index); });
				}
			}
			else
			{
				equiped.SetActive(false);
				unequiped.SetActive(false);
			}
		}

		// Lb_None depends only on there being zero sockets; sockets that are all empty still hide
		// it.
		transform.Find("Sp_Jewels/Lb_None").gameObject.SetActive(itemdata.m_jewels.Length == 0);
	}

	void InitButtons(ItemData itemdata)
	{
	}

	bool IsOption(eBUTTON[] eButtons, eBUTTON eTarget)
	{
		// A linear scan that returns true at the first match and false for an empty array.
		for (int i = 0; i < eButtons.Length; i++)
		{
			if (eButtons[i] == eTarget)
			{
				return true;
			}
		}
		return false;
	}

	void InitSet(ItemData itemdata)
	{
		UILabel[] countLabel = new UILabel[3];
		UILabel[] statLabel = new UILabel[3];

		// The set count comes from the currently equipped set indexes together with this item.
		UI_Inventory_EquipedSlot.eSET count = InventoryManager.instance.IsSet(InventoryManager.instance.equipItemSetIndexs, itemdata);

		Transform none = transform.Find("Sp_Set/Lb_None");
		for (int i = 0; i < 3; i++)
		{
			countLabel[i] = transform.Find("Sp_Set/UI_Info" + i + "/Lb0").GetComponent<UILabel>();
			statLabel[i] = transform.Find("Sp_Set/UI_Info" + i + "/Lb1").GetComponent<UILabel>();
			// All three rows are hidden first, so any rows the set group does not use stay hidden.
			countLabel[i].gameObject.SetActive(false);
			statLabel[i].gameObject.SetActive(false);
		}

		// A setGroupId of 0 means the item belongs to no set.
		if (0 == itemdata.setGroupId)
		{
			none.gameObject.SetActive(true);
		}
		else
		{
			for (int j = 0; j < CDataManager.setItemDatas[itemdata.setGroupId].Count; j++)
			{
				none.gameObject.SetActive(false);
				countLabel[j].gameObject.SetActive(true);
				statLabel[j].gameObject.SetActive(true);

				// Every entry of the group is filled with the same equipped count.
				SetItemInfo(itemdata, count, CDataManager.setItemDatas[itemdata.setGroupId][j], countLabel[j], statLabel[j]);
			}
		}
	}
	#endregion methods
}
