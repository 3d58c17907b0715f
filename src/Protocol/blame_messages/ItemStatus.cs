namespace blame_messages
{
	/// <summary>
	/// Where an item is: in the inventory (0) or worn (1).
	/// </summary>
	public enum ItemStatus
	{
		Normal = 0,
		NONE = 0,
		INVENTORY = 0,
		ITEM_UN_EQUIP = 0,
		ItemStatus_NORMAL = 0,
		Worn = 1,
		IST_EQUIP = 1,
		Equip = 1,
		EQUIP = 1,
		EQUIPED = 1,
		IS_EQUIPMENT = 1,
		ItemStatus_EQUIPED = 1,
		ItemStatus_Equip = 1,
		ORIGINAL_ITEM_STATUS_EQUIP = 1,
		kEquip = 1
	}
}
