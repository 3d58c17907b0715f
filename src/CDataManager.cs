/*
 * Loads the game's spreadsheet tables at startup and turns them into lookups that the rest of the
 * game reads. Each CExcelData_* singleton first gets Create and MEMORYTEXT_Create, which fill the
 * row buffer that its getters read. After that, one of two things happens. Some loaders keep only
 * a "sequence index", a map from a record's code to its row number, so callers can read any column
 * of that row later. Other loaders build objects and group them by a column in dictionaries and
 * lists. Init runs the loaders in an order where each table buffer exists before any loader reads
 * it, and it builds everything only once. The properties and public fields at the end expose the
 * results.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class CDataManager
{
    /// <summary>
    /// Localized text by key. When a key appears more than once, the first row with that key keeps
    /// its text.
    /// </summary>
    public static Dictionary<string, string> m_LocalText = new Dictionary<string, string>();
    /// <summary>
    /// Item code to its row number in the ITEM_DATA table. It is rebuilt by
    /// LoadItemDataExcelSequence and can be replaced through dyItemDataSequenceIndex.
    /// </summary>
    private static Dictionary<uint, int> m_dyItemDataSequenceIndex = new Dictionary<uint, int>();
    private static Dictionary<uint, int> m_dyIconListSequenceIndex = new Dictionary<uint, int>();
    /// <summary>
    /// Item model index to its row in ITEM_MODEL_LIST. LoadItemModelListSequence assigns a new
    /// dictionary here rather than clearing this one, so a reference taken before a reload keeps
    /// the old contents.
    /// </summary>
    public static Dictionary<uint, int> m_dyItemModelListSequenceIndex = new Dictionary<uint, int>();
    private static Dictionary<uint, int> m_dyEffectListSequenceIndex = new Dictionary<uint, int>();
    /// <summary>
    /// Effect name to effect id. When a name repeats, the first row's id is kept, while
    /// m_dyEffectListSequenceIndex above still gets every id.
    /// </summary>
    private static Dictionary<string, uint> m_dyEffectListEffectID = new Dictionary<string, uint>();
    private static Dictionary<uint, int> m_dyItemMakeDataSequenceIndex = new Dictionary<uint, int>();
    private static Dictionary<uint, int> m_dyMapDataSequenceIndex = new Dictionary<uint, int>();
    /// <summary>
    /// Stage index to the event triggers of that stage, in table order.
    /// </summary>
    private static Dictionary<uint, List<EventTriggerData>> m_dyEventTriggerData = new Dictionary<uint, List<EventTriggerData>>();
    /// <summary>
    /// Affect index to its row in AFFECT_DATA. GetAffect reads this.
    /// </summary>
    public static Dictionary<int, int> m_dyAffectData = new Dictionary<int, int>();
    /// <summary>
    /// Affect display text keyed by the affect index cast through byte, so only its low 8 bits form
    /// the key: index 300 becomes code 44. The format dictionary on the next line uses the same
    /// key.
    /// </summary>
    public static Dictionary<eAffectCode, string> m_affectCodeNameDic = new Dictionary<eAffectCode, string>();
    public static Dictionary<eAffectCode, string> m_affectCodeValFormatDic = new Dictionary<eAffectCode, string>();
    private static Dictionary<int, SkillEnchantData> m_dyPresentSkillEnchantData = new Dictionary<int, SkillEnchantData>();
    /// <summary>
    /// Skill group to the skill codes of that group. GetSameSkillGroupFindExcelSequenceIndex
    /// searches these lists.
    /// </summary>
    private static Dictionary<int, List<int>> m_dySkillGroupSkillCodeList = new Dictionary<int, List<int>>();
    private static Dictionary<int, SoulStoneChargeData> m_dySoulStoneGradeSoulStoneChargeData = new Dictionary<int, SoulStoneChargeData>();
    private static List<ScenarioData> m_scenarioDatas = new List<ScenarioData>();
    private static List<TalkEventData> m_talkEventDatas = new List<TalkEventData>();
    /// <summary>
    /// Stays null until LoadMapData builds it. Row i of MAP_DATA becomes element i.
    /// </summary>
    private static List<MapData> m_mapDatas = null;
    /// <summary>
    /// MapData by stage index, sharing its objects with m_mapDatas.
    /// </summary>
    private static Dictionary<int, MapData> m_MapDataDic = new Dictionary<int, MapData>();
    /// <summary>
    /// Stays null until LoadItemData fills it with one ItemData per ITEM_DATA row.
    /// </summary>
    public static List<ItemData> m_itemDatas = null;
    /// <summary>
    /// Item option group index to all option rows of that group, in table order.
    /// </summary>
    public static Dictionary<uint, List<ItemData.ItemOptionData>> m_ItemOptionDataDic = new Dictionary<uint, List<ItemData.ItemOptionData>>();
    private static Dictionary<int, List<EventMapData>> m_dyEventMapDataList = new Dictionary<int, List<EventMapData>>();
    private static Dictionary<int, MapRewardInfoData> m_dyStageIndexMapRewardInfoData = new Dictionary<int, MapRewardInfoData>();
    private static Dictionary<int, RaidStateData> m_dyRaidStateList = new Dictionary<int, RaidStateData>();
    /// <summary>
    /// One entry per random box group, built from the first row of each run of that group's rows.
    /// </summary>
    public static Dictionary<int, RandomBoxInfo> m_RandomBoxInfo = new Dictionary<int, RandomBoxInfo>() ;
    /// <summary>
    /// NPC drop group index to every drop row of that group.
    /// </summary>
    public static Dictionary<int, List<NpcInfo.NpcDropData>> m_NpcDropDataDic = new Dictionary<int, List<NpcInfo.NpcDropData>>();
    /// <summary>
    /// Random box group index to every row of that group. m_RandomBoxInfo above keeps only the
    /// first row of each group.
    /// </summary>
    public static Dictionary<int, List<RandomBoxInfo>> m_RandomBoxDataDic = new Dictionary<int, List<RandomBoxInfo>>();
    /// <summary>
    /// Reward stage index to its row in REWARD_STAGE_INFO, filled by LoadChapterData.
    /// </summary>
    public static Dictionary<uint, int> RewardStageCodeDic = new Dictionary<uint, int>();
    public static List<ShopData> ShopLotteryData = new List<ShopData>();
    /// <summary>
    /// Has no initializer and stays null until InitShopDatas. It then groups every shop row by its
    /// Index.
    /// </summary>
    public static Dictionary<uint, List<ShopData>> ShopDataDic;
    /// <summary>
    /// Holds only the shop rows whose StatType is not NONE, grouped by Index. InitShopDatas
    /// replaces ShopDatas and ShopDataDic on each call but only adds to this dictionary.
    /// </summary>
    public static Dictionary<uint, List<ShopData>> ShopDataStatDic = new Dictionary<uint, List<ShopData>>();
    public static List<uint> ShopDataSavedIndex = new List<uint>();
    public static Dictionary<ItemData.eITEM_SUB_KIND, string> m_SubItemNameDic = new Dictionary<ItemData.eITEM_SUB_KIND, string>();
    /// <summary>
    /// Warrior equipment models by sub kind, filled by SetItemModelObjectData. Each list holds at
    /// most one model per ModelType.
    /// </summary>
    public static Dictionary<ItemData.eITEM_SUB_KIND, List<PlayerItemModel>> m_WarriorItemModelDic = new Dictionary<ItemData.eITEM_SUB_KIND, List<PlayerItemModel>>();
    public static Dictionary<ItemData.eITEM_SUB_KIND, List<PlayerItemModel>> m_MagicianItemModelDic = new Dictionary<ItemData.eITEM_SUB_KIND, List<PlayerItemModel>>();
    public static Dictionary<uint, PotionData> m_PotionDataDic = new Dictionary<uint, PotionData>();
    public static Dictionary<int, List<SetItemData>> setItemDatas { get; private set; }
    /// <summary>
    /// Points to the list most recently created in LoadItemOptionData. The same list object is also
    /// stored in m_ItemOptionDataDic.
    /// </summary>
    private static List<ItemData.ItemOptionData> itemOptionDataList { get; set; }
    private static List<NpcInfo.NpcDropData> npcDropList{ get; set; }
    /// <summary>
    /// Points to the random box list most recently created by LoadRandomBoxData.
    /// </summary>
    public static List<RandomBoxInfo> randBoxList { get; private set; }

    /// <summary>
    /// Stays null until LoadTipLoading runs. Because the null check guards the load, the tips are
    /// read once.
    /// </summary>
    public static List<string> m_TextLoadingTips = null;
    public static Dictionary<uint, TextData> TextDatas { get; private set;}
    public static List<RewardStageData> RewardStageDatas { get; private set; }
    public static List<ShopData> ShopDatas { get; private set; }
    /// <summary>
    /// Points to the warrior model list most recently created in SetItemModelObjectData.
    /// m_MModelList does the same for wizard lists.
    /// </summary>
    public static List<PlayerItemModel> m_WModelList { get; set; }
    public static List<PlayerItemModel> m_MModelList { get; set; }
    public static List<PopupShopData> m_PopupShopDatas = null;
    /// <summary>
    /// Set on the first Init. A later Init then takes the short path.
    /// </summary>
    private static bool m_bInit = false;

    /// <summary>
    /// The order matters. Sequence indexes and table buffers have to exist before the loaders that
    /// read them: map and item sequences come before map and item data, and random box info comes
    /// before random box data. Most loaders add to dictionaries they don't clear, so Init loads
    /// once; a later call (InitManagers runs again after the patch) loads only NpcManager's and
    /// ItemProductionManager's own.
    /// </summary>
    public static void Init()
    {
        if (m_bInit)
        {
            // NpcManager's tables and ItemProductionManager's recipes are the managers' own (each is
            // cleared first): a new manager loads them.
            NpcManager.instance.LoadExcelDataTable();
            LoadItemProductionData();
            return;
        }
        m_bInit = true;

        // Returns at once when text was loaded before, so it can also be called on its own before
        // Init.
        LoadLocalTextData();
        NpcManager.instance.LoadExcelDataTable();

        LoadItemDataExcelSequence();
        LoadIconListSequence();
        LoadItemModelListSequence();
        LoadEffectListExcelSequence();
        LoadMapDataExcelSequence();
        LoadEventTriggerData();
        LoadAffectDataExcelSequence();
        
        LoadScenarioData();
        LoadSetItemData();
        LoadSoulStoneChargeData();
        LoadTalkEvent();
        LoadMapData();
        LoadMapFactorData();
        // Reads the ITEM_DATA buffer created by LoadItemDataExcelSequence and builds one ItemData
        // per row.
        LoadItemData();
        LoadItemOptionData();
        LoadItemMakeDataExcelSequence();
        // Reads the ITEM_MAKE_DATA buffer, which LoadItemMakeDataExcelSequence on the line above
        // creates.
        LoadItemProductionData();

        LoadEventMapData();    
        LoadMapRewardInfo();
        LoadTextData();
        LoadRaidStateData();
        LoadRestrictionData();
        LoadShopData();
        LoadPotionData();
        LoadRandomBoxInfo();

        // LoadRandomBoxData does not create the RANDOMBOX_DATA buffer itself. It depends on
        // LoadRandomBoxInfo having created it.
        LoadRandomBoxData();
        LoadNpcDropData();
        LoadPvpInfo();
        LoadPvpWeeklyRewardInfo();
        // Splits the table that LoadPvpWeeklyRewardInfo just built, so it must come right after
        // it. A second run without a reload would find only PvP rows and leave the free fight list
        // empty.
        LoadFreeFightWeeklyRewardInfo();
        LoadChapterData();
        CinemaSceneManager.instance.InitCinemaData();
        // The buffers are created first, then InGameItemManager reads its level-up factors from
        // them.
        LoadItemLvUpFactorData();
        LoadTipLoading();
        LoadPopupShopData();
    }

    public static void LoadLocalTextData()
    {
        // Loads only while the dictionary is empty. Any later call keeps the existing text.
        if(m_LocalText.Count <= 0)
        {
            CExcelData_TEXT_LOCALIZING.instance.Create();
            CExcelData_TEXT_LOCALIZING.instance.MEMORYTEXT_Create();

            for(int i = 0; i < CExcelData_TEXT_LOCALIZING.instance.TEXT_DATABASE_nRecordCount; i++)
            {
                string key = CExcelData_TEXT_LOCALIZING.instance.TEXT_DATABASE_GetKEY(i);
                // Skips keys already present, so a repeated key in the table cannot throw.
                if(!m_LocalText.ContainsKey(key))
                {
                    m_LocalText.Add( key, CExcelData_TEXT_LOCALIZING.instance.TEXT_DATABASE_GetTEXT(i));
                }
            }
        }
    }

    private static void LoadItemDataExcelSequence()
    {
        CExcelData_ITEM_DATA.instance.Create();
        CExcelData_ITEM_DATA.instance.MEMORYTEXT_Create();

        // Clears the index before refilling it, so a reload leaves no stale codes behind.
        // Dictionary.Add still throws when one table holds an item code twice.
        m_dyItemDataSequenceIndex.Clear();

        int nSize = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_nRecordCount;
        for(int i = 0; i < nSize; ++i)
        {
            m_dyItemDataSequenceIndex.Add(CExcelData_ITEM_DATA.instance.ITEM_DATABASE_GetITEM_CODE(i), i);
        }
    }

    private static void LoadItemModelListSequence()
    {
        CExcelData_ITEM_MODEL_LIST.instance.Create();
        CExcelData_ITEM_MODEL_LIST.instance.MEMORYTEXT_Create();
        // Assigns a fresh dictionary instead of calling Clear. See the field comment on
        // m_dyItemModelListSequenceIndex.
        m_dyItemModelListSequenceIndex = new Dictionary<uint, int>();
        for (int i = 0; i < CExcelData_ITEM_MODEL_LIST.instance.ITEM_MODEL_LISTBASE_nRecordCount; i++ )
        {
            m_dyItemModelListSequenceIndex.Add(CExcelData_ITEM_MODEL_LIST.instance.ITEM_MODEL_LISTBASE_GetINDEX(i), i);
        }

    }

    private static void LoadIconListSequence()
    {
        CExcelData_ICON_LIST.instance.Create();
        CExcelData_ICON_LIST.instance.MEMORYTEXT_Create();

        m_dyIconListSequenceIndex.Clear();

        int nSize = CExcelData_ICON_LIST.instance.ICON_LISTBASE_nRecordCount;
        for (int i = 0; i < nSize; ++i)
        {
            m_dyIconListSequenceIndex.Add(CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetINDEX(i), i);
        }
    }


    private static void LoadAffectDataExcelSequence()
    {
        CExcelData_AFFECT_DATA.instance.Create();
        CExcelData_AFFECT_DATA.instance.MEMORYTEXT_Create();

        // Only the row index is cleared. The two text dictionaries are filled with Add and are not
        // cleared, so a second load of the same table would throw on the first repeated code.
        m_dyAffectData.Clear();

        int nSize = CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_nRecordCount;
        for (int i = 0; i < nSize; ++i)
        {
            m_dyAffectData.Add((int)CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetINDEX(i), i);
            // The (byte) cast keeps the low 8 bits of the index. For example, 260 becomes
            // eAffectCode 4.
            m_affectCodeNameDic.Add((eAffectCode)(byte)CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetINDEX(i), CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetUI_TEXT(i));
            m_affectCodeValFormatDic.Add((eAffectCode)(byte)CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetINDEX(i), CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetUI_VALUE(i));

        }
    }

    /// <summary>
    /// The setter replaces the whole dictionary. The next LoadItemDataExcelSequence clears whatever
    /// dictionary is current at that time.
    /// </summary>
    public static Dictionary<uint, int> dyItemDataSequenceIndex
    {
        get { return m_dyItemDataSequenceIndex; }
        set { m_dyItemDataSequenceIndex = value; }
    }

    private static void LoadEffectListExcelSequence()
    {
        CExcelData_EFFECT_LIST.instance.Create();
        CExcelData_EFFECT_LIST.instance.MEMORYTEXT_Create();

        m_dyEffectListSequenceIndex.Clear();
        // Both maps are rebuilt together so that ids and names come from the same load.
        m_dyEffectListEffectID.Clear();

        int nSize = CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_nRecordCount;
        for (int i = 0; i < nSize; ++i)
        {
            m_dyEffectListSequenceIndex.Add((uint)CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_ID(i), i);

            // The ContainsKey check keeps the first id for each name and skips the Add that would
            // throw on a repeated name.
            if (m_dyEffectListEffectID.ContainsKey(CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_NAME(i)) == false)
            {
                m_dyEffectListEffectID.Add(CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_NAME(i), (uint)CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_ID(i));
            }
        }
    }

    private static void LoadItemMakeDataExcelSequence()
    {
        CExcelData_ITEM_MAKE_DATA.instance.Create();
        CExcelData_ITEM_MAKE_DATA.instance.MEMORYTEXT_Create();
        m_dyItemMakeDataSequenceIndex.Clear();
        for (int i = 0; i < CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_nRecordCount; ++i)
        {
            // Recipe index to its row. LoadItemProductionData walks the same rows directly.
            m_dyItemMakeDataSequenceIndex.Add(CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetINDEX(i), i);
        }
    }

    /// <summary>
    /// Builds a new AffectData from the affect index's row each time it is called.
    /// </summary>
    public static AffectData GetAffect(int nAffectIndex)
    {
        // An index of 0 stands for no affect and yields null before any lookup.
        if (nAffectIndex == 0)
        {
            return null;
        }

        // An index that is not 0 and is not in the table throws KeyNotFoundException here.
        int nExcelSequenceIndex = CDataManager.m_dyAffectData[nAffectIndex];
        AffectData affectData = new AffectData(nExcelSequenceIndex);

        return affectData;
    }

    /// <summary>
    /// Runs on every Init, the first and the repeated one, so it starts by emptying
    /// ItemProductionManager's three lists before rebuilding them from ITEM_MAKE_DATA.
    /// </summary>
    private static void LoadItemProductionData()
    {
        ItemProductionManager.instance.proDuctionItemTotalItemList.Clear();
        ItemProductionManager.instance.proDuctionWeaponItemList.Clear();
        ItemProductionManager.instance.proDuctionDefenceItemList.Clear();

        for (int i = 0; i < CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_nRecordCount; ++i)
        {
            ProductionItemData productionItem = new ProductionItemData();

            productionItem.nExcelSequenceIndex = (int)CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetINDEX(i);
			
            // The made item's code is turned into an item record by ItemProductionManager, then
            // parsed into the ItemData that production shows. MAKE_ITEM_2 below goes through the
            // same path.
            blame_messages.ItemInfo itemInfo0 = ItemProductionManager.instance.GetLocalItemInfo((int)CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetMAKE_ITEM(i));
            ItemData itemData0 = NetworkManager.instance.ParseItemInfo(itemInfo0);
            productionItem.itemData0 = itemData0;

            blame_messages.ItemInfo itemInfo1 = ItemProductionManager.instance.GetLocalItemInfo((int)CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetMAKE_ITEM_2(i));
            ItemData itemData1 = NetworkManager.instance.ParseItemInfo(itemInfo1);
            productionItem.itemData1 = itemData1;

            productionItem.eItemKind = (ItemData.eITEM_SUB_KIND)CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetITEM_SUBKIND(i);
			productionItem.nPrice = (int)CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetMAKE_PRICE(i);

            ProductionMaterialItemData materialItemData = new ProductionMaterialItemData();
            // Each material cell holds a code and a needed count. Element 0 of the parts
            // GetDataValue returns for ',' is the item code and element 1 is the count: "1001,5"
            // gives code 1001, need 5. A cell with fewer than two parts throws
            // IndexOutOfRangeException, and a part that is not a number throws FormatException.
            string[] stArr = UtilManager.instance.GetDataValue(CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetMATERIAL_ITME_1(i), ",");
            materialItemData.nItemCode = int.Parse(stArr[0]);
            materialItemData.nItemNeedCount = int.Parse(stArr[1]);
            productionItem.materialItemList.Add(materialItemData);

            // A new object is needed for each material, because the list stores references.
            materialItemData = new ProductionMaterialItemData();
            stArr = UtilManager.instance.GetDataValue(CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetMATERIAL_ITME_2(i), ",");
            materialItemData.nItemCode = int.Parse(stArr[0]);
            materialItemData.nItemNeedCount = int.Parse(stArr[1]);
            productionItem.materialItemList.Add(materialItemData);

            materialItemData = new ProductionMaterialItemData();
            stArr = UtilManager.instance.GetDataValue(CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetMATERIAL_ITME_3(i), ",");
            materialItemData.nItemCode = int.Parse(stArr[0]);
            materialItemData.nItemNeedCount = int.Parse(stArr[1]);
            productionItem.materialItemList.Add(materialItemData);

            // Only the left and right hand sub kinds go to the weapon list. The five armour kinds
            // and any other sub kind fall through to default and go to the defence list.
            switch ((ItemData.eITEM_SUB_KIND)CExcelData_ITEM_MAKE_DATA.instance.ITEM_MAKE_DATABASE_GetITEM_SUBKIND(i))
            {
                case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
                    ItemProductionManager.instance.AddWeaponItem(productionItem);
                    break;
                case ItemData.eITEM_SUB_KIND.HELMET:
                case ItemData.eITEM_SUB_KIND.GLOVES:
                case ItemData.eITEM_SUB_KIND.PANTS:
                case ItemData.eITEM_SUB_KIND.CHEST:
                case ItemData.eITEM_SUB_KIND.SHOES:
                default:
                    ItemProductionManager.instance.AddDefenceItem(productionItem);
                    break;
            }
            // Every recipe also goes into the total list, whichever list it joined above.
            ItemProductionManager.instance.AddTotalItem(productionItem);
        }
    }

    /// <summary>
    /// Groups option rows by GROUP_INDEX. The dictionary is not cleared, so rows from another load
    /// would be added to the existing groups.
    /// </summary>
    private static void LoadItemOptionData()
    {
        uint groupIndex = 0;
        //CExcelData_ITEM_OPTION_DATA 클래스 인스턴스 생성, 버퍼생성
        CExcelData_ITEM_OPTION_DATA.instance.Create();
        //읽어들인 파일 메모리에 Text 형식으로 저장된 아이템 옵션 데이타.
        CExcelData_ITEM_OPTION_DATA.instance.MEMORYTEXT_Create();
        for (int i = 0; i < CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_nRecordCount; ++i)
        {
            groupIndex = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_GetGROUP_INDEX(i);

            // The first row of a group creates its list. Later rows of that group, even ones that
            // are not adjacent, find the list through the dictionary.
            if (m_ItemOptionDataDic.ContainsKey(groupIndex) == false)
            {
                itemOptionDataList = new List<ItemData.ItemOptionData>() ;
                m_ItemOptionDataDic.Add(groupIndex, itemOptionDataList);
            }

            ItemData.ItemOptionData itemOptionData = new ItemData.ItemOptionData();
            itemOptionData.GroupIndex = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_GetGROUP_INDEX(i);
            itemOptionData.OptionRate = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_GetOPTION_RATE(i);
            itemOptionData.OptionAbliity = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_GetOPTION_ABILITY(i);
            itemOptionData.AbilityValueMin = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_GetABILITY_VALUE_MIN(i);
            itemOptionData.AbilityValueMax = CExcelData_ITEM_OPTION_DATA.instance.ITEM_OPTION_DATABASE_GetABILITY_VALUE_MAX(i);

            m_ItemOptionDataDic[groupIndex].Add(itemOptionData);

        }
    }

    private static void LoadMapDataExcelSequence()
    {
        CExcelData_MAP_DATA.instance.Create();
        CExcelData_MAP_DATA.instance.MEMORYTEXT_Create();

        m_dyMapDataSequenceIndex.Clear();

        int nSize = CExcelData_MAP_DATA.instance.MAP_DATABASE_nRecordCount;
        for (int i = 0; i < nSize; ++i)
        {
            // Stage index to its row in MAP_DATA. LoadMapData and GetSpawnBinFile depend on this
            // table's buffer.
            m_dyMapDataSequenceIndex.Add(CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_INDEX(i), i);
        }
    }

    /// <summary>
    /// Looks up the stage's MAP_DATA row and returns its SPAWN_BIN_FILE column. A stage that is not
    /// in the table throws KeyNotFoundException.
    /// </summary>
    public static string GetSpawnBinFile(uint p_unStageIndex)
    {
        return CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSPAWN_BIN_FILE(CDataManager.m_dyMapDataSequenceIndex[p_unStageIndex]);
    }

    public static Dictionary<uint, int> dyMapDataSequenceIndex
    {
        get { return m_dyMapDataSequenceIndex; }
        set { m_dyMapDataSequenceIndex = value; }
    }

    private static void LoadEventTriggerData()
    {
        CExcelData_EVENT_TRIGGER.instance.Create();
        CExcelData_EVENT_TRIGGER.instance.MEMORYTEXT_Create();

        m_dyEventTriggerData.Clear();

        int nSize = CExcelData_EVENT_TRIGGER.instance.EVENT_TRIGGERBASE_nRecordCount;
        for (int i = 0; i < nSize; ++i)
        {
            EventTriggerData eventTriggerData = new EventTriggerData(i);

            // Rows are grouped by their StageIndex, and each stage's list keeps table order.
            if (m_dyEventTriggerData.ContainsKey(eventTriggerData.StageIndex))
            {
                m_dyEventTriggerData[eventTriggerData.StageIndex].Add(eventTriggerData);
            }
            else
            {
                m_dyEventTriggerData.Add(eventTriggerData.StageIndex, new List<EventTriggerData>());
                m_dyEventTriggerData[eventTriggerData.StageIndex].Add(eventTriggerData);
            }
        }
    }

    public static Dictionary<uint, List<EventTriggerData>> dyEventTriggerData
    {
        get { return m_dyEventTriggerData; }
        set { m_dyEventTriggerData = value; }
    }

    /// <summary>
    /// Reads the NEXT_LV_SKILL code from the given SKILL_ENCHANT_DATA row and reports whether that
    /// code is one of the skill codes listed for the group. A group that is not in the dictionary
    /// throws KeyNotFoundException.
    /// </summary>
    public static bool GetSameSkillGroupFindExcelSequenceIndex(int p_nSkillGroup, int p_nSkillEnchantExcelSequenceIndex)
    {
        int nCnt = m_dySkillGroupSkillCodeList[p_nSkillGroup].Count;
        int nNextLvSkillCode = (int)CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetNEXT_LV_SKILL(p_nSkillEnchantExcelSequenceIndex);

        for (int i = 0; i < nCnt; ++i)
        {
            if (nNextLvSkillCode == m_dySkillGroupSkillCodeList[p_nSkillGroup][i])
            {
                return true;
            }
        }

        return false;
    }

    public static Dictionary<int, SkillEnchantData> dyPresentSkillEnchantData
    {
        get { return m_dyPresentSkillEnchantData; }
    }

    private static void LoadSetItemData()
    {
        CExcelData_SET_ITEM_DATA.instance.Create();
        CExcelData_SET_ITEM_DATA.instance.MEMORYTEXT_Create();

        // A new dictionary on each load, so a reload cannot mix in old sets.
        setItemDatas = new Dictionary<int, List<SetItemData>>();

        int nSize = CExcelData_SET_ITEM_DATA.instance.SET_ITEM_DATABASE_nRecordCount;
        for (int i = 0; i < nSize; ++i)
        {
            SetItemData setItemData = new SetItemData(i);

            // Every row carries its set index, and all rows of one set end up together in one
            // list, in table order.
            if (setItemDatas.ContainsKey(setItemData.setIndex) == false)
            {
                setItemDatas.Add(setItemData.setIndex, new List<SetItemData>());
            }
            setItemDatas[setItemData.setIndex].Add(setItemData);
        }
    }

    private static void LoadSoulStoneChargeData()
    {
    }

    public static Dictionary<int, SoulStoneChargeData> dySoulStoneGradeSoulStoneChargeData
    {
        get { return m_dySoulStoneGradeSoulStoneChargeData; }
        set { m_dySoulStoneGradeSoulStoneChargeData = value; }
    }

    private static void LoadScenarioData()
    {
        CExcelData_SCENARIO_DATA.instance.Create();
        CExcelData_SCENARIO_DATA.instance.MEMORYTEXT_Create();

        m_scenarioDatas.Clear();
        // Builds one ScenarioData per row, copying its columns and casting the numeric ones to int
        // and to the condition enum.
        for (int i = 0; i < CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_nRecordCount; ++i)
        {
            ScenarioData data = new ScenarioData();
            data.ScenarioIndex = (int)CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetSCENARIO_INDEX(i);
            data.ScenarioName = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetSCENARIO_NAME(i);
            data.ScenarioInfo = CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetSCENARIO_INFO(i);
            data.ConditionType = (ScenarioData.eCONDITION_TYPE)CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetCONDITION_TYPE(i);
            data.ScenarioStage = (int)CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetSCENARIO_STAGE(i);
            data.StartTalkEvent = (int)CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetSTART_TALK_EVENT(i);
            data.EndTalkEvent = (int)CExcelData_SCENARIO_DATA.instance.SCENARIO_DATABASE_GetEND_TALK_EVENT(i);
            m_scenarioDatas.Add(data);
        }
    }

    private static void LoadTalkEvent()
    {
        CExcelData_TALK_EVENT.instance.Create();
        CExcelData_TALK_EVENT.instance.MEMORYTEXT_Create();

        m_talkEventDatas.Clear();

        int nSize = CExcelData_TALK_EVENT.instance.TALK_EVENTBASE_nRecordCount;

        for (int i = 0; i < nSize; ++i)
        {
            TalkEventData talkEventData = new TalkEventData(i);
            m_talkEventDatas.Add(talkEventData);
        }
    }

    private static void LoadMapData()
    {
        // Makes a new list but adds to m_MapDataDic without clearing it. A stage index that
        // appears twice throws on Add.
        m_mapDatas = new List<MapData>();
        int nSize = CExcelData_MAP_DATA.instance.MAP_DATABASE_nRecordCount;

        for(int i = 0; i < nSize; ++i)
        {
            MapData mapData = new MapData(i);
            m_mapDatas.Add(mapData);

            // The element just added sits at position i, because the list started empty and gets
            // one element per row.
            m_MapDataDic.Add(m_mapDatas[i].StageIndex, m_mapDatas[i]);
        }
    }

    /// <summary>
    /// Only creates the MAP_FACTOR_DATA buffer. Whoever needs map factors reads them from the
    /// table's getters.
    /// </summary>
    private static void LoadMapFactorData()
    {
        CExcelData_MAP_FACTOR_DATA.instance.Create();
        CExcelData_MAP_FACTOR_DATA.instance.MEMORYTEXT_Create();
    }

    /// <summary>
    /// Returns false when the class's list for this sub kind already holds a model with the same
    /// ModelType. Class kinds other than warrior and wizard always return true. The list for the
    /// sub kind must already exist, which SetItemModelObjectData makes sure of before calling.
    /// </summary>
    private static bool CanInsertModelDic(ItemData item)
    {

        switch (item.ClassKind)
        {
            case ItemData.CLASS_KIND.eWARRIOR:
                for (int i = 0; i < m_WarriorItemModelDic[item.ItemSubKind].Count; i++)
                {
                    if (m_WarriorItemModelDic[item.ItemSubKind][i].ModelType == item.ModelType)
                    {
                        return false;
                    }
                }
                break;

            case ItemData.CLASS_KIND.eWIZARD:
                for (int i = 0; i < m_MagicianItemModelDic[item.ItemSubKind].Count; i++)
                {
                    if (m_MagicianItemModelDic[item.ItemSubKind][i].ModelType == item.ModelType)
                    {
                        return false;
                    }
                }
                break;
        }
        return true;
    }

    public static void SetItemModelObjectData(ItemData item, eCharacter jobType, Transform parent)
    {
        // A ModelType of 0 means the item has no model, so nothing is recorded.
        if (item.ModelType == 0)
        {
            //Exit. OBJ_NONE : 0
            return;
        }

        switch (jobType)
        {
            case eCharacter.eWarrior:
                // An item is recorded only when its ClassKind matches the requested job. A wizard
                // item passed with eWarrior is skipped.
                if (item.ClassKind == ItemData.CLASS_KIND.eWARRIOR)
                {
                    //Make Empty List
                    if (!m_WarriorItemModelDic.ContainsKey(item.ItemSubKind))
                    {
                        m_WModelList = new List<PlayerItemModel>();
                        m_WarriorItemModelDic.Add(item.ItemSubKind, m_WModelList);
                    }

                    // Skipping repeated ModelTypes keeps one entry per model in each sub kind
                    // list.
                    if (CanInsertModelDic(item))
                    {
                        PlayerItemModel ItemObj = new PlayerItemModel { ModelType = item.ModelType, ModelObjPath = item.ModelFileName };
                        m_WarriorItemModelDic[item.ItemSubKind].Add(ItemObj);
                    }
                }

                break;

            case eCharacter.eWizard:
                if (item.ClassKind == ItemData.CLASS_KIND.eWIZARD)
                {
                    //Make Empty List
                    if (!m_MagicianItemModelDic.ContainsKey(item.ItemSubKind))
                    {
                        // The wizard branch mirrors the warrior one, but uses
                        // m_MagicianItemModelDic and m_MModelList.
                        m_MModelList = new List<PlayerItemModel>();
                        m_MagicianItemModelDic.Add(item.ItemSubKind, m_MModelList);
                    }

                    if (CanInsertModelDic(item))
                    {
                        PlayerItemModel Item = new PlayerItemModel { ModelType = item.ModelType, ModelObjPath = item.ModelFileName };
                        m_MagicianItemModelDic[item.ItemSubKind].Add(Item);
                    }
                }
                break;
        }
    }

    private static void LoadItemData()
    {
        m_itemDatas = new List<ItemData>();
        int nSize = CExcelData_ITEM_DATA.instance.ITEM_DATABASE_nRecordCount;

        for (int i = 0; i < nSize; ++i)
        {
            ItemData itemData = new ItemData(i);
            m_itemDatas.Add(itemData);
        }
        // Walks the sub kind values 1 through 9. Only the kinds named in the cases get a display
        // name, and ContainsKey keeps a name from being added twice.
        for (int i = 1; i < 10; i++)
        {
            if (m_SubItemNameDic.ContainsKey((ItemData.eITEM_SUB_KIND)i) == false)
            {
                switch ((ItemData.eITEM_SUB_KIND)i)
                {
                    case ItemData.eITEM_SUB_KIND.HELMET:
                        m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "頭盔");//"Helmet");
                        break;
                    case ItemData.eITEM_SUB_KIND.CHEST:
                        m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "上裝");//"Chest");
                        break;
                    case ItemData.eITEM_SUB_KIND.GLOVES:
                        m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "手套");//"Gloves");
                        break;
                    case ItemData.eITEM_SUB_KIND.PANTS:
                        m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "下裝");//"Pants");
                        break;
                    case ItemData.eITEM_SUB_KIND.SHOES:
                        m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "鞋子");//"Shoes");
                        break;
                    case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
                        m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "武器");//"Weapon");
                        break;
                    case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                        m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "輔助武器");//"SubWeapon");
                        break;
                    case ItemData.eITEM_SUB_KIND.NECKLACE:
                        m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "bravinix : 목걸이");//"Necklace");
                        break;
                    case ItemData.eITEM_SUB_KIND.RING:
                        m_SubItemNameDic.Add((ItemData.eITEM_SUB_KIND)i, "bravinix : 반지");//"Ring");
                        break;
                }

            }
        }
    }

    private static void LoadEventMapData()
    {
        CExcelData_EVENT_MAP_DATA.instance.Create();
        CExcelData_EVENT_MAP_DATA.instance.MEMORYTEXT_Create();

        m_dyEventMapDataList.Clear();
        // weekType holds the previous row's week type, so the dictionary is checked only when the
        // week type changes. A week type that comes back later still adds to its existing list:
        // week types 1, 1, 2, 1 give list 1 rows 0, 1 and 3, and list 2 row 2.
        int weekType = -1;
        int nSize = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_nRecordCount;
        for (int i = 0; i < nSize; ++i)
        {
            int nWeekType = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetWEEK_TYPE(i);

            if(weekType != nWeekType)
            {
                weekType = nWeekType;
                if(m_dyEventMapDataList.ContainsKey(nWeekType) == false)
                {
                    List<EventMapData> eventMapData = new List<EventMapData>();
                    m_dyEventMapDataList.Add(nWeekType, eventMapData);
                }
            }

            EventMapData eventData = new EventMapData();

            // The week type is passed through WeekTypeSetting instead of being assigned as a plain
            // field.
            eventData.WeekTypeSetting(nWeekType);
            eventData.strStageName = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetSTAGE_NAME(i);
            eventData.nDifficulty = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetDIFFICULTY(i);
            eventData.nFreeTryCount = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetFREE_TRY_COUNT(i);
            eventData.nReentryPrice = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetREENTRY_PRICE(i);
            eventData.nDifferentReentryPrice = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetDIFFERENT_REENTRY_PRICE(i);
            eventData.nStartStageIndex = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetSTART_STAGE_INDEX(i);
            eventData.strRewardGroup = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetREWARD_GROUP(i);
            eventData.RewardCount = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetREWARD_COUNT(i);
            eventData.nOptmalAtt = (int)CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetOPTIMAL_ATT(i);
            eventData.nOptimalHP = (int)CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetOPTIMAL_HP(i);
            eventData.strDescription = CExcelData_EVENT_MAP_DATA.instance.EVENT_MAP_DATABASE_GetDESCRIPTION(i);

            m_dyEventMapDataList[nWeekType].Add(eventData);
        }
    }

    public static Dictionary<int, List<EventMapData>> dyEventMapDataList
    {
        get { return m_dyEventMapDataList; }
    }
    private static void LoadMapRewardInfo()
    {
        CExcelData_MAP_REWARD_INFO.instance.Create();
        CExcelData_MAP_REWARD_INFO.instance.MEMORYTEXT_Create();

        m_dyStageIndexMapRewardInfoData.Clear();

        // The rows of one stage make one entry, one list item per row in table order.
        for (int i = 0; i < CExcelData_MAP_REWARD_INFO.instance.MAP_REWARD_INFOBASE_nRecordCount; ++i)
        {
            int nStageIndex = CExcelData_MAP_REWARD_INFO.instance.MAP_REWARD_INFOBASE_GetSTAGE_INDEX(i);
            if (m_dyStageIndexMapRewardInfoData.ContainsKey(nStageIndex) == false)
            {
                m_dyStageIndexMapRewardInfoData.Add(nStageIndex, new MapRewardInfoData());
            }

            // The three lists run in parallel. Position k in each one comes from the stage's k-th
            // row.
            MapRewardInfoData rewardInfo = m_dyStageIndexMapRewardInfoData[nStageIndex];
            rewardInfo.strAtlasName.Add(CExcelData_MAP_REWARD_INFO.instance.MAP_REWARD_INFOBASE_GetATLAS_NAME(i));
            rewardInfo.strSpriteName.Add(CExcelData_MAP_REWARD_INFO.instance.MAP_REWARD_INFOBASE_GetSPRITE_NAME(i));
            rewardInfo.strDescription.Add(CExcelData_MAP_REWARD_INFO.instance.MAP_REWARD_INFOBASE_GetDESCRIPTION(i));
        }
    }

    private static void LoadRaidStateData()
    {
        CExcelData_RAID_STATE_DATA.instance.Create();
        CExcelData_RAID_STATE_DATA.instance.MEMORYTEXT_Create();

        m_dyRaidStateList.Clear();

        int nSize = CExcelData_RAID_STATE_DATA.instance.RAID_STATE_DATABASE_nRecordCount;
        for (int i = 0; i < nSize; ++i)
        {
            RaidStateData raidStateData = new RaidStateData();

            raidStateData.m_iNpcIndex = CExcelData_RAID_STATE_DATA.instance.RAID_STATE_DATABASE_GetINDEX(i) ;
            raidStateData.m_iGroggySkill = CExcelData_RAID_STATE_DATA.instance.RAID_STATE_DATABASE_GetGROGGY_SKILL(i);
            raidStateData.m_iFurySkill = CExcelData_RAID_STATE_DATA.instance.RAID_STATE_DATABASE_GetFURY_SKILL(i);
            raidStateData.m_iConditionMax = CExcelData_RAID_STATE_DATA.instance.RAID_STATE_DATABASE_GetCONDITION_MAX(i);
            raidStateData.m_iGroggyTime = CExcelData_RAID_STATE_DATA.instance.RAID_STATE_DATABASE_GetGROOGY_TIME(i);

            // Keyed by the NPC index in the INDEX column. Two rows for the same NPC make Add
            // throw.
            m_dyRaidStateList.Add(raidStateData.m_iNpcIndex, raidStateData);
        }
    }
    public static Dictionary<int, RaidStateData>  dyRaidStateData
    {
        get { return m_dyRaidStateList; }
    }
    /// <summary>
    /// Does nothing, so TextDatas stays unset. Localized text comes from LoadLocalTextData.
    /// </summary>
    private static void LoadTextData()
    {
    }



    /// <summary>
    /// Only creates the RESTRICTION_DATA buffer, for readers of the table's getters.
    /// </summary>
    private static void LoadRestrictionData()
    {
        CExcelData_RESTRICTION_DATA.instance.Create();
        CExcelData_RESTRICTION_DATA.instance.MEMORYTEXT_Create();
    }

    /// <summary>
    /// Scans ShopDatas in table order and returns the first row with the given Index, or null when
    /// none matches. Before any shop load, ShopDatas is null and the scan throws
    /// NullReferenceException.
    /// </summary>
    public static ShopData GetShopDataByIndex(uint code)
    {
        for (int i = 0; i < ShopDatas.Count; i++)
        {
            if (ShopDatas[i].Index == code)
            {
                return ShopDatas[i];
            }
        }
        return null;
    }

    public static void LoadShopData()
    {
        CExcelData_SHOP_DATA.instance.Create();
        CExcelData_SHOP_DATA.instance.MEMORYTEXT_Create();

        // Public so that shop data can be rebuilt from the buffer that was just created.
        InitShopDatas();
    }

    public static void InitShopDatas()
    {
        uint prevIndex = CExcelData_SHOP_DATA.instance.SHOP_DATABASE_GetINDEX(0);

        ShopDatas = null;
        ShopDataDic = null;

        // New collections replace the old ones, so callers holding the previous list or dictionary
        // keep the old data.
        ShopDatas = new List<ShopData>();
        ShopDataDic = new Dictionary<uint, List<ShopData>>();

        ShopDatas.Clear();
        ShopDataDic.Clear();

        for (int i = 0; i < CExcelData_SHOP_DATA.instance.SHOP_DATABASE_nRecordCount; i++)
        {
            // Added in row order, so ShopDatas[i] is row i. The index lookups below depend on
            // that.
            ShopDatas.Add(new ShopData(i));

            // Rows with a StatType other than NONE are also recorded in ShopDataStatDic under
            // their Index.
            if (ShopDatas[i].StatType != ShopData.eSTAT_TYPE.NONE)
            {
                prevIndex = ShopDatas[i].Index;
                SetShopDataDic(ShopDatas[i].Index, ShopDatas[i]);
            }

            // Every row, with or without a stat, is grouped by Index in ShopDataDic.
            if (!ShopDataDic.ContainsKey(ShopDatas[i].Index))
            {
                ShopDataDic.Add(ShopDatas[i].Index, new List<ShopData>());
            }

            ShopDataDic[ShopDatas[i].Index].Add(ShopDatas[i]);
        }
    }

    private static void LoadPotionData()
    {
        CExcelData_POTION_DATA.instance.Create();
        CExcelData_POTION_DATA.instance.MEMORYTEXT_Create();
        for (int i = 0; i < CExcelData_POTION_DATA.instance.POTION_DATABASE_nRecordCount; i++)
        {
            PotionData data = new PotionData(i);
            // Keyed by PotionCode. A repeated code throws, and the dictionary is not cleared
            // before loading.
            m_PotionDataDic.Add(data.PotionCode, data);
        }
    }

    private static void SetShopDataDic(uint index, ShopData sdata)
    {
        if (!ShopDataStatDic.ContainsKey(index))
        {
            ShopDataStatDic.Add(index, new List<ShopData>());
        }
        ShopDataStatDic[index].Add(sdata);
    }
    private static void LoadNpcDropData()
    {
        CExcelData_NPC_DROP_DATA.instance.Create();
        CExcelData_NPC_DROP_DATA.instance.MEMORYTEXT_Create();

        int groupIndex = 0;
        string[] stArray;

        for (int i = 0; i < CExcelData_NPC_DROP_DATA.instance.NPC_DROP_DATABASE_nRecordCount; i++)
        {
            // The group index comes from INDEX_GROUP, and every row of a group is added to that
            // group's list.
            groupIndex = (int)CExcelData_NPC_DROP_DATA.instance.NPC_DROP_DATABASE_GetINDEX_GROUP(i);

            if (m_NpcDropDataDic.ContainsKey(groupIndex) == false)
            {
                npcDropList = new List<NpcInfo.NpcDropData>();
                m_NpcDropDataDic.Add(groupIndex, npcDropList);
            }

            NpcInfo.NpcDropData npcRandBoxData = new NpcInfo.NpcDropData();

            npcRandBoxData.IndexGroup = groupIndex;
            npcRandBoxData.DropRate = CExcelData_NPC_DROP_DATA.instance.NPC_DROP_DATABASE_GetDROP_RATE(i);
            npcRandBoxData.DropType = (eDROP_TYPE)CExcelData_NPC_DROP_DATA.instance.NPC_DROP_DATABASE_GetDROP_TYPE(i);
            npcRandBoxData.DropRewardGroupID = CExcelData_NPC_DROP_DATA.instance.NPC_DROP_DATABASE_GetDROP_REWARD_GROUP_ID(i);
            // The VALUE_COUNT cell holds a minimum and a maximum. Element 0 of its ','-separated
            // parts is the minimum and element 1 the maximum: "1,3" gives min 1, max 3.
            stArray = UtilManager.instance.GetDataValue(CExcelData_NPC_DROP_DATA.instance.NPC_DROP_DATABASE_GetVALUE_COUNT(i), ",");
            npcRandBoxData.ValueCnt_Min = int.Parse(stArray[0]);
            npcRandBoxData.ValueCnt_Max = int.Parse(stArray[1]);


            m_NpcDropDataDic[npcRandBoxData.IndexGroup].Add(npcRandBoxData);
        }
    }

    private static void LoadRandomBoxData()
    {
        int groupIndex = 0;
        // Reads the RANDOMBOX_DATA buffer that LoadRandomBoxInfo created. Unlike that method, it
        // keeps every row of each group.
        for (int i = 0; i < CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_nRecordCount; i++)
        {
            groupIndex = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetINDEX_GROUP(i);

            if (m_RandomBoxDataDic.ContainsKey(groupIndex) == false)
            {
                randBoxList = new List<RandomBoxInfo>();
                m_RandomBoxDataDic.Add(groupIndex, randBoxList);
            }

            RandomBoxInfo randBoxData = new RandomBoxInfo();

            randBoxData.slotRate = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetSLOT_RATE(i);
            randBoxData.itemType = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetITEM_TYPE(i);
            randBoxData.itemTier = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetITEM_TIER(i);
            randBoxData.itemGrade = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetITEM_GRADE(i);
            randBoxData.limitStage = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetLIMIT_STAGE(i);
            randBoxData.boxName = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetBOX_NAME(i);
            m_RandomBoxDataDic[groupIndex].Add(randBoxData);
        }
    }                                                                                            

    private static void LoadRandomBoxInfo()
    {
        CExcelData_RANDOMBOX_DATA.instance.Create();
        CExcelData_RANDOMBOX_DATA.instance.MEMORYTEXT_Create();
        int groupIndex = 0;
        // prevGroupIndex starts at 0, so rows whose group is 0 at the start of the table never
        // count as a change and add no entry.
        int prevGroupIndex = 0;
        for (int i = 0; i < CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_nRecordCount; i++)
        {
            RandomBoxInfo randBoxData = new RandomBoxInfo();
            groupIndex = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetINDEX_GROUP(i);

            // Only the first row of each run of one group makes an entry. Groups 5, 5, 7 give
            // entries for 5 (row 0) and 7 (row 2). A group that shows up again after another group
            // would make Add throw.
            if (groupIndex != prevGroupIndex)
            {
                randBoxData.index_group = prevGroupIndex = groupIndex;
                randBoxData.name = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetBOX_NAME(i);
                // BOX_IMG holds the atlas name and the sprite name as the first two ','-separated
                // parts.
                string[] imgname = UtilManager.instance.GetDataValue(CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetBOX_IMG(i), ",");
                randBoxData.atlasName = imgname[0];
                randBoxData.spriteName = imgname[1];
                randBoxData.slotRate = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetSLOT_RATE(i);
                randBoxData.itemType = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetITEM_TYPE(i);
                randBoxData.itemTier = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetITEM_TIER(i);
                randBoxData.itemGrade = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetITEM_GRADE(i);
                randBoxData.limitStage = CExcelData_RANDOMBOX_DATA.instance.RANDOMBOX_DATABASE_GetLIMIT_STAGE(i);
                m_RandomBoxInfo.Add(randBoxData.index_group, randBoxData);
            }
        }
    }

    private static void LoadPvpInfo()
    {
        CExcelData_PVP_DATA.instance.Create();
        CExcelData_PVP_DATA.instance.MEMORYTEXT_Create();

        List<List<string>> strArr = new List<List<string>>();
        string[] stringArr = null;

        // Both PvP dictionaries are rebuilt on each load.
        pvp_StreakRewardInfo = new Dictionary<int, ArenaManager.PvpDataInfo>();
        freeFightRewardInfo = new Dictionary<int, ArenaManager.PvpDataInfo>();

        for (int i = 0; i < CExcelData_PVP_DATA.instance.PVP_DATABASE_nRecordCount; i++)
        {
            ArenaManager.PvpDataInfo rewardInfo = new ArenaManager.PvpDataInfo();
            rewardInfo.streakPoint = CExcelData_PVP_DATA.instance.PVP_DATABASE_GetSTREAK_POINT(i);

            // REWARD_TYPE gives the list of reward types. Its count then decides how many amount
            // and image entries are read.
            stringArr = UtilManager.instance.GetDataValue(CExcelData_PVP_DATA.instance.PVP_DATABASE_GetREWARD_TYPE(i), ",");

            for (int count = 0; count < stringArr.Length; count++)
            {
                rewardInfo.rewardType.Add((ePVP_REWARD_TYPE)int.Parse(stringArr[count]));
            }

            stringArr = UtilManager.instance.GetDataValue(CExcelData_PVP_DATA.instance.PVP_DATABASE_GetREWARD_AMOUNT(i), ",");

            // Reads as many amounts as there are types. An amount cell with fewer parts throws
            // IndexOutOfRangeException.
            for (int count = 0; count < rewardInfo.rewardType.Count; count++)
            {
                rewardInfo.rewardAmount.Add(int.Parse(stringArr[count]));
            }

            rewardInfo.rewardAtlas = new List<string>();
            rewardInfo.rewardSprite = new List<string>();

            // GetDataValueArr returns one inner list per reward image. Element 0 of each is the
            // atlas and element 1 the sprite.
            strArr = UtilManager.instance.GetDataValueArr(CExcelData_PVP_DATA.instance.PVP_DATABASE_GetREWARD_IMG(i));

            for (int count = 0; count < rewardInfo.rewardType.Count; count++)
            {
                rewardInfo.rewardAtlas.Add(strArr[count][0]);
                rewardInfo.rewardSprite.Add(strArr[count][1]);
            }

            strArr.Clear();

            // PVP_CODE 1 puts the row in pvp_StreakRewardInfo keyed by row number. Code 2 puts it
            // in freeFightRewardInfo keyed by the row number minus the streak rows seen so far.
            // With three streak rows 0 to 2 followed by free fight rows 3 and 4, the free fight
            // keys are 0 and 1. Rows with any other code are dropped.
            if (CExcelData_PVP_DATA.instance.PVP_DATABASE_GetPVP_CODE(i) == 1)
            {
                pvp_StreakRewardInfo.Add(i, rewardInfo);
            }
            else if (CExcelData_PVP_DATA.instance.PVP_DATABASE_GetPVP_CODE(i) == 2)
            {
                freeFightRewardInfo.Add(i - pvp_StreakRewardInfo.Count, rewardInfo);
            }
        }
    }

    public static Dictionary<int, ArenaManager.PvpDataInfo> pvp_StreakRewardInfo;
    public static Dictionary<int, ArenaManager.PvpDataInfo> freeFightRewardInfo;

    private static void LoadPvpWeeklyRewardInfo()
    {
        CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA.instance.Create();
        CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA.instance.MEMORYTEXT_Create();

        List<List<string>> strArr = new List<List<string>>();
        string[] stringArr = null;

        pvp_WeeklyRewardInfo = new Dictionary<int, ArenaManager.PvPWeeklyRewardInfo>();

        for (int i = 0; i < CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA.instance.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordCount; i++)
        {
            ArenaManager.PvPWeeklyRewardInfo rewardInfo = new ArenaManager.PvPWeeklyRewardInfo();
            rewardInfo.Code = CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA.instance.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetCODE(i);
            rewardInfo.RewardRank_Min = CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA.instance.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_MIN(i);
            rewardInfo.RewardRank_Max = CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA.instance.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_MAX(i);
            rewardInfo.RankType = CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA.instance.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_TYPE(i);

            stringArr = UtilManager.instance.GetDataValue(CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA.instance.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_TYPE(i), ",");

            for (int count = 0; count < stringArr.Length; count++)
            {
                rewardInfo.RewardType.Add((ePVP_REWARD_TYPE)int.Parse(stringArr[count]));
            }

            stringArr = UtilManager.instance.GetDataValue(CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA.instance.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_AMOUNT(i), ",");

            for (int count = 0; count < rewardInfo.RewardType.Count; count++)
            {
                rewardInfo.RewardAmount.Add(int.Parse(stringArr[count]));
            }

            rewardInfo.RewardAtlas = new List<string>();
            rewardInfo.RewardSprite = new List<string>();

            strArr = UtilManager.instance.GetDataValueArr(CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA.instance.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_IMG(i));

            for (int count = 0; count < rewardInfo.RewardType.Count; count++)
            {
                rewardInfo.RewardAtlas.Add(strArr[count][0]);
                rewardInfo.RewardSprite.Add(strArr[count][1]);
            }

            strArr.Clear();

            // Keyed by row number until LoadFreeFightWeeklyRewardInfo renumbers the entries.
            pvp_WeeklyRewardInfo.Add(i, rewardInfo);
        }
    }

    // The league table holds both rank types, its CODE as PVP_DATA's PVP_CODE (1 PvP, 2 free fight):
    // the free fight's rows move to their own list.
    private static void LoadFreeFightWeeklyRewardInfo()
    {
        Dictionary<int, ArenaManager.PvPWeeklyRewardInfo> allRewardInfo = pvp_WeeklyRewardInfo;
        pvp_WeeklyRewardInfo = new Dictionary<int, ArenaManager.PvPWeeklyRewardInfo>();
        freefight_WeeklyRewardInfo = new Dictionary<int, ArenaManager.PvPWeeklyRewardInfo>();
        foreach (ArenaManager.PvPWeeklyRewardInfo rewardInfo in allRewardInfo.Values)
        {
            // A row whose Code equals the free fight rank type goes to freefight_WeeklyRewardInfo,
            // and every other row goes back into pvp_WeeklyRewardInfo.
            Dictionary<int, ArenaManager.PvPWeeklyRewardInfo> rewardInfos = rewardInfo.Code == (int)blame_messages.RankType.RankType_FreeFight ? freefight_WeeklyRewardInfo : pvp_WeeklyRewardInfo;
            // Using the current count as the key numbers each dictionary 0, 1, 2 and so on, in the
            // order Values returns the rows.
            rewardInfos.Add(rewardInfos.Count, rewardInfo);
        }
    }

    private static void LoadItemLvUpFactorData()
    {
        CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.Create();
        CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.MEMORYTEXT_Create();
        InGameItemManager.instance.LoadItemLvUpFactor();
    }

    public static Dictionary<int, ArenaManager.PvPWeeklyRewardInfo> pvp_WeeklyRewardInfo;
    public static Dictionary<int, ArenaManager.PvPWeeklyRewardInfo> freefight_WeeklyRewardInfo;
    private static void LoadChapterData()
    {
        CExcelData_REWARD_CHAPTER_DATA.instance.Create();
        CExcelData_REWARD_CHAPTER_DATA.instance.MEMORYTEXT_Create();

        // RewardStageData finds its REWARD_STAGE_INFO row through the stage index.
        CExcelData_REWARD_STAGE_INFO.instance.Create();
        CExcelData_REWARD_STAGE_INFO.instance.MEMORYTEXT_Create();

        RewardStageCodeDic.Clear();
        // Reward stage index to its row. INDEX values must be unique, or Add throws.
        for (int i = 0; i < CExcelData_REWARD_STAGE_INFO.instance.REWARD_STAGE_INFOBASE_nRecordCount; ++i)
        {
            RewardStageCodeDic.Add(CExcelData_REWARD_STAGE_INFO.instance.REWARD_STAGE_INFOBASE_GetINDEX(i), i);
        }

        // CharacterLobbyInfo and UI_WorldMap read the open level of each mode.
        CExcelData_MODE_OPEN_LEVEL.instance.Create();
        CExcelData_MODE_OPEN_LEVEL.instance.MEMORYTEXT_Create();
    }
    public static Dictionary<int, MapRewardInfoData> dyStageIndexMapRewardInfoData
    {
        get { return m_dyStageIndexMapRewardInfoData; }
    }

    private static void LoadTipLoading()
    {
        if (m_TextLoadingTips == null)
        {
            m_TextLoadingTips = new List<string>();
            CExcelData_TIP_LOADING.instance.Create();
            CExcelData_TIP_LOADING.instance.MEMORYTEXT_Create();

            for (int i = 0; i < CExcelData_TIP_LOADING.instance.TIP_LOADINGBASE_nRecordCount; i++)
            {
                // Only the KR column is read as tip text.
                m_TextLoadingTips.Add(CExcelData_TIP_LOADING.instance.TIP_LOADINGBASE_GetKR(i));
            }
        }
    }

    private static void LoadPopupShopData()
    {
        // Loads only while the list is null. Later calls keep the first load.
        if (m_PopupShopDatas == null)
        {
            m_PopupShopDatas = new List<PopupShopData>();
            CExcelData_POPUP_SHOP_DATA.instance.Create();
            CExcelData_POPUP_SHOP_DATA.instance.MEMORYTEXT_Create();

            for (int i = 0; i < CExcelData_POPUP_SHOP_DATA.instance.POPUP_SHOP_DATABASE_nRecordCount; i++)
            {
                m_PopupShopDatas.Add(new PopupShopData(i));
            }
        }
    }
    /// <summary>
    /// Icon index to its row in ICON_LIST.
    /// </summary>
    public static Dictionary<uint, int> dyIconListSequenceIndex
    {
        get { return m_dyIconListSequenceIndex; }
    }

    public static List<ScenarioData> ScenarioDatas
    {
        get { return m_scenarioDatas; }
    }

    public static List<TalkEventData> TalkEventDatas
    {
        get { return m_talkEventDatas; }
    }

    public static List<MapData> MapDatas
    {
        // Null until LoadMapData runs.
        get { return m_mapDatas; }
    }

    public static Dictionary<int, MapData> MapDataDic
    {
        get { return m_MapDataDic; }
    }

    public static List<ItemData> ItemDatas
    {
        // Null until LoadItemData runs.
        get { return m_itemDatas; }
    }
}
