/*
 * Keeps the player's inventory as one list of ItemData and builds on it category filters, sorting,
 * stat readouts, set-bonus lookups, equip and upgrade flows, and lock bookkeeping. Items enter
 * through InsertItemToInventory, which overwrites a matching entry or appends a new one and may
 * queue it for a one-at-a-time new-item popup. Equipping and upgrading act on player 0 from
 * PlayerManager, recompute set bonuses from the worn items, and refresh the open inventory and
 * status panel. Lock changes are two-step: ReserveLockItems records the item, then the server
 * reply passed to ItemLock applies and clears that reservation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using blame_messages;
using LitJson;

using ObteVex;

public class InventoryManager : BaseManager
{
	public const int INVENTORY_SLOT_MAX = 100;

	private static InventoryManager m_Instance;

	/// <summary>
	/// Created on first read: as a component on a manager object when MainManager exists, otherwise
	/// with new; Initialize then runs once on whichever instance was made.
	/// </summary>
	public static InventoryManager instance
	{
		get
		{
			if(m_Instance == null) {
				if(MainManager.instance != null)
			{
				m_Instance = CreateManager(typeof(InventoryManager).Name).AddComponent<InventoryManager>() as InventoryManager;
			}
			else
			{
				m_Instance = new InventoryManager ();
			}
				m_Instance.Initialize();
			}

			return m_Instance;
		}
	}

	private long m_nInventoryMaxCount;

	public long nInventoryMaxCount
	{
		get{ return m_nInventoryMaxCount;}
		set{ m_nInventoryMaxCount = value;}
	}

	public EquipItemReq m_equipSendMessage;
	public UI_InventoryItems.eOPTION m_SelTabOption;
	
	/// <summary>
	/// Every owned item, worn ones included, in insertion order.
	/// </summary>
	private List<ItemData> m_inventoryItems = new List<ItemData>();
	/// <summary>
	/// Items waiting for a new-item popup; AddNewList keeps at most one per sub-kind and
	/// ShowNewItemPopup takes them from the front.
	/// </summary>
	private List<ItemData> m_newItems = new List<ItemData>();
	public List<ItemData> m_selectedItems = new List<ItemData>();
	/// <summary>
	/// Items waiting for a lock or unlock reply, keyed by server unique id.
	/// </summary>
	private Dictionary<long, ItemData> m_dicReservedLockItems = new Dictionary<long, ItemData>();

	public enum eINVEN_MODE { NORMAL, SELLING };

	public InventoryManager.eINVEN_MODE m_InvenMode;

	public int m_IdxOfRewardSL;

	public List<ItemData> inventoryItems
	{
		get
		{
			return m_inventoryItems;
		}
		set
		{
			m_inventoryItems = value;
		}
	}

	/// <summary>
	/// Returns a shallow copy of the whole inventory, worn items included, so adding to or removing
	/// from it leaves the inventory unchanged.
	/// </summary>
	public List<ItemData> AllItemsWithOutEquiped
	{
		get
		{
			List<ItemData> temp = new List<ItemData>();
			
			for( int i = 0 ; i < m_inventoryItems.Count ; i++ )
			{
				temp.Add(this.m_inventoryItems[i]);
			}
			return temp;
		}
	}
	/// <summary>
	/// Items in either hand sub-kind; the worn state is not checked here or in the filters below.
	/// </summary>
	public List<ItemData> WeaponsWithOutEquiped
	{
		get
		{
			List<ItemData> temp = new List<ItemData>();
			
			for( int i = 0 ; i < m_inventoryItems.Count ; i++ )
			{
				if(this.m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT || this.m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT)
				{
					temp.Add(this.m_inventoryItems[i]);
				}
			}
			return temp;
		}
	}
	public List<ItemData> DefencesWithOutEquiped
	{
		get
		{
			List<ItemData> temp = new List<ItemData>();
			
			for( int i = 0 ; i < m_inventoryItems.Count ; i++ )
			{
				if( this.m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.CHEST ||
				    this.m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.GLOVES ||
				    this.m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.HELMET ||
				    this.m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.PANTS ||
				    this.m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.SHOES )
				{
					temp.Add(this.m_inventoryItems[i]);
				}
			}
			return temp;
		}
	}
	public List<ItemData> AccessoriesWithOutEquiped
	{
		get
		{
			List<ItemData> temp = new List<ItemData>();
			
			for( int i = 0 ; i < m_inventoryItems.Count ; i++ )
			{
				if(this.m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.EARRING ||
				   this.m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.NECKLACE ||
				   this.m_inventoryItems[i].ItemSubKind == ItemData.eITEM_SUB_KIND.RING )
				{
					temp.Add(this.m_inventoryItems[i]);
				}
			}
			return temp;
		}
	}
	/// <summary>
	/// ETC and PROMOTION_STONE kinds are grouped together.
	/// </summary>
	public List<ItemData> EtcsWithOutEquiped
	{
		get
		{
			List<ItemData> temp = new List<ItemData>();
			
			for( int i = 0 ; i < m_inventoryItems.Count ; i++ )
			{
				if(this.m_inventoryItems[i].ItemKind == ItemData.eITEM_KIND.ETC || this.m_inventoryItems[i].ItemKind == ItemData.eITEM_KIND.PROMOTION_STONE)
				{
					temp.Add(this.m_inventoryItems[i]);
				}
			}
			return temp;
		}
	}
	public List<ItemData> Jewels
	{
		get
		{
			List<ItemData> temp = new List<ItemData>();
			
			for( int i = 0 ; i < m_inventoryItems.Count ; i++ )
			{
				if(this.m_inventoryItems[i].ItemKind == ItemData.eITEM_KIND.JEWEL)
				{
					temp.Add(this.m_inventoryItems[i]);
				}
			}
			return temp;
		}
	}

	//아이템 돈으로 레벨업 할때]
	public void ReplaceItem(ItemData oldItem, ItemData newItem)
	{
		// oldItem is found by reference and must be in the list; IndexOf gives -1 otherwise and
		// the indexer throws.
		int Index = m_inventoryItems.IndexOf(oldItem);
		m_inventoryItems[Index] = newItem;

		// A worn replacement is also written into player 0's equipment so both places hold the
		// same object.
		if(newItem.m_eState == blame_messages.ItemStatus.Worn) {
			PlayerManager.instance.m_PlayerInfo[ 0 ].curEquipItems
			                    .SetEquip( newItem );
		}
	}

	//uid로 인벤아이템 리스트 인덱스 찾기
	private int GetIndexOfInvenItemlist(long uid)
	{
		// First match by server unique id, or -1 when none has it.
		for(int i = 0 ; i < m_inventoryItems.Count ; i++)
		{
			if( uid == m_inventoryItems[i].m_lServerUniqueId )
			{
				return i;
			}
		}

		return -1;
	}

	//아이템 돈으로 레벨업 할때]
	public void ReplaceItemByUID(ItemData oldItem, ItemData newItem)
	{
		// Finds the slot by server unique id, so oldItem may be a different object carrying the
		// same id; an absent id gives -1 and the assignment throws.
		int Index = GetIndexOfInvenItemlist(oldItem.m_lServerUniqueId);
		m_inventoryItems[Index] = newItem;
		
		if(newItem.m_eState == blame_messages.ItemStatus.Worn) {
			PlayerManager.instance.m_PlayerInfo[ 0 ].curEquipItems
			                    .SetEquip( newItem );
		}
	}

	public bool IsExistItemInInventory(int nIndex)
	{
		var inventoryCount = m_inventoryItems.Count;
		
		// Only the upper bound is tested: with 5 items, index 4 gives true and 5 gives false.
		if(nIndex < inventoryCount)
		{
			return true;
		}
		
		return false;
	}

	public ItemData GetInventoryItemUid(int nUniqueID) 
	{
		for(int i=0; i<m_inventoryItems.Count; ++i)
		{
			// The int id widens to long for the compare; a match whose StackCount is not 1 is
			// passed over and the search goes on.
			if(m_inventoryItems[i].m_lServerUniqueId == nUniqueID)
			{
				if( 1 == m_inventoryItems[i].StackCount )
				{
					return m_inventoryItems[i];
				}
			}
		}
		
		return null;
	}

	public ItemData GetInventoryItemByUnCode(uint unItemCode)
	{
		for(int i = 0; i < m_inventoryItems.Count; ++i)
		{
			// First entry with that item code, or null.
			if(m_inventoryItems[i].ItemCode == unItemCode)
			{
				return m_inventoryItems[i];
			}
		}
		
		return null;
	}

	public void InventoryItemRemove(ItemData p_EquipItem, int p_nCount) {
		// Count at or above the stack removes the entry, e.g. 5 of a stack of 3; otherwise the
		// stack is reduced, e.g. 2 of 5 leaves 3.
		if (p_nCount >= p_EquipItem.m_nCurrentStackCount) {
			m_inventoryItems.Remove (p_EquipItem);
		} 
		else {
			p_EquipItem.m_nCurrentStackCount -= p_nCount;
		}
	}
	//귀환석 모두 판매 때문에 추가
	public void RemoveAllInventoryItems() {
		m_inventoryItems.Clear();
	}
	
	public void InsertItemToInventory( ItemData itemData, bool bReserveNewPopup = true)
	{
		// Runs on every insert, including ones that only overwrite an existing entry.
		MissionManager.instance.CheckMission( eMISSION_KIND.eGET_ITEM );

		// Single items match on server unique id, stacked ones on item code, so a stacked code
		// keeps one entry; a match is overwritten and the method returns without queueing a popup.
		if(itemData.StackCount==1)
		{
			for(int i=0; i<m_inventoryItems.Count;++i)
			{
				if(m_inventoryItems[i].m_lServerUniqueId == itemData.m_lServerUniqueId)
				{
					m_inventoryItems[i] = itemData;
					return;
				}
			}
		}
		else
		{
			for(int i=0; i<m_inventoryItems.Count;++i)
			{
				if(m_inventoryItems[i].ItemCode==itemData.ItemCode)
				{
					m_inventoryItems[i] = itemData;
					return;
				}
			}
		}
		// Only items with no matching entry reach here and can be queued.
		m_inventoryItems.Add(itemData);

		if(bReserveNewPopup)
			AddNewList(itemData);
	}

	public void InsertItemsToInventory( List<ItemData> items, bool bReserveNewPopup ) {
		for (int i = 0; i < items.Count; i++)
		{
			this.InsertItemToInventory( items[i], bReserveNewPopup );
		}
	}
	
	private void AddNewList( ItemData item )
	{
		// Only the seven armour and weapon sub-kinds are considered; accessories and other kinds
		// are never queued.
		if( item.ItemSubKind == ItemData.eITEM_SUB_KIND.CHEST ||
		   item.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT || 
		   item.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT || 
		   item.ItemSubKind == ItemData.eITEM_SUB_KIND.HELMET || 
		   item.ItemSubKind == ItemData.eITEM_SUB_KIND.PANTS || 
		   item.ItemSubKind == ItemData.eITEM_SUB_KIND.SHOES ||
		   item.ItemSubKind == ItemData.eITEM_SUB_KIND.GLOVES )
		{
			
			// Compared with the stat of the item worn in the same slot; a null slot means nothing
			// is worn there.
			float fNewItemStatValue = GetItemStatAverageValue(item, item.m_lLevel);
			
			ItemData sameItemInSlot = GetSameItemInSlot(item);
			
			if( sameItemInSlot != null )
			{
				float fOldItemStatValue = GetItemStatAverageValue(sameItemInSlot, sameItemInSlot.m_lLevel);
				
				// Not better than the worn item, ties included, so no popup.
				if( fNewItemStatValue <= fOldItemStatValue )
				{
					return;
				}
			}
			
			ItemData sameItem = null;

			// If several queued items shared the sub-kind the last would win, though this method
			// keeps at most one.
			for( int i = 0 ; i < m_newItems.Count ; i++ )
			{
				if( m_newItems[ i ].ItemSubKind == item.ItemSubKind )
				{
					sameItem = m_newItems[ i ];
				}
			}
			
			if( sameItem == null )
			{  
				m_newItems.Add(item);
			}
			else
			{
				// fNewItemStatUPValue holds the queued item's stat; the newcomer replaces it only
				// when strictly higher, e.g. 12 over a queued 10.
				float fNewItemStatUPValue = GetItemStatAverageValue(sameItem, sameItem.m_lLevel);
				
				if(fNewItemStatUPValue < fNewItemStatValue)
				{
					m_newItems.Remove(sameItem);
					m_newItems.Add(item);
				}
			}
		}
	}

	/// <summary>
	/// Sorts the given list in place and returns that same list; an eSort outside the five cases
	/// leaves it untouched. List.Sort is unstable, so items equal under a comparer may swap.
	/// </summary>
	public List<ItemData> GetSortedItem( eSORT eSort, KSPopupList.eVECTOR eVector, List<ItemData> items )
	{
		switch( eSort )
		{
		case eSORT.DEFAULT:
			// In every sort, equipped items come first regardless of direction; only the tie-break
			// is flipped. Time, grade and kind sort ascending for UP, while the two stat sorts
			// sort descending for UP.
			items.Sort(delegate(ItemData itemA, ItemData itemB) 
			           { int nCompareResult = CompareItemState( itemA, itemB );
										if( nCompareResult != 0 ){ return nCompareResult; }
							             return itemA.m_lGetTime.CompareTo( itemB.m_lGetTime ) * ( int )( eVector == KSPopupList.eVECTOR.UP ? 1 : -1 ); });
			break;
			
		case eSORT.GRADE:
			items.Sort(delegate(ItemData itemA, ItemData itemB) 
			{int nCompareResult = CompareItemState( itemA, itemB );
				if( nCompareResult != 0 ){ return nCompareResult; }
				return itemA.Grade.CompareTo( itemB.Grade ) * ( int )( eVector == KSPopupList.eVECTOR.UP ? 1 : -1 );});
			break;
			
		case eSORT.KIND:
			items.Sort(delegate(ItemData itemA, ItemData itemB) 
			{int nCompareResult = CompareItemState( itemA, itemB );
				if( nCompareResult != 0 ){ return nCompareResult; }
				return itemA.ItemSubKind.CompareTo( itemB.ItemSubKind ) * ( int )( eVector == KSPopupList.eVECTOR.UP ? 1 : -1 );});
			break;
			
		case eSORT.WEAPON_STAT:
			items.Sort(delegate(ItemData itemA, ItemData itemB) 
			{ 
				int nCompareResult = CompareItemState( itemA, itemB );
				if( nCompareResult != 0 ){ return nCompareResult; }

				// Stat sorts add the upgrade bonus at the item's level to the base value, e.g.
				// attack 10 to 20 with bonus 3 gives 15 + 3 = 18.
				float fToughenValueA = ItemManager.instance.GetUpgradedValue(itemA, itemA.m_lLevel);
				float fToughenValueB = ItemManager.instance.GetUpgradedValue(itemB, itemB.m_lLevel);

				float averDamageA = (itemA.fITEM_FIX_ATTACK_MIN + itemA.fITEM_FIX_ATTACK_MAX) /2.0f + fToughenValueA;
				float averDamageB = (itemB.fITEM_FIX_ATTACK_MIN + itemB.fITEM_FIX_ATTACK_MAX) /2.0f + fToughenValueB;

				return averDamageA.CompareTo( averDamageB ) * ( int )( eVector == KSPopupList.eVECTOR.UP ? -1 : 1 ); });
			break;
			
		case eSORT.DEFENCE_STAT:
			items.Sort(delegate(ItemData itemA, ItemData itemB) 
			{
				
				int nCompareResult = CompareItemState( itemA, itemB );
				if( nCompareResult != 0 ){ return nCompareResult; }

				float fToughenValueA = ItemManager.instance.GetUpgradedValue(itemA, itemA.m_lLevel);
				float fToughenValueB = ItemManager.instance.GetUpgradedValue(itemB, itemB.m_lLevel);

				// The sum is truncated to uint, so 40.9 and 40.2 compare equal.
				uint uiDefencePointA = (uint)(itemA.usItemMaxHP + fToughenValueA);
				uint uiDefencePointB = (uint)(itemB.usItemMaxHP + fToughenValueB);

				return uiDefencePointA.CompareTo( uiDefencePointB ) * ( int )( eVector == KSPopupList.eVECTOR.UP ? -1 : 1 ); });
			break;
		}
		
		return items;
	}
	
	/// <summary>
	/// Returns a fixed label per group: weapons, accessories, other equipment; jewels use the name
	/// of their first random option's affect code, so m_randomOptions must hold at least one entry.
	/// </summary>
	public string GetItemStatName(ItemData itemData)
	{
		switch(itemData.ItemKind)
		{
			case ItemData.eITEM_KIND.EQUIP:
				if( itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT)
				{
					return "攻擊力";
				}      
				else if( itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.RING || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.NECKLACE || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.EARRING )
				{
					return "體力上限";
				}
				else
				{
					return "防禦力";
				}
			case ItemData.eITEM_KIND.JEWEL:
				return CDataManager.m_affectCodeNameDic[ itemData.m_randomOptions[0].affectCode ];
			default:
				return "?";
		}
	}
	

	
	/// <summary>
	/// nLevel is not read. Jewels format their first option value with that affect code's format
	/// string; equipment values are rounded with Mathf.Round, which sends halves to the even
	/// number, e.g. 12.5 shows as 12.
	/// </summary>
	public string GetItemStatValue(ItemData itemData, int nLevel)
	{
		switch(itemData.ItemKind)
		{
		case ItemData.eITEM_KIND.JEWEL:
			float jewelVal = (float)itemData.m_randomOptions[ 0 ].value;
			
			string jewelformat = CDataManager.m_affectCodeValFormatDic[ itemData.m_randomOptions[ 0 ].affectCode ];
			return string.Format( jewelformat, jewelVal );
			
		case ItemData.eITEM_KIND.EQUIP:
			if( itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT )
			{
				return UI_Menu.NumToUnitStr(itemData.unItemAttack); 
			}
			else if( itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.EARRING || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.NECKLACE || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.RING )
			{
				//데미지 처리의 공식이 int 캐스팅이 아닌 round를 썼다고해서
				//리스트에서도 round를 쓰는것으로 변경
				float result = Mathf.Round(itemData.fITEM_FIX_MAX_HP);
				return UI_Menu.NumToUnitStr(result); 
			}
			else
			{
				//데미지 처리의 공식이 int 캐스팅이 아닌 round를 썼다고해서
				//리스트에서도 round를 쓰는것으로 변경
				float result = Mathf.Round(itemData.fITEM_FIX_DEFENSE);
				return UI_Menu.NumToUnitStr(result); 
			}
		default:
			return "?";
		}
	}


	/// <summary>
	/// Jewels here add the upgrade bonus at nLevel to their first option value, e.g. 5 + 2 gives 7;
	/// equipment values are returned unrounded.
	/// </summary>
	public double GetItemStatValueAsDouble(ItemData itemData, int nLevel)
	{
		double retVal;

		switch(itemData.ItemKind)
		{
		case ItemData.eITEM_KIND.JEWEL:
			float jewelVal = ItemManager.instance.GetUpgradedValue(itemData ,nLevel);
			retVal = itemData.m_randomOptions[ 0 ].value + jewelVal;

			return retVal;
		case ItemData.eITEM_KIND.EQUIP:
			if( itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT )
			{
				return itemData.unItemAttack; 
			}
			else if( itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.EARRING || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.NECKLACE || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.RING )
			{
				return itemData.fITEM_FIX_MAX_HP; 
			}
			else
			{
				return itemData.fITEM_FIX_DEFENSE; 
			}
		default:
			return 0;
		}
	}
	
	/// <summary>
	/// Feeds the new-item comparison in AddNewList. Jewels and other kinds give 0, weapons give
	/// attack, and every other equipment sub-kind, accessories included, gives defence; nLevel is
	/// not read.
	/// </summary>
	public float GetItemStatAverageValue( ItemData itemData, int nLevel )
	{
		switch( itemData.ItemKind )
		{
		case ItemData.eITEM_KIND.JEWEL:
			break;
			
		case ItemData.eITEM_KIND.EQUIP:
			if( itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT  )
			{  
				return itemData.unItemAttack;
			}            
			else if( itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.NECKLACE || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.RING || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.EARRING)
			{
				float result = (float)(itemData.fITEM_FIX_DEFENSE);
				return result;
			}
			else
			{
				float result = (float)(itemData.fITEM_FIX_DEFENSE);
				return result;
			}
		default:
			return 0;
		}
		return 0;
	}
	
	/// <summary>
	/// Reads player 0's worn item for that sub-kind; callers treat null as an empty slot.
	/// </summary>
	public ItemData GetSameItemInSlot(ItemData item)
	{
		return PlayerManager.instance.m_PlayerInfo[0].curEquipItems.m_dicItems[item.ItemSubKind];
	}
	
	/// <summary>
	/// Groups the current player's worn items by set group and returns, in ascending id order, each
	/// nonzero group whose worn count reaches the setCount of entry 0 in its table, e.g. 2 worn
	/// pieces against a first entry of 2.
	/// </summary>
	public List<int> GetSetItemIndexs()
	{
		SortedDictionary<int, List<ItemData>> setItemsArr = new SortedDictionary<int, List<ItemData>>();

		PlayerInfo player = UI_Menu.GetCurrPlayerInfo();
		foreach( ItemData item in player.curEquipItems.m_dicItems.Values )
		{
			if( item != null )
			{
				if( setItemsArr.ContainsKey( item.setGroupId ) == false )
					setItemsArr.Add( item.setGroupId, new List<ItemData>() );
				
				setItemsArr[item.setGroupId].Add( item );
			}
		}
		
		List<int> setItemIndexNow = new List<int>();
		foreach( KeyValuePair<int, List<ItemData>> setitemGroup in setItemsArr )
		{
			// Every item in a bucket has the same group id, so item 0 gives the bucket's key.
			int setGroupId = setitemGroup.Value[0].setGroupId;
			
			if( setGroupId == 0 )
				continue;
			
			var firstSetData = CDataManager.setItemDatas[setGroupId][0];
			
			if( firstSetData.setCount <= setitemGroup.Value.Count )
			{
				setItemIndexNow.Add( setitemGroup.Key );
			}
		}
		return setItemIndexNow;
	}
	
	// The set groups the worn items complete and their bonuses; none until a fight or an equip counts them.
	public List<int> equipItemSetIndexs = new List<int>();

	/// <summary>
	/// Set bonuses in force before the latest equip, kept so EquipInvenItem can take their effects
	/// off.
	/// </summary>
	public List<SetItemData> preSetItems;
	public List<SetItemData> setItems = new List<SetItemData>();
	/// <summary>
	/// Returns every set bonus tier whose required count the equipped pieces meet, e.g. 3 pieces of
	/// a group unlocks its 2- and 3-piece entries. Group 0 (no set) is skipped.
	/// </summary>
	public List<SetItemData> GetSetItemDatas()
	{
		SortedDictionary<int, List<ItemData>> setItemsArr = new SortedDictionary<int, List<ItemData>>();
		
		PlayerInfo player = UI_Menu.GetCurrPlayerInfo();
		foreach( KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> kvp in player.curEquipItems.m_dicItems )
		{
			ItemData item = kvp.Value;
			if( item != null )
			{
				if( setItemsArr.ContainsKey( item.setGroupId ) == false )
					setItemsArr.Add( item.setGroupId, new List<ItemData>() );
				
				setItemsArr[item.setGroupId].Add( item );
			}
		}

		List<SetItemData> setItemDatas = new List<SetItemData>();

		int nEnabledSetItemCount = 0;
			
		foreach( KeyValuePair<int, List<ItemData>> setitemGroup in setItemsArr )
		{
			int setGroupId = setitemGroup.Value[0].setGroupId;
			if( setGroupId == 0 )
				continue;

			List<SetItemData> setDatas = CDataManager.setItemDatas[ setGroupId ];

			// Every tier of the group is tested here, whereas GetSetItemIndexs tests entry 0 only.
			for(int k = 0; k < setDatas.Count; k++)
			{
				SetItemData setItemdata = setDatas[k];

				if(setitemGroup.Value.Count >= setItemdata.setCount)
				{
					setItemDatas.Add(setItemdata);
				}
			}

		}
		
		return setItemDatas;
	}


	/// <summary>
	/// SET1 for the group at position 0 of nSetIndexs, SET2 for any later one, NONE for a null item
	/// or an unlisted group; with GetSetItemIndexs' ascending order the lowest completed group id
	/// is SET1.
	/// </summary>
	public UI_Inventory_EquipedSlot.eSET IsSet( List<int> nSetIndexs, ItemData item )
	{
		if( item != null && nSetIndexs.Contains(item.setGroupId) == true )
		{
			if(nSetIndexs.IndexOf(item.setGroupId) == 0)
				return UI_Inventory_EquipedSlot.eSET.SET1;
			else
				return UI_Inventory_EquipedSlot.eSET.SET2;
		}
		return UI_Inventory_EquipedSlot.eSET.NONE;
	}


	//! @brief 새로운 아이템 등장 팝업
	//! @param n/a
	//! @return n/a
	public void ShowNewItemPopup()
	{
		// Shows one queued item per call, oldest first; each further call shows the next.
		if( 0 < m_newItems.Count )
		{
			ItemData item = m_newItems[ 0 ];
			m_newItems.RemoveAt( 0 );

			UI_NewItemPopup popup = ( UI_NewItemPopup )SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.NewItemPopup );
			popup.Init( item );
		}
	}

	
	//! @brief NEW 아이템 목록 비움
	//! @param n/a
	//! @return n/a
	public void CleanNewItemPool()
	{
		m_newItems.Clear();
	}
	
	public int GetInventoryItemCount()
	{
		return m_inventoryItems.Count;
	}
	
	#region Server & Client
	
	/// <summary>
	/// One past the largest server id held, e.g. ids 3, 9, 4 give 10; an empty inventory gives 1,
	/// and the max starting at 0 means negative ids never raise it.
	/// </summary>
	public long GetItemServerID()
	{
		long itemMaxUID = 0;
		for( int i = 0; i < m_inventoryItems.Count; ++ i )
		{
			if( m_inventoryItems[i].m_lServerUniqueId > itemMaxUID )
				itemMaxUID = m_inventoryItems[i].m_lServerUniqueId;
		}
		return itemMaxUID + 1;
	}
	
	/// <summary>
	/// Gold is checked against the level-up price before anything changes; with too little, it
	/// returns before missions, level or stats are touched.
	/// </summary>
	public void UpgradeInvenItem( ItemData item ) {
		double price = InGameItemManager.instance.GetLevelUpPrice( item );
		if( PlayerManager.instance.m_PlayerInfo[ 0 ].gold >= price ) {
			//임시로 튜토리얼에서 돈 소비 안한다.
			if( TutorialManager.instance.m_TutoriaStart &&
			   PlayerManager.instance.m_PlayerInfo[ 0 ].m_CurFloor == 2 &&
			   PlayerManager.instance.m_PlayerInfo[ 0 ].m_MaxRebirthTimes == 0 )
			{
				// 장비 강화 팝업에서 +1 강화 누르기
				// 장비 강화 팝업에서 +2 강화 누르기
				// 장비 강화 팝업에서 +3 강화 누르기
				// 장비 강화 팝업에서 +4 강화 누르기
				// 장비 강화 팝업에서 +5 강화 누르기
				// 장비 강화 팝업에서 +6 강화 누르기
				if( TutorialManager.instance.m_FoorStepInStep == 3 || TutorialManager.instance.m_FoorStepInStep == 6 )
				{
					price = 0;				
				}
				
			}
			
			UserManager.instance.SetGoods( RewardType.GOLD, -price );
			UI_Inventory.Current.Refresh();
		}
		else {
			return;
		}
		
		MissionManager.instance.CheckMission( eMISSION_KIND.eTOUGHEN_ITEM );

		// The level rises first, then the item's options are reapplied to damage calculation so
		// they reflect the new level.
		InGameItemManager.instance.SetLevelUpItem( item, true );
		PlayerManager.instance.m_PlayerInfo[ 0 ].playerCharBase.damageCalculationData.SetItemOptionDataOnEquip(item);
		//아이템 강화 후 보유한 돈으로 강화가 가능 하기 때문에, 강화 했을 경우 강화 팝업이 있으면 refresh
		if(UI_Inventory.Current.m_ItemPopup != null)
			UI_Inventory.Current.m_ItemPopup.Refresh();
		RefreshStatus();
	}
	
	/// <summary>
	/// Same charge, mission and level steps as UpgradeInvenItem but with no UI refresh; returns
	/// false, changing nothing, when gold is short.
	/// </summary>
	public bool UpgradeInvenItem2( ItemData item )
	{
		double price = InGameItemManager.instance.GetLevelUpPrice( item );
		if( PlayerManager.instance.m_PlayerInfo[ 0 ].gold >= price )
		{
			//임시로 튜토리얼에서 돈 소비 안한다.
			if( TutorialManager.instance.m_TutoriaStart &&
			   PlayerManager.instance.m_PlayerInfo[ 0 ].m_CurFloor == 2 &&
			   PlayerManager.instance.m_PlayerInfo[ 0 ].m_MaxRebirthTimes == 0 )
			{
				// 장비 강화 팝업에서 +1 강화 누르기
				// 장비 강화 팝업에서 +2 강화 누르기
				// 장비 강화 팝업에서 +3 강화 누르기
				// 장비 강화 팝업에서 +4 강화 누르기
				// 장비 강화 팝업에서 +5 강화 누르기
				// 장비 강화 팝업에서 +6 강화 누르기
				if( TutorialManager.instance.m_FoorStepInStep == 3 || TutorialManager.instance.m_FoorStepInStep == 6 )
				{
					price = 0;				
				}
				
			}
			
			UserManager.instance.SetGoods( RewardType.GOLD, -price );
		}
		else {
			return false;
		}


		MissionManager.instance.CheckMission( eMISSION_KIND.eTOUGHEN_ITEM );
		
		InGameItemManager.instance.SetLevelUpItem( item, true );
		PlayerManager.instance.m_PlayerInfo[ 0 ].playerCharBase.damageCalculationData.SetItemOptionDataOnEquip(item);
		return true;
	}

	public void EquipInvenItem(ItemData item)
	{
		
		// Status and character model parts are updated for the new item before the equipment slots
		// change.
		PlayerManager.instance.m_PlayerInfo[ 0 ].m_ItemStatus.SetChangeEquipItemStatus( item );
		CharacterFactory.EquipParts( PlayerManager.instance.m_PlayerInfo[ 0 ], PlayerManager.instance.m_PlayerInfo[ 0 ].playerObj, item, item.ItemSubKind, SceneManager.eMAP_CREATE_TYPE.IN_GAME );
		
		// Must be read before SetEquip changes the worn slots, since it is the old set layout
		// whose effects are removed below.
		preSetItems = GetSetItemDatas();

		// The item worn in the slot before goes back to the inventory.
		ItemData preEquipItem = PlayerManager.instance.m_PlayerInfo[ 0 ].curEquipItems.m_dicItems[ item.ItemSubKind ];
		if( preEquipItem != null )
			preEquipItem.m_eState = blame_messages.ItemStatus.Normal;
		item.m_eState = blame_messages.ItemStatus.Worn;
		PlayerManager.instance.m_PlayerInfo[ 0 ].curEquipItems.SetEquip( item );
		// Old set effects come off before the new layout's effects go on, so bonuses are not
		// stacked across the swap.
		PlayerManager.instance.m_PlayerInfo[ 0 ].playerCharBase.damageCalculationData.SetOut_SetItemSpeedAffect(preSetItems);
		PlayerManager.instance.m_PlayerInfo[ 0 ].m_ItemStatus.ReduceSetItem_AffectValue(preSetItems);
		
		// Both set views are recomputed from the new worn slots and stored for the UI and later
		// equips.
		equipItemSetIndexs = GetSetItemIndexs();
		setItems = GetSetItemDatas();
		PlayerManager.instance.m_PlayerInfo[ 0 ].m_ItemStatus.AddSetItem_AffectValue(setItems);
		PlayerManager.instance.m_PlayerInfo[ 0 ].playerCharBase.damageCalculationData.Set_AfterSetOutItemSpeedAffect(setItems);
		PlayerManager.instance.m_PlayerInfo[ 0 ].playerCharBase.damageCalculationData.SetItemOptionDataOnEquip(item);
		PlayerManager.instance.m_PlayerInfo[ 0 ].playerCharBase.damageCalculationData.Set_SetItemSpeedAffect(setItems);
		RefreshInventory();
	}

	/// <summary>
	/// The item goes back to the inventory; the worn items' status is counted again.
	/// </summary>
	public void UnEquipInvenItem(ItemData item)
	{
		PlayerInfo player = PlayerManager.instance.m_PlayerInfo[ 0 ];
		item.m_eState = blame_messages.ItemStatus.Normal;
		player.curEquipItems.SetUnEquip( item );
		// Item status is rebuilt from the remaining worn items and damage data set up again from
		// it; equipItemSetIndexs and setItems are not recomputed here.
		player.m_ItemStatus = new ItemStatus( player.curEquipItems.m_dicItems );
		player.playerCharBase.damageCalculationData.DataSetting( player, player.playerCharBase.m_BuffController );
		RefreshInventory();
	}

	// The inventory of the screen open now (the fight's, or the lobby's).
	void RefreshInventory()
	{
		// Refresh comes before closing the item popup, then the status panel is updated.
		UI_Inventory inven = UI_Inventory.Current;
		inven.Refresh();
		inven.CloseItemPopup();
		RefreshStatus();
	}

	// The character's status panel, where it shows, counted again.
	void RefreshStatus()
	{
		UI_MyCharacterInfo status = (UI_MyCharacterInfo)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.MyCharacterInfo);
		if (status != null && status.gameObject.activeSelf)
			status.Refresh();
	}
	
	//아이템 락
	public void ReserveLockItems( ItemData kItemData )
	{
		// A second reservation for the same id throws, so it must wait for the reply or for
		// CancelReserveLockItems.
		bool bIsContain = m_dicReservedLockItems.ContainsKey( kItemData.m_lServerUniqueId );
		if( bIsContain )	throw new System.Exception( "!![VALSANO]Exception >> already item lock uniqueID" );
		
		m_dicReservedLockItems.Add( kItemData.m_lServerUniqueId, kItemData );
	}
	
	/// <summary>
	/// Drops every pending reservation; a reply for one of them afterwards makes ItemLock throw.
	/// </summary>
	public void CancelReserveLockItems()
	{
		m_dicReservedLockItems.Clear();
	}
	
	/// <summary>
	/// Lock and unlock replies both go to the same private ItemLock, which calls Lock on the
	/// reserved item for either.
	/// </summary>
	public void ItemLock( LockItemRepl kRecv )
	{
		ItemLock( kRecv.item_uid );
	}
	
	public void ItemLock( UnLockItemRepl kRecv )
	{
		ItemLock( kRecv.item_uid );
	}
	
	//item의 lock setting
	private void ItemLock( long lItemID )
	{
		// Throws for an id not reserved; otherwise acts on the object stored at reservation time
		// and removes the reservation.
		bool bIsContain = m_dicReservedLockItems.ContainsKey( lItemID );
		if( !bIsContain )	throw new System.Exception( "!![VALSANO]Exception >> invalid item lock uniqueID" );
		
		ItemData kItemData = m_dicReservedLockItems[ lItemID ];
		kItemData.Lock();
		
		m_dicReservedLockItems.Remove( lItemID );
	}

	/// <summary>
	/// Returns -1 when only itemA is worn and 1 whenever the states differ otherwise; equal states
	/// give 0, leaving the order to the caller's tie-break.
	/// </summary>
	private int CompareItemState( ItemData itemA, ItemData itemB ){
		if (itemA.m_eState != itemB.m_eState)
		{
			if (itemA.m_eState == blame_messages.ItemStatus.Worn)
				return -1;
			else
				return 1;
		}
		return 0;
	}
	
	#endregion
	
	public enum eCOMPARISON
	{
		UP,
		DOWN,
		EQUAR,
	}


	public ShopData m_PopupGoldShopData;
	public bool m_IngameEquipItem;
	
	public enum eINVENTORY_CLOSE_STATE:byte { CLOSE=0, CLOSE_NOT, }
	public enum eITEM_INFO_MODE{ FRIEND_INFO=0, STAGELOBBY, ITEM_RECOM_POPUP, }
	/// <summary>
	/// Chooses the comparer in GetSortedItem.
	/// </summary>
	public enum eSORT{ DEFAULT=0, KIND, GRADE, WEAPON_STAT, DEFENCE_STAT, }
}
