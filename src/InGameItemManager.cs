/*
 * Handles item and reward logic during play: it turns NPC kills into gold, coin, item-box and pet
 * drops, works out item stats and prices from coefficients read from the level-up factor table,
 * and applies level, jewel and sale changes to the local player's items. LoadItemLvUpFactor has to
 * run before the price and stat formulas, because every coefficient property it fills starts at
 * zero. SetNpcDropReward picks a weighted drop entry. It then either credits goods on the client
 * through GetDropGoldNum and SetGoodsDrop, or asks the server for items and pets. Stat changes go
 * from SetLevelUpItem or InitEquipedItemLevel into SetItemStatByLevel, which writes the new values
 * on the item and pushes the difference into the player's item status. Every player lookup here
 * uses the first entry of PlayerManager's player list.
 */
using UnityEngine;
using System.Collections.Generic;


public class InGameItemManager : ObteVex.BaseManager {
    private const int ITEM_LEVELUP_VALUE = 44;
    /// <summary>
    /// Marker that GetEmptyIndex looks for in a slot array; a slot holding this value counts as
    /// free.
    /// </summary>
    public const long ITEM_UNIQUEIDBOX_EMPTY_INDEX = -100;
    public const long ITEM_UNIQUEIDBOX_REMOVE_INDEX = -1L;
    
