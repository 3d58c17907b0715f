/*
 * Builds lookup tables for item definitions and item level data, then answers item queries from
 * them. The instance getter creates the manager on first access and runs Initialize. Initialize
 * indexes CDataManager.ItemDatas by item code, then loads two Excel tables and keys their rows by
 * tgl and ctsg codes. GetTgl and GetCtsg pack item properties into those keys for the exp,
 * stone-count and upgrade lookups. TronTrailSection is a separate holder for a point, direction
 * and time.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;

public class ItemManager : BaseManager
{
    static ItemManager m_Instance;
    public Dictionary<uint, ItemData> m_dicItemdataByItemCode;

    Dictionary<uint, ItemLvUpgradeData> m_dicItemLvUpgradeDataByCtsg
        = new Dictionary<uint, ItemLvUpgradeData>();          
    
    #region INSTANCE

    public static ItemManager instance
    {
        get
        {
            // A manager object is created only when MainManager.instance exists; otherwise the
            // instance is built with new. Initialize runs on either path.
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                    m_Instance = CreateManager(typeof(ItemManager).Name).AddComponent<ItemManager>();
                else
                    m_Instance = new ItemManager();

                m_Instance.Initialize();
            }
            return m_Instance;
        }
    }

    #endregion //INSTANCE

    public Dictionary<int, ItemLvPriceData> ItemLvPriceByTgl { get; private set; }

    //! 아이템을 생성한다
    public ItemData GenerateItem(uint nItemCode)
    {
        // An unknown code throws KeyNotFoundException. The caller gets whatever CopyProp returns
        // for the stored definition.
        return m_dicItemdataByItemCode[nItemCode].CopyProp( nItemCode );
    }	

    public override void Initialize()
    {
        m_dicItemdataByItemCode = new Dictionary<uint, ItemData>();

        for (int nCnt = 0; nCnt < CDataManager.ItemDatas.Count; ++nCnt)
        {
            // Add throws ArgumentException if two definitions share an item code.
            m_dicItemdataByItemCode.Add(CDataManager.ItemDatas[nCnt].ItemCode, CDataManager.ItemDatas[nCnt]);
        }

        // Both tables are created before the Init calls below, which read their record counts and
        // build one data object per row index.
        CExcelData_ITEM_LV_PRICE_DATA.instance.Create();
        CExcelData_ITEM_LV_PRICE_DATA.instance.MEMORYTEXT_Create();

        CExcelData_ITEM_LV_UPGRADE_DATA.instance.Create();
        CExcelData_ITEM_LV_UPGRADE_DATA.instance.MEMORYTEXT_Create();

        ItemLvPriceByTgl = InitItemLvPriceByTgl();
        m_dicItemLvUpgradeDataByCtsg = InitItemLvUpgradeDataByCtsg();
    }

    public uint GetExp(ItemData itemData)
    {
        int tgl = GetTgl(itemData, itemData.m_lLevel);

        // Reads the row for the item's current level; a missing row throws KeyNotFoundException.
        return ItemLvPriceByTgl[tgl].Exp;
    }

    public int GetTgl(ItemData itemData, int nLevel)
    {
        // Packs the values into decimal places: tier 3, grade 2, level 15 gives 3215. Level must
        // stay below 100 and grade below 10, or keys overlap; tier 3, grade 1, level 115 also
        // gives 3215.
        return itemData.ItemTier * 1000 + (byte)itemData.Grade * 100 + nLevel;
    }

    public uint GetCtsg(ItemData itemData)
    {
        // Class 1, tier 3, sub kind 4, grade 2 gives 100000 + 3000 + 40 + 2 = 103042. Each part
        // keeps its own digits only while grade is below 10 and sub kind and tier are below 100.
        return (uint)itemData.ClassKind * 100000
            + (uint)itemData.ItemTier * 1000
            + (uint)itemData.ItemSubKind * 10
            + (byte)itemData.Grade;
    }

    public string GetNecessaryPromotionStoneName(ItemData itemData)
    {
        // The three stone codes here match those in GetPromotionStoneInInven, so changing one
        // mapping means changing the other. Sub kinds not listed give a question mark.
        switch (itemData.ItemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
            case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                return GenerateItem(90100).ItemNameId;
            case ItemData.eITEM_SUB_KIND.HELMET:
            case ItemData.eITEM_SUB_KIND.CHEST:
            case ItemData.eITEM_SUB_KIND.GLOVES:
            case ItemData.eITEM_SUB_KIND.PANTS:
            case ItemData.eITEM_SUB_KIND.SHOES:
                return GenerateItem(90101).ItemNameId;
            case ItemData.eITEM_SUB_KIND.NECKLACE:
            case ItemData.eITEM_SUB_KIND.RING:
            case ItemData.eITEM_SUB_KIND.EARRING:
                return GenerateItem(90102).ItemNameId;
            default:
                return "?";
        }
    }

    public int GetNeedPromotionStoneNumber(ItemData itemData)
    {
        // The stone count comes from the row at the item's maximum level, not its current level.
        return ItemLvPriceByTgl[GetTgl(itemData, itemData.MaxLevel)].MaterialCount;
    }

    public ItemData GetPromotionStoneInInven(ItemData itemData)
    {
        switch (itemData.ItemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
            case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                return InventoryManager.instance.GetInventoryItemByUnCode( 90100 );
            case ItemData.eITEM_SUB_KIND.HELMET:
            case ItemData.eITEM_SUB_KIND.CHEST:
            case ItemData.eITEM_SUB_KIND.GLOVES:
            case ItemData.eITEM_SUB_KIND.PANTS:
            case ItemData.eITEM_SUB_KIND.SHOES:
                return InventoryManager.instance.GetInventoryItemByUnCode( 90101 );
            case ItemData.eITEM_SUB_KIND.NECKLACE:
            case ItemData.eITEM_SUB_KIND.RING:
            case ItemData.eITEM_SUB_KIND.EARRING:
                return InventoryManager.instance.GetInventoryItemByUnCode( 90102 );
        }

        return null;
    }

    public float GetUpgradedValue(ItemData itemData, long nLevel)
    {
        uint itmeCTSG = GetCtsg(itemData);

        // Level 0 returns before the lookup, so a missing ctsg row cannot throw here.
        if (nLevel == 0)
        {
            return 0f;
        }
         
        // Scales linearly with level: MaxValue 50, MaxLevel 20 and level 8 give 50 / 20 * 8 = 20.
        return m_dicItemLvUpgradeDataByCtsg[itmeCTSG].MaxValue / (float)itemData.MaxLevel * nLevel;
    }

    public Color GetColorOfGrade(ItemData.eGRADE grade)
    {
        // Starts as the default Color with all channels zero, so a grade not listed returns
        // transparent black.
        Color color = new Color();

        switch (grade)
        {
            case ItemData.eGRADE.NONE:
                color = Color.white;
                break;

            case ItemData.eGRADE.MYTH:
                color = new Color(213f / 255f, 125f / 255f, 22f / 255f);
                break;

            case ItemData.eGRADE.LEGEND:
                color = new Color(213f / 255f, 45f / 255f, 23f / 255f);
                break;

            case ItemData.eGRADE.ANCIENT:
                color = new Color(177f / 255f, 1f / 255f, 235f / 255f);
                break;

            case ItemData.eGRADE.HERO:
                color = new Color(233f / 255f, 200f / 255f, 0f);
                break;

            case ItemData.eGRADE.RARE:
                color = new Color(0f, 90f / 255f, 1f);
                break;

            case ItemData.eGRADE.PREMIUM:
                color = new Color(50f / 255f, 210f / 255f, 2f / 255f);
                break;

            case ItemData.eGRADE.NORMAL:
                color = new Color(1f, 1f, 1f);
                break;
        }

        return color;
    }

    public string GetGradeText(ItemData.eGRADE grade)
    {
        // Uses the grade's byte value, so grade 3 looks up grade_3. A missing key returns a fixed
        // fallback string.
        string tid = "grade_" + (byte)grade;

        if (CDataManager.m_LocalText.ContainsKey(tid))
        {
            return CDataManager.m_LocalText[tid];
        }

        return "없음";
    }

    /// <summary>
    /// Listed grades get the same RGB as GetColorOfGrade. NONE and unlisted grades get opaque
    /// black, instead of white or transparent black.
    /// </summary>
    public Color GetGradeColorSprite(ItemData.eGRADE grade)
    {
        Color color;

        float r = 0f;
        float g = 0f;
        float b = 0f;

        switch (grade)
        {
            case ItemData.eGRADE.MYTH:
                r = 213f / 255f;
                g = 125f / 255f;
                b = 22f / 255f;
                break;

            case ItemData.eGRADE.LEGEND:
                r = 213f / 255f;
                g = 45f / 255f;
                b = 23f / 255f;
                break;

            case ItemData.eGRADE.ANCIENT:
                r = 177f / 255f;
                g = 1f / 255f;
                b = 235f / 255f;
                break;

            case ItemData.eGRADE.HERO:
                r = 233f / 255f;
                g = 200f / 255f;
                b = 0f;
                break;

            case ItemData.eGRADE.RARE:
                r = 0f;
                g = 90f / 255f;
                b = 1f;
                break;

            case ItemData.eGRADE.PREMIUM:
                r = 50f / 255f;
                g = 210f / 255f;
                b = 2f / 255f;
                break;

            case ItemData.eGRADE.NORMAL:
                r = 1f;
                g = 1f;
                b = 1f;
                break;
        }

        color = new Color(r, g, b, 1);

        return color;
    }

    public string strGetOptionSprite(eAffectCode eAffect)
    {
        switch (eAffect)
        {
            case eAffectCode.eITEM_ACCURACY:            return "ico_option_accuracy";     // 정확성 명중
            case eAffectCode.eHP_DRAIN_RATIO:           return "ico_option_blood";// 생명력 피 흡수(체력 회복)
            case eAffectCode.eITEM_CRITICAL_RATE:       return "ico_option_cri"; // 치명타
            case eAffectCode.eITEM_CRITICAL_POWER:      return "ico_option_damage";// 데미지
            case eAffectCode.eITEM_DODGE:               return "ico_option_evade";// 회피

            case eAffectCode.eITEM_DEBUFF_RESIST:       return "ico_option_resist";// 저해 관통 저항

            case eAffectCode.eATTACK_SPEED_UP_RATIO:    return"ico_option_speed";// 속도
        }
        
        // Affect codes outside the seven above return a question mark.
        return "?";
    }

    public void SetItemStat(ItemData item)
    {
        switch (item.ItemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
            case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                // Base attack is the mean of fixed min and max, truncated to uint: 10 and 15 give
                // 12.5, stored as 12.
                item.baseItemAttack = (uint)((item.fITEM_FIX_ATTACK_MIN + item.fITEM_FIX_ATTACK_MAX) / 2f);
                item.unItemAttack = item.baseItemAttack;
                break;

            case ItemData.eITEM_SUB_KIND.HELMET:
            case ItemData.eITEM_SUB_KIND.CHEST:
            case ItemData.eITEM_SUB_KIND.GLOVES:
            case ItemData.eITEM_SUB_KIND.PANTS:
            case ItemData.eITEM_SUB_KIND.SHOES:
                // Sub kinds not listed, such as accessories, skip the base stats and get only the
                // level adjustment below.
                item.baseItemDefense = (uint)item.fITEM_FIX_DEFENSE;
                item.fItemDefense = item.baseItemDefense;
                item.baseItemMaxHP = (ushort)item.fITEM_FIX_MAX_HP;
                item.usItemMaxHP = item.baseItemMaxHP;
                break;
        }

        // Runs after the base values are set, using the item's current level.
        InGameItemManager.instance.SetItemStatByLevel(item, item.m_lLevel, false);
    }

    Dictionary<int, ItemLvPriceData> InitItemLvPriceByTgl()
    {
        Dictionary<int, ItemLvPriceData> itemLvPriceByTgl = new Dictionary<int, ItemLvPriceData>();

        for (int nCnt = 0; nCnt < CExcelData_ITEM_LV_PRICE_DATA.instance.ITEM_LV_PRICE_DATABASE_nRecordCount; ++nCnt)
        {
            ItemLvPriceData itemLvPrice = new ItemLvPriceData(nCnt);

            // Each row index becomes a record keyed by its tgl; Add throws if two rows share a
            // key.
            itemLvPriceByTgl.Add((int)itemLvPrice.Tgl, itemLvPrice);
        }

        return itemLvPriceByTgl;
    }

    Dictionary<uint, ItemLvUpgradeData> InitItemLvUpgradeDataByCtsg()
    {
        Dictionary<uint, ItemLvUpgradeData> itemLvUpgradeDataByCtsg = new Dictionary<uint, ItemLvUpgradeData>();

        for (int nCnt = 0;  nCnt < CExcelData_ITEM_LV_UPGRADE_DATA.instance.ITEM_LV_UPGRADE_DATABASE_nRecordCount;  ++nCnt)
        {
            ItemLvUpgradeData itemLvUpgradeData = new ItemLvUpgradeData(nCnt);
         
            itemLvUpgradeDataByCtsg.Add(itemLvUpgradeData.Ctsg, itemLvUpgradeData);
        }

        return itemLvUpgradeDataByCtsg;
    }

}
/// <summary>
/// The two-argument constructor leaves upDir at zero.
/// </summary>
internal class TronTrailSection
{
    public Vector3 point;
    public Vector3 upDir;
    public float time;

    public TronTrailSection() { }

    public TronTrailSection(Vector3 p, float t)
    {
        this.point = p;
        this.time = t;
    }
}
