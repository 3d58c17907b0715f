using System.Collections.Generic;

/// <summary>
/// The items a character wears, one slot per equipment sub kind (HELMET to EARRING). An empty slot
/// holds null, so callers can read any equipment slot without checking for its key.
/// </summary>
public class EquipedItems
{
	public Dictionary<ItemData.eITEM_SUB_KIND, ItemData> m_dicItems = new Dictionary<ItemData.eITEM_SUB_KIND, ItemData>();

	public EquipedItems()
	{
		AddEmptyItems();
	}

	/// <summary>
	/// Adds an empty slot for each equipment sub kind that has none; slots already held stay.
	/// </summary>
	public void AddEmptyItems()
	{
		for (int i = (int)ItemData.eITEM_SUB_KIND.HELMET; i <= (int)ItemData.eITEM_SUB_KIND.EARRING; ++i)
		{
			if (m_dicItems.ContainsKey((ItemData.eITEM_SUB_KIND)i) == false)
			{
				m_dicItems.Add((ItemData.eITEM_SUB_KIND)i, null);
			}
		}
	}

	/// <summary>
	/// Puts the item in the slot of its sub kind, in place of what was worn there.
	/// </summary>
	public void SetEquip(ItemData item)
	{
		m_dicItems[item.ItemSubKind] = item;
	}

	/// <summary>
	/// Empties the item's slot when that item is the one worn there.
	/// </summary>
	public void SetUnEquip(ItemData item)
	{
		ItemData worn;
		if (m_dicItems.TryGetValue(item.ItemSubKind, out worn) && worn != null && worn.m_lServerUniqueId == item.m_lServerUniqueId)
		{
			m_dicItems[item.ItemSubKind] = null;
		}
	}
}
