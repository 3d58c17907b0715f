using System.Collections.Generic;
using UnityEngine;
using blame_messages;
using ObteVex;

/// <summary>
/// The recipes of ITEM_MAKE_DATA by tab (all, weapons, defence), the item production screen's
/// selection and sort state, the material check and the result of a make request.
/// </summary>
public class ItemProductionManager : BaseManager
{
	private static ItemProductionManager m_Instance = null;

	public static ItemProductionManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(ItemProductionManager).Name).AddComponent<ItemProductionManager>();
				}
				else
				{
					m_Instance = new ItemProductionManager();
				}
			}
			return m_Instance;
		}
	}

	private List<ProductionItemData> m_proDuctionItemTotalItemList = new List<ProductionItemData>();
	private List<ProductionItemData> m_proDuctionWeaponItemList = new List<ProductionItemData>();
	private List<ProductionItemData> m_proDuctionDefenceItemList = new List<ProductionItemData>();

	public List<ProductionItemData> proDuctionItemTotalItemList { get { return m_proDuctionItemTotalItemList; } }
	public List<ProductionItemData> proDuctionWeaponItemList { get { return m_proDuctionWeaponItemList; } }
	public List<ProductionItemData> proDuctionDefenceItemList { get { return m_proDuctionDefenceItemList; } }

	public UI_ItemProduction.eTAB_TYPE eTabType { get; set; }

	// The slot picked in each tab; -1 is none.
	public int nSelectTotalListIndex { get; set; }
	public int nSelectWeaponListIndex { get; set; }
	public int nSelectDefenceListIndex { get; set; }

	/// <summary>
	/// The recipe whose make request was sent last; the reply takes its materials and price.
	/// </summary>
	public ProductionItemData productionItem { get; set; }

	public KSPopupList.eVECTOR eSortNoneCompare { get; set; }
	public KSPopupList.eVECTOR eSortGradeCompare { get; set; }
	public KSPopupList.eVECTOR eSortProductionCompare { get; set; }

	public void AddTotalItem(ProductionItemData item)
	{
		m_proDuctionItemTotalItemList.Add(item);
	}

	public void AddWeaponItem(ProductionItemData item)
	{
		m_proDuctionWeaponItemList.Add(item);
	}

	public void AddDefenceItem(ProductionItemData item)
	{
		m_proDuctionDefenceItemList.Add(item);
	}

	/// <summary>
	/// The item a recipe makes, as the server would describe a new one: that code at level 0.
	/// </summary>
	public ItemInfo GetLocalItemInfo(int nItemCode)
	{
		ItemInfo info = new ItemInfo();
		info.id = nItemCode;
		info.level = 0;
		return info;
	}

	/// <summary>
	/// True when the inventory holds every material of the recipe in the count it needs.
	/// </summary>
	public bool ProductionMaterialCheck(ProductionItemData item)
	{
		for (int i = 0; i < item.materialItemList.Count; ++i)
		{
			ProductionMaterialItemData material = item.materialItemList[i];
			if (GetInventoryCount(material.nItemCode) < material.nItemNeedCount)
				return false;
		}
		return true;
	}

	private long GetInventoryCount(int nItemCode)
	{
		long lCount = 0;
		List<ItemData> items = InventoryManager.instance.inventoryItems;
		for (int i = 0; i < items.Count; ++i)
		{
			if (items[i].ItemCode == (uint)nItemCode)
				lCount += items[i].StackCount > 1 ? items[i].m_nCurrentStackCount : 1;
		}
		return lCount;
	}

	// Table order, by the row index of ITEM_MAKE_DATA.
	public int SortBaseCompare(ProductionItemData a, ProductionItemData b)
	{
		return a.nExcelSequenceIndex.CompareTo(b.nExcelSequenceIndex) * (eSortNoneCompare == KSPopupList.eVECTOR.UP ? 1 : -1);
	}

	public int SortGradeCompare(ProductionItemData a, ProductionItemData b)
	{
		int nResult = a.itemData.Grade.CompareTo(b.itemData.Grade) * (eSortGradeCompare == KSPopupList.eVECTOR.UP ? 1 : -1);
		return nResult != 0 ? nResult : a.nExcelSequenceIndex.CompareTo(b.nExcelSequenceIndex);
	}

	// Ascending puts the recipes that can be made first.
	public int SortProductionCompare(ProductionItemData a, ProductionItemData b)
	{
		int nA = ProductionMaterialCheck(a) ? 0 : 1;
		int nB = ProductionMaterialCheck(b) ? 0 : 1;
		int nResult = nA.CompareTo(nB) * (eSortProductionCompare == KSPopupList.eVECTOR.UP ? 1 : -1);
		return nResult != 0 ? nResult : a.nExcelSequenceIndex.CompareTo(b.nExcelSequenceIndex);
	}

	/// <summary>
	/// The item was made: it goes into the inventory, the recipe's materials and price are spent,
	/// and the open production screen plays its effect and redraws its counts.
	/// </summary>
	public void ReceiveMakeItem(MakeItemRepl msg)
	{
		ItemData newItem = NetworkManager.instance.ParseItemInfo(msg.Getitem);
		InventoryManager.instance.InsertItemToInventory(newItem, true);

		if (productionItem != null)
		{
			for (int i = 0; i < productionItem.materialItemList.Count; ++i)
			{
				SpendMaterial(productionItem.materialItemList[i]);
			}
			UserManager.instance.SetGoods(RewardType.GOLD, -productionItem.nPrice);
		}

		UI_ItemProduction uiProduction = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemProduction) as UI_ItemProduction;
		if (uiProduction != null)
		{
			uiProduction.StartCoroutine(uiProduction.StartRunEffect());
			if (productionItem != null)
				uiProduction.MaterialItemRefresh();
		}
	}

	private void SpendMaterial(ProductionMaterialItemData material)
	{
		long lLeft = material.nItemNeedCount;
		List<ItemData> items = InventoryManager.instance.inventoryItems;
		for (int i = items.Count - 1; i >= 0 && lLeft > 0; --i)
		{
			if (items[i].ItemCode != (uint)material.nItemCode)
				continue;

			long lHave = items[i].StackCount > 1 ? items[i].m_nCurrentStackCount : 1;
			long lTake = lHave < lLeft ? lHave : lLeft;
			if (items[i].StackCount > 1)
				InventoryManager.instance.InventoryItemRemove(items[i], (int)lTake);
			else
				items.RemoveAt(i);
			lLeft -= lTake;
		}
	}
}
