/// <summary>
/// One SHOP_DATA row (Index groups the rows of one product; a package has several), and the
/// player's own purchase of a product (Level, StartTime) built by PlayerManager and LocalDBManager.
/// For a stat item (ItemType STAT_ITEM) ItemValue names the stat (eSTAT_TYPE).
/// </summary>
public class ShopData
{
	/// <summary>
	/// The shortage a "not enough" popup offers to refill.
	/// </summary>
	public enum eSHOP_TYPE
	{
		STAMINA = 1,
		GOLD,
		CASH,
	}

	public enum eNSHOP_TYPE : byte
	{
		NONE = 0,
		STAT_ITEM,
		MAGIC_ITEM,
		PACKAGE,
		CASH,
		GACHA,
		INVENTORY_POPUP_GOLD,
	}

	public enum eNCOST_TYPE : byte
	{
		FREE = 0,
		GOLD,
		CASH,
		COIN,
		REAL_MONEY,
		HARD_CURRENCY,
	}

	public enum eNITEM_TYPE : byte
	{
		NONE = 0,
		GOLD,
		CASH,
		COIN,
		HEAL_POTION,
		POTION_ATTACK,
		POTION_SPEED,
		POTION_AUTOSKILL,
		SKILL_POINT,
		STAT_ITEM,
		SUMMON,
		PET_RANDOMBOX,
	}

	public enum eSTAT_TYPE : byte
	{
		NONE = 0,
		ATTACK_VALUE,
		DEFENSE_VALUE,
		RATE_GAINGOLD,
		RATE_GAINCOIN,
	}

	public ShopData()
	{
	}

	public ShopData(int nExcelIndex)
	{
		CExcelData_SHOP_DATA table = CExcelData_SHOP_DATA.instance;

		Index = table.SHOP_DATABASE_GetINDEX(nExcelIndex);
		ShopType = (eNSHOP_TYPE)table.SHOP_DATABASE_GetSHOP_TYPE(nExcelIndex);
		AddItem = table.SHOP_DATABASE_GetADD_ITEM(nExcelIndex);
		ItemOrder = table.SHOP_DATABASE_GetITEM_ORDER(nExcelIndex);
		LevelLimit = table.SHOP_DATABASE_GetLEVEL_LIMIT(nExcelIndex);
		CostType = (eNCOST_TYPE)table.SHOP_DATABASE_GetCOST_TYPE(nExcelIndex);
		CostValue = table.SHOP_DATABASE_GetCOST_VALUE(nExcelIndex);
		ItemType = (eNITEM_TYPE)table.SHOP_DATABASE_GetITEM_TYPE(nExcelIndex);
		ItemValue = table.SHOP_DATABASE_GetITEM_VALUE(nExcelIndex);
		GiveCount = table.SHOP_DATABASE_GetGIVE_COUNT(nExcelIndex);
		ItemName = table.SHOP_DATABASE_GetITEM_NAME(nExcelIndex);
		ItemDesc = table.SHOP_DATABASE_GetITEM_DESC(nExcelIndex);
		ItemIcon = table.SHOP_DATABASE_GetITEM_ICON(nExcelIndex);
		ItemLimit = table.SHOP_DATABASE_GetITEM_LIMIT(nExcelIndex);
		ItemLimitMax = table.SHOP_DATABASE_GetITEM_LIMIT_MAX(nExcelIndex);
		Benefit = table.SHOP_DATABASE_GetBENEFIT(nExcelIndex);
		StatType = ItemType == eNITEM_TYPE.STAT_ITEM ? (eSTAT_TYPE)ItemValue : eSTAT_TYPE.NONE;
	}

	public uint Index { get; set; }
	public eNSHOP_TYPE ShopType { get; set; }
	public byte AddItem { get; set; }
	public int ItemOrder { get; set; }
	public byte LevelLimit { get; set; }
	public eNCOST_TYPE CostType { get; set; }
	public uint CostValue { get; set; }
	public eNITEM_TYPE ItemType { get; set; }
	public uint ItemValue { get; set; }
	public ushort GiveCount { get; set; }
	public string ItemName { get; set; }
	public string ItemDesc { get; set; }
	public string ItemIcon { get; set; }
	public byte ItemLimit { get; set; }
	public uint ItemLimitMax { get; set; }
	public string Benefit { get; set; }
	public eSTAT_TYPE StatType { get; set; }

	// the player's purchase
	public uint Level { get; set; }
	public long StartTime { get; set; }
}
