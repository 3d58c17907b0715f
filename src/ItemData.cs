/*
 * Builds an item's catalog data from one row of the item table and rolls its attack, defense and
 * HP ratios within ranges read from that row. It also holds per-instance state such as server id,
 * level, exp and socketed jewels. OptionSetting and JewelOptionSetting fold the random options of
 * the item and of its jewels into totals per affect code. CopyProp and Clone make new items from
 * the catalog: CopyProp from the ItemManager entry for this item's code, Clone by reading the same
 * table row again. Lock flips the lock flag and passes the item to a callback registered through
 * LockAction.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class ItemData
{
	/// <summary>
	/// Two-element min/max ranges parsed from the table. Index 0 and index 1 feed Random.Range in
	/// the constructor and again in CopyProp, so each array needs at least two entries.
	/// </summary>
	public float[] itemAtkMinRatios;
	public float[] itemAtkMaxRatios;
	public float[] itemDefRatios;
	public float[] itemHPRatios;

	/// <summary>
	/// Table row this item was built from; Clone reads the same row again. It stays 0 when the
	/// parameterless constructor is used.
	/// </summary>
	private int m_nExcelIndex;

	/// <summary>
	/// Instance state that does not come from the table. The constructor, CopyProp and Clone all
	/// leave these fields at their defaults.
	/// </summary>
	public long m_lServerUniqueId;
	public long m_nCurrentStackCount;
	public int m_lLevel;
	public float m_fExp;
	public blame_messages.ItemStatus m_eState;
	/// <summary>
	/// Socketed jewels, one slot per entry. Null entries are empty slots that JewelOptionSetting
	/// skips, and the array itself must be assigned before that call.
	/// </summary>
	public ItemData[] m_jewels;
	public long m_lGetTime;

	public ItemData()
	{
	}

    /// <summary>
    /// Reads every catalog value from row nExcelIndex of the item table. The tables and
    /// CDataManager's icon, model and affect dictionaries must already be loaded, because each
    /// lookup here indexes them directly.
    /// </summary>
    public ItemData(int nExcelIndex)
    {
		///////////////// ExcelData 먼저 초젹화

		m_nExcelIndex = nExcelIndex;

		ItemCode = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_CODE(nExcelIndex);
		ItemNameId = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_NAME_ID(nExcelIndex);
		ItemHistoryId = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_HISTORY_ID(nExcelIndex);
		// Casting table integers to an enum does not validate them, so a value with no matching
		// member is kept as its raw number.
		ItemKind = (eITEM_KIND)CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_KIND(nExcelIndex);
		ItemTier = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_TIER(nExcelIndex);
		ClassKind = (CLASS_KIND)CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetCLASS_KIND(nExcelIndex);
		ItemSubKind = (eITEM_SUB_KIND)CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_SUBKIND(nExcelIndex);
		Grade = (eGRADE)CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetGRADE(nExcelIndex);
        ChangeGrade = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetCHANGE_GRADE(nExcelIndex);
        ModelType = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetMODEL_TYPE(nExcelIndex);
        setGroupId = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetSET_GROUP_ID(nExcelIndex);
		MaxLevel = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetMAX_LEVEL(nExcelIndex);
        DisPrice = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetDIS_PRICE(nExcelIndex);
        ItemExp = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_EXP(nExcelIndex);
        StackCount = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetSTACK_COUNT(nExcelIndex);
		PriceSell = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetPRICE_SELL(nExcelIndex);

        // Attack is stored twice: unItemAttack is the working value and baseItemAttack keeps the
        // table value. Defense and HP get the same pairing further down.
        unItemAttack = (float)CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_ATTACK(nExcelIndex);
		baseItemAttack = unItemAttack;
        strItemAttackMinRatio = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_ATTACK_MIN_RATIO(nExcelIndex);
        // Each ratio cell is split on the backtick, then on commas into floats. The first two
        // floats are the lower and upper bounds, and float Random.Range can return either bound.
        // For a cell holding 0.9 and 1.1, the item gets a ratio anywhere from 0.9 to 1.1, so two
        // items built from the same row usually differ.
        string Line = UtilManager.instance.SplitString("`", strItemAttackMinRatio);
        itemAtkMinRatios = UtilManager.instance.SplitFloatArr (",", Line);
        itemAttackMinRatio = Random.Range (itemAtkMinRatios [0], itemAtkMinRatios [1]);

        strItemAttackMaxRatio = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_ATTACK_MAX_RATIO(nExcelIndex);
		Line = UtilManager.instance.SplitString ("`", strItemAttackMaxRatio);
        itemAtkMaxRatios = UtilManager.instance.SplitFloatArr (",", Line);
        itemAttackMaxRatio = Random.Range (itemAtkMaxRatios [0], itemAtkMaxRatios [1]);

		fItemDefense = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_DEFENSE(nExcelIndex);
		Line = UtilManager.instance.SplitString ("`", CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_DEF_MAX_RATIO(nExcelIndex));
        itemDefRatios = UtilManager.instance.SplitFloatArr (",", Line);
        itemDefenseRatio = Random.Range (itemDefRatios [0], itemDefRatios [1]);

        usItemMaxHP = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_MAX_HP(nExcelIndex);
		Line = UtilManager.instance.SplitString ("`", CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_HP_MAX_RATIO (nExcelIndex));
        itemHPRatios = UtilManager.instance.SplitFloatArr (",", Line);
        itemMaxHPRatio = Random.Range (itemHPRatios [0], itemHPRatios [1]);

		baseItemDefense = fItemDefense;
		baseItemMaxHP = usItemMaxHP;

		m_unRandomOptionId = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetRANDOM_OPTION_ID(nExcelIndex);
		m_nOptionCount = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetOPTION_COUNT(nExcelIndex);
        SocketCount = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetSOCKET_COUNT(nExcelIndex);
        itemValue = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_VALUE(nExcelIndex);

		///////////////// 참조키 먼저 변환
		// 아이콘
		uint ICONKey = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEMICON(nExcelIndex);
		// A key of 0 means the row has no icon, which leaves AtlasName and SpriteName null. Any
		// other key must be present in dyIconListSequenceIndex, which maps it to a row of the icon
		// table.
		if (ICONKey != 0)
		{
			// 해당 키의 익셀 인덱스 확인
			int ICONSequenceIdx = CDataManager.dyIconListSequenceIndex[ICONKey];

			AtlasName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetATLAS_NAME(ICONSequenceIdx);
			SpriteName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetSPRITE_NAME(ICONSequenceIdx);
		} // 아이콘 종료

		// 모델
		uint modelKey = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_ARCHETYPE(nExcelIndex);
		// The model follows the same pattern: a key of 0 leaves ModelFileName null. Otherwise the
		// key goes through m_dyItemModelListSequenceIndex to the route column of the model table.
		if (modelKey != 0)
		{
            ModelFileName = CExcelData_ITEM_MODEL_LIST.instance.ITEM_MODEL_LISTBASE_GetMODEL_DATA_ROUTE(CDataManager.m_dyItemModelListSequenceIndex[modelKey]);            	
		}

        // The literal "`NONE" marks a row without base options. Otherwise the backticks are
        // removed, the text is split into entries on '|', and each entry is split on ','. For
        // "`3,1.5|7,20" this yields affect 3 with value 1.5 and affect 7 with value 20. Each
        // option is a new AffectData built from the m_dyAffectData template, with its value
        // replaced. Invariant culture makes the decimal parse independent of the device locale.
        if (CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetBASE_OPTION_AFFECT(nExcelIndex) != "`NONE")
        {
            string[] Lines = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetBASE_OPTION_AFFECT(nExcelIndex).Replace("`", string.Empty).Split('|');
            for(int i = 0; i < Lines.Length; i++)
            {
                string[] Line2 = Lines[i].Split(',');
                AffectData tempData = new AffectData(CDataManager.m_dyAffectData[int.Parse(Line2[0])]);
                tempData.value = float.Parse(Line2[1], System.Globalization.CultureInfo.InvariantCulture);
                // m_baseOptions has a field initializer, and initializers run before the
                // constructor body, so the list already exists here.
                m_baseOptions.Add(tempData);
            }
        }
    }

    /// 상점 및 ITEM 정보 창 보여주기용.
    public string[] jewelGroupName = new string[10]
    {
        "石榴石",
        "紫水晶",
        "鉆石",
        "綠寶石",
        "珍珠",
        "紅寶石",
        "橄欖石",
        "藍寶石",
        "蛋白石",
        "黃玉"
    };

    // 관련 옵션
    public List<SocketProp> SocketProp = new List<SocketProp>();
    public List<int> SocketJewelKind = new List<int>();
    public Dictionary<eAffectCode,float> m_dyOptionValue = new Dictionary<eAffectCode, float>();		//	무기의 옵션
    public Dictionary<eAffectCode, float> m_dyJewelOptionValue = new Dictionary<eAffectCode, float>();		//	보석이 장착된 옵션
    
    public List<AffectData> m_baseOptions = new List<AffectData>();
    /// <summary>
    /// Random options of this instance. OptionSetting sums them into m_dyOptionValue, and
    /// JewelOptionSetting sums the jewels' lists into the owning item's m_dyJewelOptionValue.
    /// </summary>
    public List<AffectData> m_randomOptions = new List<AffectData>();

    /// <summary>
    /// eALL is 0 and the unnumbered members count on from eWARRIOR, so eWIZARD is 2 and eHUNTER is
    /// 3.
    /// </summary>
    public enum CLASS_KIND
    {
        eALL = 0,
        eWARRIOR = 1,
        eWIZARD,
        eHUNTER,
    }

    /// <summary>
    /// Values are the table's numeric codes and leave gaps, for example nothing between 1 and 10,
    /// so a numeric range does not enumerate the members.
    /// </summary>
    public enum eITEM_KIND
    {
        NONE = 0,
        EQUIP = 1,
        JEWEL = 10,
        STONE = 11,
        USE_ITEM = 20,
        SKILL_BOOK = 21,
		SEAL = 22,
		PROMOTION_STONE = 24,
        QUEST = 30,
        ETC = 40,
        GOOD = 50,
        SINGLE_AP = 60,
        RAID_AP = 70,
        MISSION_AP = 80,
        PVP_AP = 90,
        CASH = 100,

    }

	public enum eITEM_SUB_KIND
	{
		NONE			= 0,
		HELMET			= 1,
		CHEST			= 2,
		GLOVES			= 3,
		PANTS			= 4,
		SHOES			= 5,
		HAND_RIGHT		= 6,
		HAND_LEFT		= 7,
		NECKLACE		= 8,
		RING			= 9,
        EARRING         = 10,
        JEWEL_ATTACK    = 11,
        JEWEL_DEFENCE   = 12,
        JEWEL_HP        = 13,
        JEWEL_CRITICAL_PROBABILITY  = 14,
        JEWEL_CRITICAL_NUMERICAL    = 15,
        JEWEL_BLOODSUCKIN           = 16,
        JEWEL_PVP_ADD_ATTACK        = 17,
        JEWEL_PVP_ADD_DEFENCE       = 18,
        JEWEL_ACCURACY_RATE         = 19,       //  命中
        JEWEL_EVASION               = 20,       //  回避
        JEWEL_SECOND_RECOVERY       = 21,       //  每秒回復
        JEWEL_RESISTANCE            = 22,       //  抵抗
    }

	/// <summary>
	/// Stored as a byte. After NONE the members count up from MYTH at 1 to NORMAL at 7.
	/// </summary>
	public enum eGRADE : byte
	{
        NONE = 0,
        MYTH,
		LEGEND,
		ANCIENT,
		HERO,
		RARE,
        PREMIUM,
		NORMAL,
    }

	// 서버와 동일하게 맞추기
	public enum eGRADE_ALPHA : byte
	{
		NONE		= 0,
		S,
		A,
		B,
		C,
		D,
	}

    public string ModelFileName { get; private set; }

    public eITEM_KIND ItemKind { get; private set; }

    public int ItemTier { get; private set; }

    public uint SocketCount { get; private set; }

    public eGRADE Grade { get; private set; }

    public uint ItemCode { get; private set; }

    public string ItemNameId { get; private set; }

    public int StackCount { get; private set; }

    public CLASS_KIND ClassKind { get; private set; }

    public eITEM_SUB_KIND ItemSubKind { get; private set; }

    public uint PriceSell { get; private set; }

    /// <summary>
    /// Unlike the table-read properties, this setter is public, so callers can change the working
    /// attack while baseItemAttack keeps the table value.
    /// </summary>
    public float unItemAttack { get; set; }
    public float baseItemAttack { get; set; }
	public float prevItemAttack { get; set; }
	
    public string strItemAttackMinRatio { get; private set; }
    public string strItemAttackMaxRatio { get; private set; }
    public float ItemAttackRatio { get; private set; }
    public float itemAttackMinRatio { get; set; }
    public float itemAttackMaxRatio { get; set; }

    public float fItemDefense { get; set; }
    public float itemDefenseRatio { get; set; }

    /// <summary>
    /// A ushort, so the table's max HP and any later value must fit in 0 to 65535.
    /// </summary>
    public ushort usItemMaxHP { get; set; }
    public float itemMaxHPRatio { get; set; }

    public float baseItemDefense { get; set; }
    public ushort baseItemMaxHP { get; set; }

    public int MaxLevel { get; private set; }

    public uint DisPrice { get; private set; }

    public uint ChangeGrade { get; private set; }

    public int ModelType { get; private set; }

    public int setGroupId { get; private set; }

	public string ItemHistoryId { get; private set; }

    public string AtlasName { get; private set; }

    public string SpriteName { get; private set; }

    public uint ItemExp { get; private set; }

	public float fITEM_FIX_ATTACK_MIN { get; set; }

	public float fITEM_FIX_ATTACK_MAX { get; set; }

	public float prevITEM_FIX_DEFENSE { get; set; }

	public float fITEM_FIX_DEFENSE { get; set; }

	public float prevITEM_FIX_MAX_HP { get; set; }

	public float fITEM_FIX_MAX_HP { get; set; }

    public float itemValue { get; private set; }

	public bool  itemIsNew    { get; set; }
	public bool  itemIsLock   { get; set; }

	public float Cost_nextLevel { get; set; }


	/// <summary>
	/// Read from the table; this class only stores them.
	/// </summary>
	public uint m_unRandomOptionId { get; private set; }
	public int m_nOptionCount { get; private set; }

	public class ItemOptionData
	{
		public uint GroupIndex;
		public float OptionRate;
		public byte OptionAbliity;
		public float AbilityValueMin;
		public float AbilityValueMax;
	}

    /// <summary>
    /// Callback that Lock runs after the flag flips. LockAction is write-only, so the callback can
    /// be replaced but not read back.
    /// </summary>
    private System.Action<ItemData> m_kLockAction;
    public System.Action<ItemData> LockAction
    {
        set { m_kLockAction = value; }
    }
    /// <summary>
    /// Rebuilds m_dyOptionValue from scratch, so calling it again after m_randomOptions changes
    /// does not double-count. Options that share an affect code are summed: values 5 and 3 for one
    /// code give 8.
    /// </summary>
    public void OptionSetting()
    {
        m_dyOptionValue.Clear();

        eAffectCode addOp;
        for (int i = 0; i < m_randomOptions.Count; i++)
        {
            addOp = m_randomOptions[i].affectCode;
            
            if (m_dyOptionValue.ContainsKey(addOp))
            {
                m_dyOptionValue[addOp] += m_randomOptions[i].value;
            }
            else
            {
                m_dyOptionValue.Add(addOp, m_randomOptions[i].value);
            }
        }
    }
    //  보석 옵션 읽어서 더해주기 같은 옵션이면..
    public void JewelOptionSetting()
    {
        // Clears and rebuilds m_dyJewelOptionValue from every jewel in m_jewels, summing per
        // affect code the same way OptionSetting does. m_jewels must be non-null.
        m_dyJewelOptionValue.Clear();

        eAffectCode addOp;
        for (int l = 0, len = m_jewels.Length; l < len; l++)
        {
            // Null slots are empty sockets and add nothing.
            if (m_jewels[l] != null)
            {
                for (int i = 0, len1 = m_jewels[l].m_randomOptions.Count; i < len1; i++)
                {
                    addOp = m_jewels[l].m_randomOptions[i].affectCode;

                    if (m_dyJewelOptionValue.ContainsKey(addOp))
                    {
                        m_dyJewelOptionValue[addOp] += m_jewels[l].m_randomOptions[i].value;
                    }
                    else
                    {
                        m_dyJewelOptionValue.Add(addOp, m_jewels[l].m_randomOptions[i].value);
                    }
                }
            }
        }
    }
	// 아이템 정보 복사해주기
	// 고유 정보를 새로 만들어줌
	public ItemData CopyProp(uint itemCode)
	{
		// Reads everything from the catalog entry in ItemManager.m_dicItemdataByItemCode for this
		// item's ItemCode, so that code must be a key there. Attack, defense and HP ratios are
		// rolled again from that entry's ranges. Server id, level, exp, jewels and random options
		// stay at their defaults.
		ItemData copyItem = new ItemData ();
		copyItem.ItemCode = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].ItemCode;
		copyItem.ItemNameId = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].ItemNameId;
		copyItem.ItemHistoryId = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].ItemHistoryId;
		copyItem.ItemKind = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].ItemKind;
		copyItem.ItemTier = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].ItemTier;
		copyItem.ClassKind = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].ClassKind;
		copyItem.ModelType = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].ModelType;
		copyItem.ItemSubKind = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].ItemSubKind;
		copyItem.Grade = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].Grade;
		copyItem.ChangeGrade = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].ChangeGrade;
		copyItem.setGroupId = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].setGroupId;
		copyItem.MaxLevel = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].MaxLevel;
		copyItem.DisPrice = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].DisPrice;
		copyItem.ItemExp = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].ItemExp;
		copyItem.StackCount = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].StackCount;
		copyItem.PriceSell = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].PriceSell;

		copyItem.unItemAttack = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].unItemAttack;
		copyItem.baseItemAttack = unItemAttack;
		// 제작 시점에 공격력 비율을 정함.
		copyItem.strItemAttackMinRatio = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].strItemAttackMinRatio;
		copyItem.strItemAttackMaxRatio = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].strItemAttackMaxRatio;
		copyItem.itemAttackMinRatio = Random.Range (ItemManager.instance.m_dicItemdataByItemCode [ItemCode].itemAtkMinRatios [0], ItemManager.instance.m_dicItemdataByItemCode [ItemCode].itemAtkMinRatios [1]);
		copyItem.itemAttackMaxRatio = Random.Range (ItemManager.instance.m_dicItemdataByItemCode [ItemCode].itemAtkMaxRatios [0], ItemManager.instance.m_dicItemdataByItemCode [ItemCode].itemAtkMaxRatios [1]);

		copyItem.itemDefenseRatio = Random.Range (ItemManager.instance.m_dicItemdataByItemCode [ItemCode].itemDefRatios [0], ItemManager.instance.m_dicItemdataByItemCode [ItemCode].itemDefRatios [1]);

		copyItem.itemMaxHPRatio = Random.Range (ItemManager.instance.m_dicItemdataByItemCode [ItemCode].itemHPRatios [0], ItemManager.instance.m_dicItemdataByItemCode [ItemCode].itemHPRatios [1]);

		copyItem.fItemDefense = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].fItemDefense;
		copyItem.baseItemDefense = fItemDefense;

		copyItem.usItemMaxHP = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].usItemMaxHP;
		copyItem.baseItemMaxHP = usItemMaxHP;

		copyItem.m_unRandomOptionId = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].m_unRandomOptionId;
		copyItem.m_nOptionCount = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].m_nOptionCount;

		copyItem.SocketCount = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].SocketCount;

		copyItem.itemValue = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].itemValue;
		copyItem.AtlasName = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].AtlasName;
		copyItem.SpriteName = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].SpriteName;
		copyItem.ModelFileName = ItemManager.instance.m_dicItemdataByItemCode [ItemCode].ModelFileName;

		// Base options are added one by one, so copyItem gets its own list instead of sharing the
		// catalog entry's list object.
		for (int i = 0; i < ItemManager.instance.m_dicItemdataByItemCode [ItemCode].m_baseOptions.Count; i++) {
			copyItem.m_baseOptions.Add (ItemManager.instance.m_dicItemdataByItemCode [ItemCode].m_baseOptions [i]);
		}
		return copyItem;
	}

	public ItemData Clone()
	{
		// Rebuilds the item from the stored table row instead of copying fields. The ratios are
		// therefore rolled again, and instance state such as level, exp, jewels and options is not
		// carried over.
		ItemData result = new ItemData (m_nExcelIndex);
		return result;
	}

    public void Lock()
    {
        // XOR with true flips itemIsLock, so each call toggles it. With no callback registered,
        // the method returns early and the flag stays as it was.
        bool value = true;
        if (m_kLockAction == null)
        {
            return;
        }
        itemIsLock ^= value;
        m_kLockAction(this);
    }
}