    private static InGameItemManager m_Instance = null;
    /// <summary>
    /// Lazily created singleton. When MainManager exists, the instance is a component added to an
    /// object made by BaseManager.CreateManager under this class's name. Otherwise it is built with
    /// new, so it has no game object.
    /// </summary>
    public static InGameItemManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                {
                    m_Instance = ObteVex.BaseManager.CreateManager(typeof(InGameItemManager).Name).AddComponent<InGameItemManager>();
                }
                else
                {
                    m_Instance = new InGameItemManager();
                }
			}
			return m_Instance;
		}
	}

    public bool       m_bUseUniqueIDCount = false;        //고유ID로 차는 인벤토리 개수


    //아이템 레벨업 계수    
    float   Attack_Value
    {
        get;
        set;
    }
    float   Defense_Value
    {
        get;
        set;
    }
    float   HP_Value
    {
        get;
        set;
    }
    float   Attack_Quot
    {
        get;
        set;
    }
    float   Attack_Norm
    {
        get;
        set;
    }
    float   Defense_Quot
    {
        get;
        set;
    }
    float   Defense_Norm
    {
        get;
        set;
    }
    float   HP_Quot
    {
        get;
        set;
    }
    float   HP_Norm
    {
        get;
        set;
    }
    float   LevelUp_Quot
    {
        get;
        set;
    }
    float   LevelUp_Norm
    {
        get;
        set;
    }
    float   Weapon_Atk_Rate
    {
        get;
        set;
    }
    float   Weapon_LvUp_Cost
    {
        get;
        set;
    }
    float   SubWeapon_Atk_Rate
    {
        get;
        set;
    }
    float   SubWeapon_LvUp_Cost
    {
        get;
        set;
    }
    float   Helmet_Def_Rate
    {
        get;
        set;
    }
    float   Helmet_HP_Rate
    {
        get;
        set;
    }
    float   Helmet_LvUp_Cost
    {
        get;
        set;
    }
    float   Armor_Def_Rate
    {
        get;
        set;
    }
    float   Armor_HP_Rate
    {
        get;
        set;
    }
    float   Armor_LvUp_Cost
    {
        get;
        set;
    }
    float   Pants_Def_Rate
    {
        get;
        set;
    }
    float   Pants_HP_Rate
    {
        get;
        set;
    }
    float   Pants_LvUp_Cost
    {
        get;
        set;
    }
    float   Shoes_Def_Rate
    {
        get;
        set;
    }
    float   Shoes_HP_Rate
    {
        get;
        set;
    }
    float   Shoes_LvUp_Cost
    {
        get;
        set;
    }
    float   Glove_Def_Rate
    {
        get;
        set;
    }
    float   Glove_HP_Rate
    {
        get;
        set;
    }
    float   Glove_LvUp_Cost
    {
        get;
        set;
    }
    public float   SellPrice_Quot   //판매비용계수
    {
        get;
        private set;
    }
    public float   Damage_Range_Min//강화에의한 공격력 변동율 최소값
    {
        get;
        private set;
    }
    public float   Damage_Range_Max//강화에의한 공격력 변동율 최대값
    {
        get; private set;
    }

    /// <summary>
    /// Grade multipliers picked by GetItemGradeRatio. They scale the per-level part of the attack,
    /// defense and HP formulas. Like the other coefficients, they hold zero until
    /// LoadItemLvUpFactor runs.
    /// </summary>
    float   Premium_Ratio
    {
        get;
        set;
    }
    float   Rare_Ratio
    {
        get;
        set;
    }
    float   Hero_Ratio
    {
        get;
        set;
    }
    float   Ancient_Ratio
    {
        get;
        set;
    }
    float   Legend_Ratio
    {
        get;
        set;
    }
    float   Myth_Ratio
    {
        get;
        set;
    }


    #region 드랍
    /// <summary>
    /// Works out the gold for one drop entry. A random count in the entry's inclusive
    /// [ValueCnt_Min, ValueCnt_Max] range is scaled by a floor base, a type factor, the player's
    /// gold gain bonus and the floor rate, and the pet gold buff is then applied through a ref
    /// argument.
    /// </summary>
    double GetDropGoldNum(int npcDropIdx, int dropIdx, eNPC_TYPE type = eNPC_TYPE.eNONE)
    {
        double goldNum = 0;
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];

        // Unity's integer Random.Range excludes its upper bound, so the +1 makes ValueCnt_Max
        // reachable.
        int fixNum = Random.Range(CDataManager.m_NpcDropDataDic[npcDropIdx][dropIdx].ValueCnt_Min, CDataManager.m_NpcDropDataDic[npcDropIdx][dropIdx].ValueCnt_Max + 1);
        float GoldAdRate = 1.0f;
        // gainRate_gold is a percent bonus. For example, 20 gives a multiplier of 1.2. A zero or
        // negative value leaves the multiplier at 1.
        if (playerInfo.gainRate_gold > 0f)
        {
            GoldAdRate = 1.0f + playerInfo.gainRate_gold / 100.0f;
        }

        //층 계수, 몬스터가 떨구는 금화 개수
        float fFLOOR_BASE_GOLD_RATE = 0.9f - (0.01f * (playerInfo.m_CurFloor / 30));
        // The floor rate drops by 0.01 for each full 30 floors, using integer division. Floor 90
        // gives 0.9 - 0.03 = 0.87. Floor 200 would give 0.84, so it is clamped to 0.85.
        if (fFLOOR_BASE_GOLD_RATE < 0.85f)
            fFLOOR_BASE_GOLD_RATE = 0.85f;

        float fGoldBase = UtilManager.instance.CalcPow(playerInfo.m_CurFloor, fFLOOR_BASE_GOLD_RATE);

        switch (type)
        {
            case eNPC_TYPE.eMONSTER:
                // Monsters and destroyable objects use a 0.25 factor and eNONE uses 0.1. Example:
                // fixNum 4, rate 0.87, bonus 1.2 gives 4 * 0.25 * 1.2 * 0.87 = 1.044 times
                // fGoldBase. Any other NPC type leaves goldNum at 0 before the pet buff.
                goldNum = fixNum * fGoldBase * 0.25f * GoldAdRate * fFLOOR_BASE_GOLD_RATE;
                break;
            case eNPC_TYPE.eDESTROYABLE_OBJ:
                goldNum = fixNum * fGoldBase * 0.25f * GoldAdRate * fFLOOR_BASE_GOLD_RATE;
                break;
            case eNPC_TYPE.eNONE:
                goldNum = fixNum * fGoldBase * 0.1f * GoldAdRate * fFLOOR_BASE_GOLD_RATE;
                break;
        }
        // The pet buff changes goldNum in place, so it applies after the type factor is chosen.
        PetManager.Instance.AdditiveInGameBuff(ref goldNum, EPetAbilityInGameBuff.GET_GOLD_RATIO);

        return goldNum;
    }
    /// <summary>
    /// Records one goods drop and credits it. Boss drops are not added to the NPC's DropItemInfos
    /// list. The visible inventory is refreshed, and gold or coin is passed to
    /// UserManager.SetGoods, while item rewards skip that step.
    /// </summary>
    void SetGoodsDrop(blame_messages.RewardType brType, eREWARD_TYPE rType, double goodsNum, Vector3 myPos, NpcInfo.NpcProp npcProp)
    {
        if (npcProp.Npc_Class != eNPC_CLASS.eBOSS)
        {
            npcProp.DropItemInfos.Add(new DropItemInfo(rType, myPos, 0, goodsNum));
        }

        if (InGameManager.instance.m_uiInven.GetActiveInventory())
        {
            InGameManager.instance.m_uiInven.Refresh();
        }

        // Goods (gold, coin) are credited to the user here; items come from the server.
        if (brType != blame_messages.RewardType.Item)
        {
            UserManager.instance.SetGoods(brType, goodsNum);
        }
    }
    /// <summary>
    /// Weighted pick over an NPC drop group. DropRate values are summed in order, and the first
    /// entry whose running sum reaches randRate wins. With rates 5000, 3000, 2000 and randRate
    /// 7200, the sums are 5000 (no), then 8000 (yes), so the result is index 1. If the rates add up
    /// to less than randRate, the result is -1.
    /// </summary>
    int GetDropIndexInGroup(int npcDropIdx, int randRate)
    {
        int dropRateSum = 0;
        for (int i = 0; i < CDataManager.m_NpcDropDataDic[npcDropIdx].Count; i++)
        {
            dropRateSum += CDataManager.m_NpcDropDataDic[npcDropIdx][i].DropRate;
            if (randRate <= dropRateSum)
            {
                return i;
            }
        }

        return -1;
    }
    /// <summary>
    /// Same cumulative pick as GetDropIndexInGroup, but over a random box group's slotRate values.
    /// It returns -1 when the running sum never reaches randRate.
    /// </summary>
    int GetRandomBoxIndexInGroup(int groupID, int randRate)
    {
        int dropRateSum = 0;
        for (int i = 0; i < CDataManager.m_RandomBoxDataDic[groupID].Count; i++)
        {
            dropRateSum += CDataManager.m_RandomBoxDataDic[groupID][i].slotRate;
            if (randRate <= dropRateSum)
            {
                return i;
            }
        }

        return -1;
    }
    /// <summary>
    /// Keeps idx if the player's current floor meets that entry's limitStage. Otherwise it walks
    /// back toward index 0 and returns the nearest earlier entry the floor allows, or -1 if none
    /// does.
    /// </summary>
    int GetRealIndex(int groupID, int idx)
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];

        if (playerInfo.m_CurFloor >= CDataManager.m_RandomBoxDataDic[groupID][idx].limitStage)
        {
            return idx;
        }
        else
        {
            for (int i = idx - 1; i >= 0; i--)
            {
                if (playerInfo.m_CurFloor >= CDataManager.m_RandomBoxDataDic[groupID][i].limitStage)
                {
                    return i;
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// Builds an item index by joining decimal strings and parsing the result as uint. The grade
    /// part is 8 minus the box entry's itemGrade.
    /// </summary>
    uint MakeItemIndexFromRandomBox(int groupID, int rBoxIdx)
    {
        uint tmpItemIndex = 0;
        int jobNum;
        string strTmpNum;
        if (CDataManager.m_RandomBoxDataDic[groupID][rBoxIdx].itemType == 3)//악세사리
        {
            // For accessories, the job digit is random in 0..9. With job 3 and itemGrade 5, grade
            // 3 follows and the string is "210" + "3" + "3" = "21033".
            jobNum          = Random.Range(0, 10);
            uint grade      = 8 - CDataManager.m_RandomBoxDataDic[groupID][rBoxIdx].itemGrade;
            strTmpNum       = "210" + jobNum.ToString() + grade.ToString();
        }
        else
        {
            string jobString, tierString, typeString, gradeString, itemGradeString;
            PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
            jobString   = ((int)playerInfo.jobType).ToString();
            tierString  = string.Format("0{0}", CDataManager.m_RandomBoxDataDic[groupID][rBoxIdx].itemTier);       //1~7
            // The type is random in 1..7 and the grade part in 1..3, because Random.Range excludes
            // its upper bound. Each part is prefixed with "0", so a value of 10 or more would take
            // three characters instead of two.
            jobNum      = Random.Range(1, 8);
            typeString  = string.Format("0{0}", jobNum);
            jobNum      = Random.Range(1, 4);
            gradeString = string.Format("0{0}", jobNum);
            uint grade  = 8 - CDataManager.m_RandomBoxDataDic[groupID][rBoxIdx].itemGrade;
            itemGradeString = string.Format("0{0}", grade);
            // Example: job 2, tier 3, type 5, grade 1, itemGrade 6 gives "2" + "03" + "05" + "01"
            // + "02" = "203050102".
            strTmpNum   = jobString + tierString + typeString + gradeString + itemGradeString;
        }

        tmpItemIndex = uint.Parse(strTmpNum);

        return tmpItemIndex;
    }
    /// <summary>
    /// Weighted pick of an option row. A roll in 1..100 is compared against the running sum of
    /// OptionRate (each cast to int). It returns null when the rates add up to less than the roll.
    /// </summary>
    private ItemData.ItemOptionData GetItemOptionData(uint grpIdx)
    {
        int randVal = UnityEngine.Random.Range(1, 101);

        int optionRateSum = 0;
        for (int i = 0; i < CDataManager.m_ItemOptionDataDic[grpIdx].Count; i++)
        {
            optionRateSum += (int)CDataManager.m_ItemOptionDataDic[grpIdx][i].OptionRate;
            if (randVal <= optionRateSum)
            {
                return CDataManager.m_ItemOptionDataDic[grpIdx][i];
            }
        }
        return null;
    }
    /// <summary>
    /// Picks a level near the equipped item of the same sub kind: Random.Range(l - 3, l + 3) gives
    /// l-3 to l+2, and results below 1 are raised to 1. If nothing of that sub kind is equipped,
    /// the result is 0.
    /// </summary>
    int GetItemLevel(ItemData item)
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];

        int itemLevel = 0;
        foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> curItem in playerInfo.curEquipItems.m_dicItems)
        {
            ItemData curEquipItem = curItem.Value;
            if (curEquipItem != null)
            {
                if (item.ItemSubKind == curEquipItem.ItemSubKind)
                {
                    itemLevel = Random.Range(curEquipItem.m_lLevel - 3, curEquipItem.m_lLevel + 3);

                    if (itemLevel < 1)
                    {
                        itemLevel = 1;
                    }
                }
            }
        }
        return itemLevel;
    }
    #endregion
    #region 아이템 레벨업 등 수치 변경

    /// <summary>
    /// Reads every coefficient from row 0 of the level-up factor table. Until this runs, all of
    /// them are zero, so GetItemPrice returns 0 and the stat formulas return only the item's base
    /// value (HP returns HP_Value plus base, which is also just the base).
    /// </summary>
    public void LoadItemLvUpFactor()
    {
        Attack_Quot = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_QUOT(0);
        Attack_Norm = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM(0);
        Defense_Quot = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_QUOT(0);
        Defense_Norm = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM(0);
        HP_Quot = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHP_QUOT(0);
        HP_Norm = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM(0);
        LevelUp_Quot = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetLEVELUP_QUOT(0);
        LevelUp_Norm = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetLEVELUP_NORM(0);
        Weapon_Atk_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetWEAPON_ATK_RATE(0);
        Weapon_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetWEAPON_LVUP_COST(0);
        SubWeapon_Atk_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSUBWEAPON_ATK_RATE(0);
        SubWeapon_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSUBWEAPON_LVUP_COST(0);
        Helmet_Def_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHELMET_DEF_RATE(0);
        Helmet_HP_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHELMET_HP_RATE(0);
        Helmet_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHELMET_LVUP_COST(0);
        Armor_Def_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetARMOR_DEF_RATE(0);
        Armor_HP_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetARMOR_HP_RATE(0);
        Armor_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetARMOR_LVUP_COST(0);
        Pants_Def_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetPANTS_DEF_RATE(0);
        Pants_HP_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetPANTS_HP_RATE(0);
        Pants_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetPANTS_LVUP_COST(0);
        Shoes_Def_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSHOES_DEF_RATE(0);
        Shoes_HP_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSHOES_HP_RATE(0);
        Shoes_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSHOES_LVUP_COST(0);
        Glove_Def_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetGLOVE_DEF_RATE(0);
        Glove_HP_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetGLOVE_HP_RATE(0);
        Glove_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetGLOVE_LVUP_COST(0);
        Damage_Range_Min = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDAMAGE_RANGE_MIN(0);
        Damage_Range_Max = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDAMAGE_RANGE_MAX(0);
        Attack_Value = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATTACK_VALUE(0);
        Defense_Value = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEFENSE_VALUE(0);
        HP_Value = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetBASE_HP_VALUE(0);
        SellPrice_Quot = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSELL_COST_COEFF(0);
        Premium_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetPREMIUM_RATIO(0);
        Rare_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetRARE_RATIO(0);
        Hero_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHERO_RATIO(0);
        Ancient_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetANCIENT_RATIO(0);
        Legend_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetLEGEND_RATIO(0);
        Myth_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetMYTH_RATIO(0);
    }

    //lv++했을 때의 가격을 반환해주는 함수
    //외부에서 쓰고있음
    public double GetLevelUpPrice(ItemData itemData)
    {
        int level = itemData.m_lLevel + 1;
        // Prices the next level (current level + 1) through GetItemPrice.
        return GetItemPrice(itemData, level);
    }

    //level에 대한 값을 반환해주는 함수
    //외부에서 쓰고있음
    public double GetItemPrice(ItemData itemData, int level)
    {
        float cost = 0;
        float levelUp_Level = UtilManager.instance.CalcPow(level, LevelUp_Quot);

        switch (itemData.ItemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
                cost = Weapon_LvUp_Cost;
                break;
            case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                cost = SubWeapon_LvUp_Cost;
                break;
            case ItemData.eITEM_SUB_KIND.HELMET:
                cost = Helmet_LvUp_Cost;
                break;
            case ItemData.eITEM_SUB_KIND.CHEST:
                cost = Armor_LvUp_Cost;
                break;
            case ItemData.eITEM_SUB_KIND.PANTS:
                cost = Pants_LvUp_Cost;
                break;
            case ItemData.eITEM_SUB_KIND.SHOES:
                cost = Shoes_LvUp_Cost;
                break;
            case ItemData.eITEM_SUB_KIND.GLOVES:
                cost = Glove_LvUp_Cost;
                break;
        }

        return LevelUp_Norm * levelUp_Level * cost;
    }


    //외부에서 쓰고있음
    public float GetItemGradeRatio(ItemData.eGRADE itemGrade = 0)
    {
        float gradeRatio = 1.0f;
        switch (itemGrade)
        {
            case ItemData.eGRADE.MYTH:
                gradeRatio = Myth_Ratio;
                break;
            case ItemData.eGRADE.LEGEND:
                gradeRatio = Legend_Ratio;
                break;
            case ItemData.eGRADE.ANCIENT:
                gradeRatio = Ancient_Ratio;
                break;
            case ItemData.eGRADE.HERO:
                gradeRatio = Hero_Ratio;
                break;
            case ItemData.eGRADE.RARE:
                gradeRatio = Rare_Ratio;
                break;
            case ItemData.eGRADE.PREMIUM:
                gradeRatio = Premium_Ratio;
                break;
        }
        return gradeRatio;
    }

    /// <summary>
    /// Attack = (Attack_Value + Norm * gradeRatio * CalcPow(level, Attack_Quot) + level * Norm *
    /// gradeRatio) * slot rate + the item's base attack. Example: Value 10, Norm 2, ratio 1.5, pow
    /// 20, level 5, rate 1 gives 10 + 60 + 15 = 85, plus the base. Sub kinds other than the two
    /// hands get rate 0, so only the base is returned.
    /// </summary>
    public float GetLevelUp_WeaponAttack(ItemData.eITEM_SUB_KIND itemSubKind, int level, float itemAtkVal, ItemData.eGRADE itemGrade = 0)
    {
        float levelUp_Rate = 0.0f;
        float levelUp_Level = UtilManager.instance.CalcPow(level, Attack_Quot);
        switch (itemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
                levelUp_Rate = Weapon_Atk_Rate;
                break;
            case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                levelUp_Rate = SubWeapon_Atk_Rate;
                break;
        }

        float gradeRatio = 1.0f;
        gradeRatio = GetItemGradeRatio(itemGrade);

        return ((Attack_Value + Attack_Norm * gradeRatio * levelUp_Level + (level * Attack_Norm * gradeRatio)) * levelUp_Rate + itemAtkVal);
    }
    /// <summary>
    /// Same shape as the weapon attack formula, using the defense coefficients and the five
    /// armor-slot rates. Any other sub kind gets rate 0 and returns just itemDefVal.
    /// </summary>
    public float GetLevelUp_Defense(ItemData.eITEM_SUB_KIND itemSubKind, int level, float itemDefVal, ItemData.eGRADE itemGrade = 0)
    {
        float levelUp_Rate = 0.0f;
        float levelUp_Level = UtilManager.instance.CalcPow(level, Defense_Quot);
        switch (itemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HELMET:
                levelUp_Rate = Helmet_Def_Rate;
                break;
            case ItemData.eITEM_SUB_KIND.CHEST:
                levelUp_Rate = Armor_Def_Rate;
                break;
            case ItemData.eITEM_SUB_KIND.PANTS:
                levelUp_Rate = Pants_Def_Rate;
                break;
            case ItemData.eITEM_SUB_KIND.SHOES:
                levelUp_Rate = Shoes_Def_Rate;
                break;
            case ItemData.eITEM_SUB_KIND.GLOVES:
                levelUp_Rate = Glove_Def_Rate;
                break;
        }

        float gradeRatio = 1.0f;
        gradeRatio = GetItemGradeRatio(itemGrade);

        return ((Defense_Value + Defense_Norm * gradeRatio * levelUp_Level + (level * Defense_Norm * gradeRatio)) * levelUp_Rate + itemDefVal);
    }
    public float GetLevelUp_HP(ItemData.eITEM_SUB_KIND itemSubKind, int level, float itemHPVal, ItemData.eGRADE itemGrade = 0)
    {
        float levelUp_Rate = 0.0f;
        float levelUp_Level = UtilManager.instance.CalcPow(level, HP_Quot);
        switch (itemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HELMET:
                levelUp_Rate = Helmet_HP_Rate;
                break;
            case ItemData.eITEM_SUB_KIND.CHEST:
                levelUp_Rate = Armor_HP_Rate;
                break;
            case ItemData.eITEM_SUB_KIND.PANTS:
                levelUp_Rate = Pants_HP_Rate;
                break;
            case ItemData.eITEM_SUB_KIND.SHOES:
                levelUp_Rate = Shoes_HP_Rate;
                break;
            case ItemData.eITEM_SUB_KIND.GLOVES:
                levelUp_Rate = Glove_HP_Rate;
                break;
        }

        float gradeRatio = 1.0f;
        gradeRatio = GetItemGradeRatio(itemGrade);

        // Unlike attack and defense, HP has no linear level term, and HP_Value is added outside
        // the slot rate. Example: HP_Value 50, Norm 4, ratio 1, pow 10, rate 2 gives 50 + 80 +
        // base. With rate 0, the result is HP_Value plus base.
        return HP_Value + HP_Norm * gradeRatio * levelUp_Level * levelUp_Rate + itemHPVal;
    }
    #endregion

    #region 레벨업
    //외부(UI_ItemPopup)에서 쓰고있음.
    public void SetLevelUpItem(ItemData item, bool bRefresh)
    {
        ItemData sItem = item;

        //level up 1회
        int nextLevel = item.m_lLevel + 1;
        SetItemStatByLevel(item, nextLevel, bRefresh);

        item.m_lLevel = nextLevel;
    }

    /*외부에서 쓰고있음.
     InventoryManager.instance.InventorySetNormalItem() - 동일타입, 업이템 존재할 시 업이템으로 장착 후 강화해야함.
     InventoryManager.InventoryItemRemoveFromObjectAndAll() - item 판매 후 장착중인 item을 강화해야함.
     InventoryManager.InventoryItemType() - 11번타입등
     UI_ItemPopup.OnClick(eBUTTON button) - 11번타입아이템등 버튼인터페이션 누를때마다 함수호출
     */
    public void SetItemStatByLevel(ItemData item, int level, bool refresh)
    {
        ItemData sItem = item;
        switch (item.ItemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
            case ItemData.eITEM_SUB_KIND.HAND_LEFT:

                sItem.prevItemAttack = sItem.unItemAttack;
                sItem.unItemAttack = GetLevelUp_WeaponAttack(item.ItemSubKind, level, sItem.baseItemAttack, sItem.Grade);
                // Both values are truncated to int before subtracting. Going from 12.7 to 15.2
                // reports 15 - 12 = 3 rather than 2.5. Defense and HP deltas below are not
                // truncated.
                float changedAttackVal = (int)sItem.unItemAttack - (int)sItem.prevItemAttack;
                if (refresh)
                {
                    PlayerManager.instance.m_PlayerInfo[0].m_ItemStatus.RefreshItemAttack(eREFRESH_TYPE.ATTACK_VALUE, changedAttackVal);
                }
                break;

            case ItemData.eITEM_SUB_KIND.HELMET:
            case ItemData.eITEM_SUB_KIND.CHEST:
            case ItemData.eITEM_SUB_KIND.GLOVES:
            case ItemData.eITEM_SUB_KIND.PANTS:
            case ItemData.eITEM_SUB_KIND.SHOES:

                // The prev field has to be saved before fITEM_FIX_DEFENSE is overwritten.
                // Otherwise the delta sent to RefreshItemDefenseHP would be zero.
                sItem.prevITEM_FIX_DEFENSE = sItem.fITEM_FIX_DEFENSE;
                sItem.fITEM_FIX_DEFENSE = GetLevelUp_Defense(item.ItemSubKind, level, sItem.baseItemDefense, sItem.Grade);
                if (refresh)
                {
                    PlayerManager.instance.m_PlayerInfo[0].m_ItemStatus.RefreshItemDefenseHP(eREFRESH_TYPE.DEFENSE_VALUE, sItem.fITEM_FIX_DEFENSE - sItem.prevITEM_FIX_DEFENSE);
                }

                sItem.prevITEM_FIX_MAX_HP = sItem.fITEM_FIX_MAX_HP;
                sItem.fITEM_FIX_MAX_HP = GetLevelUp_HP(item.ItemSubKind, level, sItem.baseItemMaxHP, sItem.Grade);
                if (refresh)
                {
                    PlayerManager.instance.m_PlayerInfo[0].m_ItemStatus.RefreshItemDefenseHP(eREFRESH_TYPE.HP_VALUE, sItem.fITEM_FIX_MAX_HP - sItem.prevITEM_FIX_MAX_HP);
                }

                break;
            default:
                break;
        }
    }
    #endregion

    #region InGame
    //외부에서 쓰고있음.
    public void EnterDungeon()
    {
        // In auto-clear single mode no scene is loaded. A clear request is sent straight away with
        // the value 50.
        if (InGameManager.instance.m_bAutoClearSingleMode)
        {
            NetworkManager.instance.networkSender.SendClearDungeonReq(50);
        }
        else
        {
            GoInGame();
        }
    }

    //EnterDungeon 함수 내에서 쓰고 있음.
    public void GoInGame()
    {
        SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);

        EffectResourcesManager.instance.Destroy();
        NpcManager.instance.ClearLists();

        SpawnDataManager.instance.EventTriggerIndex = MapManager.instance.LastPlayMapData.EventTriggerIndex;
        MapManager.instance.m_strSceneMapName = MapManager.instance.LastPlayMapData.StageFileName;
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_CHAPTER);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
    }

    //외부에서 쓰고있음.
    public void ClearDungeon()
    {
        // The run totals are read before any reset happens. The play time float is truncated to
        // whole seconds.
        int playTimeSec = (int)InGameManager.instance.m_fGameDurationTime;
        int playGainExp = InGameManager.instance.m_nTotalGainExp;
        double playGainGold = InGameManager.instance.m_TotalGainGold;
        int playGainCoin = InGameManager.instance.m_TotalGainCoin;
        int playGainCash = InGameManager.instance.m_TotalGainCash;

        // The clear request and the stage clear UI only happen outside auto-clear mode. The summon
        // effects below are reset and stopped in both cases.
        if (false == InGameManager.instance.m_bAutoClearSingleMode)
        {
            CinemaSceneManager.instance.m_bBossCutScenePlaying = false;

            // The clear goes to the server: its reply records the stage's clear and the chapter's count.
            if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER)
                NetworkManager.instance.networkSender.SendClearDungeonReq(playTimeSec);

            UI_StageClear uiStageClear = (UI_StageClear)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.StageClear);
            uiStageClear.Init(playTimeSec, playGainGold, playGainCoin, playGainCash, playGainExp, InGameManager.instance.m_BossDropItem);
        }

        NpcManager.instance.SetSummonAllEffect_Init();
        NpcManager.instance.SetSummonAllStop(true);
    }
    #endregion

    #region 보상지급
    
    /// <summary>
    /// Shares exp between the player and alive summons. Below level 50, 300 exp with 2 summons
    /// gives each 300 / 3 = 100. At level 50 or above, the exp is split among the summons only, and
    /// the player gains nothing.
    /// </summary>
    public void GainExp(float exp)
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        float resultExp = 0.0f;

        int i_summomExpCount = PetManager.Instance.SummonAliveCount();

        if (playerInfo.level < 50)
        {   
            resultExp = (exp / (1 + i_summomExpCount));            
            PetManager.Instance.GainSummonExp(resultExp);
            playerInfo.GainedExp += resultExp;
            // The run total takes the share truncated to int, while GainedExp keeps the float.
            InGameManager.instance.m_nTotalGainExp += (int)resultExp;

            // The check uses the exp held before this gain. Once the stored exp has reached the
            // next-level threshold, the share goes to the server with the level-up request instead
            // of being added here.
            if (PlayerManager.instance.m_PlayerInfo[0].exp >= PlayerManager.instance.m_playerLevelupData[(int)playerInfo.level].m_nNextExp)
            {
                NetworkManager.instance.networkSender.SendPlayerLevelUp(resultExp);
            }
            else
            {                
                PlayerManager.instance.m_PlayerInfo[0].exp += (long)resultExp;
            }
        }
        else
        {
            resultExp = exp / (i_summomExpCount);
            PetManager.Instance.GainSummonExp(resultExp);
        }
    }

    //SetNpcDumy에서 먹고 있음. 
    //NetworkReceive.cs에서 OnNTFPlayerLevelUp에서 또 먹고 있음.
    public void SetPlayerLevelUp()
    {
        InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;

        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];

        //UI 처리, 해제 등등 SendLevelUp하다가 처리하면됨.
        InGameManager.instance.m_bLevelUp = true;

        UserManager.instance.m_CurPlayingCharInfo.playerInfo.level = PlayerManager.instance.m_PlayerInfo[0].level;
        UserManager.instance.m_CurPlayingCharInfo.playerInfo.exp = PlayerManager.instance.m_PlayerInfo[0].exp;
        UserManager.instance.m_CurPlayingCharInfo.playerInfo.GainedExp = PlayerManager.instance.m_PlayerInfo[0].GainedExp;

        MissionManager.instance.CheckMission_RechedType(eMISSION_KIND.eREACHED_LEVEL, (uint)playerInfo.level);

        // DataSetting has to run before the HP refill so that fMAX_HIT_POINT already reflects the
        // new level.
        playerInfo.playerCharBase.damageCalculationData.DataSetting(PlayerManager.instance.m_PlayerInfo[0],
            PlayerManager.instance.m_PlayerInfo[0].playerCharBase.m_BuffController);
        playerInfo.playerCharBase.damageCalculationData.fCURRENT_HIT_POINT = PlayerManager.instance.m_PlayerInfo[0].playerCharBase.damageCalculationData.fMAX_HIT_POINT;
        playerInfo.playerCharBase.m_EffectSkillManager.FX_BUFF(playerInfo.playerCharBase, 501, -1f, false);

        if (InGameManager.instance.m_uiSkill != null)
            InGameManager.instance.m_uiSkill.Refresh();
		
		long lLevel = playerInfo.level;

        // A tracking event is sent only for levels 5, 10, ..., 50. Level 25, for instance, sends
        // the activity name with "25" appended.
        if (lLevel > 0 && lLevel <= 50 && (lLevel % 5) == 0)//전지처험 기획서 5, 50레벨 목표
            SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.first_time_experience.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.characterlevel_.ToString() + lLevel.ToString());
    }

    /// <summary>
    /// Rolls 1..10000 against the NPC's drop group and acts on the chosen drop type. Gold is
    /// computed and credited on the client. Coin is credited and reported to the server. Random
    /// boxes and pets are requested from the server. The ad types do nothing here.
    /// </summary>
    public void SetNpcDropReward(Vector3 myPos, NpcInfo.NpcProp npcProp)
    {
        int npcDropIdx = (int)npcProp.Drop_Id;
        int randRate = UnityEngine.Random.Range(1, 10001);
        int dropIdx = GetDropIndexInGroup(npcDropIdx, randRate);
        bool isBossDrop = false;

        //특정스테이지 강제펫 드랍
        bool isSpecialDrop = false;
        int specialRewardGroupId = 0;
        PlayerInfo localPlayerInfo = PlayerManager.instance.m_PlayerInfo[0];
        eDROP_TYPE dropType = CDataManager.m_NpcDropDataDic[npcDropIdx][dropIdx].DropType;

        // On a finished floor, drop group 1011 is forced to its first entry and paid as gold,
        // whatever the roll picked.
        if (InGameManager.instance.m_bFinishFloor) {
            if (npcDropIdx == 1011) {
                dropIdx = 0;
                dropType = eDROP_TYPE.GOLD;
            }
        }

        // Boss kills on floor 15 or 30 become a pet drop from a fixed reward group, but only when
        // that floor is also the player's highest floor. Later kills on an already-passed floor
        // use the normal roll.
        if (npcProp.Npc_Class == eNPC_CLASS.eBOSS)
        {
            if (localPlayerInfo.m_CurFloor == 15)
            {
                if (localPlayerInfo.m_MaxFloor == 15)
                {
                    Debug.Log("maxFloor = " + localPlayerInfo.m_MaxFloor);
                    isSpecialDrop = true;
                    specialRewardGroupId = 30008;
                    dropType = eDROP_TYPE.PET;
                }
            }
            else if (localPlayerInfo.m_CurFloor == 30 && localPlayerInfo.m_MaxFloor == 30)
            {
                isSpecialDrop = true;
                specialRewardGroupId = 30009;
                dropType = eDROP_TYPE.PET;
            }
        }

        switch (dropType)
        {
            case eDROP_TYPE.GOLD:
                {
                    double g = GetDropGoldNum(npcDropIdx, dropIdx, npcProp.Npc_Type);
                    InGameManager.instance.m_TotalGainGold += g;
                    // In the gold dungeon, the same gold amount is also handed to
                    // GoldDungeonManager, truncated to uint.
                    if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eGOLD_DUNGEON)
                    {
                        // 골드던전: 몬스터의 골드는 런의 획득 골드로
                        GoldDungeonManager.instance.nKillMonsterRewardGold = (uint)g;
                        GoldDungeonManager.instance.GoldGain();
                    }

                    SetGoodsDrop(blame_messages.RewardType.Gold, eREWARD_TYPE.GOLD, g, myPos, npcProp);
                    break;
                }
            case eDROP_TYPE.COIN:
                {
                    int c = Random.Range(CDataManager.m_NpcDropDataDic[npcDropIdx][dropIdx].ValueCnt_Min, CDataManager.m_NpcDropDataDic[npcDropIdx][dropIdx].ValueCnt_Max + 1);
                    InGameManager.instance.m_TotalGainCoin += c;
                    // The coins join the account's (the gold pocket); the reply holds their total.
                    NetworkManager.instance.networkSender.SendUseGoodsReq(blame_messages.CostType.GOLD_POCKET, c);

                    SetGoodsDrop(blame_messages.RewardType.Coin, eREWARD_TYPE.COIN, c, myPos, npcProp);
                    break;
                }
            case eDROP_TYPE.RANDOMBOX_ALL:
            case eDROP_TYPE.RANDOMBOX_WEAPON:
            case eDROP_TYPE.RANDOMBOX_DEF_ITEM:
            case eDROP_TYPE.RANDOMBOX_ACC:
                if (npcProp.Npc_Class == eNPC_CLASS.eBOSS)
                {
                    // Every random box type is recorded as RANDOMBOX_ALL for a boss drop, and the
                    // boss flag is sent along with the request.
                    InGameManager.instance.m_BossDropType = eDROP_TYPE.RANDOMBOX_ALL;
                    isBossDrop = true;
                }

                // A reward group of 0 is only logged. The request is still sent with that group.
                if (CDataManager.m_NpcDropDataDic[npcDropIdx][dropIdx].DropRewardGroupID == 0)
                {
                    Debug.LogError(@"Drop Item group index is 0 // npcDropIdx = " + npcDropIdx + @"/ dropIdx = " + dropIdx);
                }

                NetworkManager.instance.networkSender.SendDropItem(blame_messages.DropType.Item,
                    CDataManager.m_NpcDropDataDic[npcDropIdx][dropIdx].DropRewardGroupID, isBossDrop);
                break;
            case eDROP_TYPE.GOLD_AD:
                break;
            case eDROP_TYPE.COIN_AD:
                break;
            case eDROP_TYPE.CASH_AD:
                break;
            case eDROP_TYPE.PET://펫조각, 펫풀 10% 최대 1마리 확률
                if (npcProp.Npc_Class == eNPC_CLASS.eBOSS)
                {
                    InGameManager.instance.m_BossDropType = eDROP_TYPE.PET;
                    isBossDrop = true;
                }

                int groupId = CDataManager.m_NpcDropDataDic[npcDropIdx][dropIdx].DropRewardGroupID;
                // A special floor drop replaces the table's reward group with the fixed group
                // chosen above.
                if (isSpecialDrop)
                {
                    groupId = specialRewardGroupId;
                }

                NetworkManager.instance.networkSender.SendDropItem(blame_messages.DropType.Pet, groupId, isBossDrop);
                break;
        }
    }
    #endregion


    #region SellItem
    #region INVENTORY
    /// <summary>
    /// Sums the sale value of every inventory item in Normal state that is not locked. Jewels use
    /// their own PriceSell, and other items use GetItemPrice at their current level times
    /// SellPrice_Quot, truncated to long. For example, 1234.8 * 0.3 = 370.44 adds 370.
    /// </summary>
    public long PriceSellingAllUnequipedInInventory()
    {
        long price = 0;
        for (int i = 0; i < InventoryManager.instance.inventoryItems.Count; i++)
        {
            ItemData curItem = InventoryManager.instance.inventoryItems[i];
            if (curItem.m_eState == blame_messages.ItemStatus.Normal && !curItem.itemIsLock)
            {
                if (curItem.ItemSubKind >= ItemData.eITEM_SUB_KIND.JEWEL_ATTACK && curItem.ItemSubKind <= ItemData.eITEM_SUB_KIND.JEWEL_RESISTANCE)//jewel
                {
                    price += curItem.PriceSell;
                }
                else
                {
                    price += (long)(GetItemPrice(curItem, curItem.m_lLevel) * SellPrice_Quot);
                }
            }
        }
        return price;
    }
    /// <summary>
    /// Same sum as PriceSellingAllUnequipedInInventory, except locked items are also counted.
    /// </summary>
    public long PriceSellingExtraUnequipedInInventory()
    {
        long price = 0;
        for (int i = 0; i < InventoryManager.instance.inventoryItems.Count; i++)
        {
            ItemData curItem = InventoryManager.instance.inventoryItems[i];
            if (curItem.m_eState == blame_messages.ItemStatus.Normal)
            {
                if (curItem.ItemSubKind >= ItemData.eITEM_SUB_KIND.JEWEL_ATTACK && curItem.ItemSubKind <= ItemData.eITEM_SUB_KIND.JEWEL_RESISTANCE)//jewel
                {
                    price += curItem.PriceSell;
                }
                else
                {
                    price += (long)(GetItemPrice(curItem, curItem.m_lLevel) * SellPrice_Quot);
                }
            }
        }

        return price;
    }
    /// <summary>
    /// Walks the list from the end so that removing an entry does not shift items not yet visited.
    /// One removal is made for each item in Normal state, whether locked or not.
    /// </summary>
    public void EmptyInventoryByRebirthSelling()
    {
        for (int i = InventoryManager.instance.inventoryItems.Count - 1; i >= 0; i--)
        {
            ItemData curItem = InventoryManager.instance.inventoryItems[i];
            if (curItem.m_eState == blame_messages.ItemStatus.Normal)
            {
                InventoryManager.instance.InventoryItemRemove(curItem, 1);
            }
        }
    }
    /// <summary>
    /// Same backward removal of every Normal-state item as EmptyInventoryByRebirthSelling.
    /// </summary>
    public void EmptySellingItemInInventory()
    {
        for (int i = InventoryManager.instance.inventoryItems.Count - 1; i >= 0; i--)
        {
            var curItem = InventoryManager.instance.inventoryItems[i];
            if (curItem.m_eState == blame_messages.ItemStatus.Normal)
            {
                InventoryManager.instance.InventoryItemRemove(curItem, 1);
            }
        }
    }
    #endregion
    #endregion


    #region 아이템 레벨 초기화
    /// <summary>
    /// Sets each equipped item back to level 1 and recomputes its stats with refresh on, so the
    /// player's totals drop by each item's stat difference.
    /// </summary>
    public void InitEquipedItemLevel()
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> curItem in playerInfo.curEquipItems.m_dicItems)
        {
            ItemData currentItemData = curItem.Value;
            if (currentItemData != null)
            {
                currentItemData.m_lLevel = 1;
                SetItemStatByLevel(currentItemData, currentItemData.m_lLevel, true);
            }
        }
    }
    #endregion
    #region Jewel작업

    /// <summary>
    /// When the target item is worn, the jewel's random options are added to the player's item
    /// status right away. The jewel then leaves the inventory with a count of 1.
    /// </summary>
    public void EquipJewel(ItemData item, ItemData jewel, int slotIdx)
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];

        if (item.m_eState == blame_messages.ItemStatus.Worn)//착용중이면
        {
            playerInfo.m_ItemStatus.AddAffectValue(jewel.m_randomOptions);
        }

        InventoryManager.instance.InventoryItemRemove(jewel, 1);
    }

    /// <summary>
    /// Reverses a socketed jewel. Its options are taken off the player's status only if the item is
    /// worn, and then the slot is cleared. An empty slot changes nothing.
    /// </summary>
    public void UnEquipJewel(ItemData itemData, int slotIdx)
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        if (itemData.m_jewels[slotIdx] != null)
        {
            if (itemData.m_eState == blame_messages.ItemStatus.Worn)
            {
                playerInfo.m_ItemStatus.ReduceAffectValue(itemData.m_jewels[slotIdx].m_randomOptions);
            }
            itemData.m_jewels[slotIdx] = null;
        }
    }

    public void SetJewelAfter(ItemData item)
    {
        //팝업이 열려있다면 One, Select, SelectCompare 세 가지 경우가 존재
        UI_ItemPopup uIPopup = (UI_ItemPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
        if (uIPopup != null)
        {
            // The popup is re-initialised with its own current buttons and compare mode, so it
            // keeps its layout while showing the updated item.
            UI_Inventory_ItemPopup.eBUTTON[] buttonsOption = uIPopup.buttonsOption;
            UI_Inventory_ItemPopup.eCOMPARE compare = uIPopup.compare;
            uIPopup.Init(item, buttonsOption, compare);
        }

        UI_Inventory_Compare uIComp = (UI_Inventory_Compare)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);
        if (uIComp != null)
        {
            uIComp.Init(item);
        }

        UI_InventoryItems uIInven = (UI_InventoryItems)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InventoryItems);
        uIInven.Refresh();
    }
    #endregion

    /// <summary>
    /// Returns the position of the first slot holding ITEM_UNIQUEIDBOX_EMPTY_INDEX, or -1 when
    /// every slot is in use or the array is empty.
    /// </summary>
    private long GetEmptyIndex(long[] tmpBox)
    {
        for (int i = 0; i < tmpBox.Length; i++)
        {
            if (tmpBox[i] == InGameItemManager.ITEM_UNIQUEIDBOX_EMPTY_INDEX)
            {
                return i;
            }
        }
        return -1;
    }
}
