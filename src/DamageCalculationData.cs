/*
 * Holds one character's combat stats, player or NPC, and rebuilds them from job and level tables,
 * equipped item status, active buffs, set items, shop purchases and potions. A DataSetting
 * overload fills it first; the player overload takes a snapshot of buff values with
 * SetSkillOptionData and combines it with item and level data. SetItemOptionDataOnEquip reuses
 * that snapshot to redo attack, defense and secondary stats after an equip change. Speeds are set
 * on their own by the BattlePerfomance overloads, the set-item speed methods and the on-equip
 * speed method. Per-hit skill modifiers come from SkillDataSetting, and results are read back
 * through the properties at the end.
 */
using UnityEngine;
using System.Collections.Generic;


public class DamageCalculationData
{
    // Attack speed & Move speed
    private float m_fMOVE_SPEED;
    private float m_fATTACK_SPEED;

    /// <summary>
    /// Set-item speed bonuses cached as fractions, for example 0.15 for a summed 15, written by the
    /// Get_SetItem methods and added into the player BattlePerfomance formula.
    /// </summary>
    private float m_itemAttackSpeed;
    private float m_itemMoveSpeed;

    // Combo Attack speed & Move speed
    private float m_fCOMBOMOVE_SPEED;
    private float m_fCOMBOATTACK_SPEED;

    /// <summary>
    /// Buff speed bonuses as fractions, written only by the two NPC BattlePerfomance overloads; the
    /// player overload keeps its ratios in locals.
    /// </summary>
    public float fATTACK_SPEED_UP_RATIO;
    public float fMOVE_SPEED_UP_RATIO;

    /// <summary>
    /// Per-hit skill modifiers, reset to zero and then at most one set by SkillDataSetting for the
    /// current hit.
    /// </summary>
    private int m_nTOTAL_SKILL_BUFF_PHYSICAL_ATTACK_ADD;
    private int m_nTOTAL_SKILL_BUFF_PHYSICAL_ATTACK_RATIO;
    private int m_nSKILL_PHYSICAL_DAMAGE_ADD;
    // HP Drain & HP Cost
    private float m_fTOTAL_HP_DRAIN_RATIO;
    private float m_fSKILL_HP_DRAIN_RATIO;

    // PVP
    private float m_fPVP_ATTACK_VALUE;
    private float m_fPVP_DEFENSE_VALUE;

    // DOT DAMAGE
    private float m_fSKILL_DOT_DAMAGE_RATIO;

    // ATTACK DEFENSE
    private float m_fPHYSICAL_ATTACK;
    private float m_fPHYSICAL_ATTACK_MULTI;
    private float m_fINC_ATTACK;
    private float m_fINC_DEFENSE;

    // SKILL
    private int m_nSKILL_PHYSICAL_DAMAGE_RATIO;

    // ITEM
    private int m_nLV_ATTACK = 0;
    private float m_fITEM_ATTACK = 0;
    private float m_fITEM_FIX_ATTACK_MIN = 0;
    private float m_fITEM_FIX_ATTACK_MAX = 0;
    private float m_fTOTAL_PHYSICAL_ATTACK_RATIO = 0;
    private float m_fTOTAL_PHYSICAL_ATTACK_ADD = 0;
    private float m_fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO = 0;

    /// <summary>
    /// Stored as a float although both DataSetting overloads assign a whole level to it.
    /// </summary>
    private float m_nCharacterLV = 0;
    private int m_nWeaponLV = 0;
    private float m_fTOTAL_DEFENSE = 0;
    // PLAUER SKILL DEFENCE
    private int nSKILL_PHY_POW_INT;
    private int nSKILL_PHY_POW_PER;
    private int nSKILL_PHY_POW_DOWN_PER;
    private int nSKILL_BUFF_PHYSICAL_DEFENSE_ADD;
    private int nSKILL_BUFF_PHYSICAL_DEFENSE_RATIO;
    private int nSKILL_BUFF_PHYSICAL_DEFENSE_DOWN_RATIO;
    private int nSKILL_PHY_DAMAGE_RATIO;

    // CRITICAL
    private float m_fTOTAL_CRITICAL_RATE = 0;
    private float m_fTOTAL_CRITICAL_POWER = 0;
    private float fSKILL_BUFF_CRITICAL_RATE_RATIO = 0;
    private float fSKILL_BUFF_CRITICAL_POWER_RATIO = 0;

    // ACCURACY
    private float m_fTOTAL_ACCURACY = 0;
    private float fSKILL_BUFF_ACCURACY_RATIO = 0;

    // DODGE
    private float m_fTOTAL_DODGE = 0;
    private float fSKILL_BUFF_DODGE_RATIO = 0;

    // HP
    private double m_fCURRENT_HIT_POINT = 0;
    private double m_fTOTAL_MAX_HP = 0;
    private float fSKILL_BUFF_MAX_HP_ADD = 0;
    private float fSKILL_BUFF_MAX_HP_RATIO = 0;

    // DEBUFF
    private float m_fTOTAL_DEBUFF_RESIST_RATE;
    /// <summary>
    /// Filled by the player DataSetting, while the NPC DataSetting writes the separate field behind
    /// fTOTAL_DEBUFF_RESIST_RATE.
    /// </summary>
    public float fTOTAL_DEBUFF_RESIST = 0;
    private int nSKILL_BUFF_DEBUFF_RESIST_ADD;
    private int nSKILL_BUFF_DEBUFF_RESIST_RATIO;

    private int nSKILL_HP_DRAIN_RATIO;


    // REDUCTION_DAMAGE
    private float m_fABSOLUTE_DAMAGE_ADD;
    private float m_fABSOLUTE_DANAGE_CUT;
    private float m_fREDUCTION_DAMAGE_RATIO;

    private int nSKILL_REDUCTION_DAMAGE_RATIO = 0;

    public float fTOTAL_PHYSICAL_DAMAGE_RATIO;

    /// <summary>
    /// Every field starts at its default of zero until a DataSetting overload or the other setters
    /// fill it.
    /// </summary>
    public DamageCalculationData()
    {
    }

    ~DamageCalculationData()
    {
    }

    /// <summary>
    /// Tests bit y counted from 1, so y of 1 reads the lowest bit. With x = 5 (binary 101), y = 3
    /// shifts to 1 and returns true, and y = 2 shifts to 2 and returns false. The default mask of 3
    /// used by callers passes for y of 1 and 2.
    /// </summary>
    private bool BIT_R(int x, int y)
    {
        return ((((x) >> ((y) - 1)) & 1) != 0);
    }

    // You should set skill buff data in here
    public void SetSkillOptionData(BuffController p_BuffController)
    {
        //Set skill option data
        nSKILL_PHY_POW_INT = p_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_ATTACK_UP_ADD);
        nSKILL_PHY_POW_PER = p_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_ATTACK_UP_RATIO);
        nSKILL_PHY_POW_DOWN_PER = p_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_ATTACK_DOWN_RATIO);
        nSKILL_BUFF_PHYSICAL_DEFENSE_ADD = p_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_DEFENSE_UP_ADD);
        nSKILL_BUFF_PHYSICAL_DEFENSE_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO);
        nSKILL_BUFF_PHYSICAL_DEFENSE_DOWN_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_DEFENSE_DOWN_RATIO);
        nSKILL_PHY_DAMAGE_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_DAMAGE_RATIO);

        fSKILL_BUFF_CRITICAL_RATE_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eCRITICAL_RATE_RATIO);
        fSKILL_BUFF_CRITICAL_POWER_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eCRITICAL_POWER_RATIO);

        fSKILL_BUFF_ACCURACY_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eACCURACY_RATIO);

        fSKILL_BUFF_DODGE_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eDODGE_RATIO);

        fSKILL_BUFF_MAX_HP_ADD = p_BuffController.GetBuffDataValue(eAffectCode.eMAX_HP_ADD);
        fSKILL_BUFF_MAX_HP_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eMAX_HP_RATIO);

        nSKILL_BUFF_DEBUFF_RESIST_ADD = p_BuffController.GetBuffDataValue(eAffectCode.eDEBUFF_RESIST_ADD);
        nSKILL_BUFF_DEBUFF_RESIST_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eDEBUFF_RESIST_RATIO);

        nSKILL_HP_DRAIN_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eHP_DRAIN_RATIO);

        nSKILL_REDUCTION_DAMAGE_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eREDUCTION_DAMAGE_RATIO);
    }

    /// <summary>
    /// Uses only player 0 and does not call SetSkillOptionData, so the buff values come from the
    /// most recent DataSetting or SetSkillOptionData call.
    /// </summary>
    public void SetItemOptionDataOnEquip(ItemData eItem)
    {
        PlayerInfo p_PlayerInfo = PlayerManager.instance.m_PlayerInfo[0];
        // The factor table row is chosen by job type and current level, so a level-up changes the
        // level-based bases used below.
        FactorListInfo p_FactorlistInfo = PlayerManager.instance.GetFactorInfo((byte)p_PlayerInfo.jobType, (int)p_PlayerInfo.level);

        // Attack
        SetAttackValues();

        // Defense
        SetDefenseValues();

        // Critical, Accuracy, Dodge
        SetTotalOptions(p_FactorlistInfo, p_PlayerInfo);
    }

    /// <summary>
    /// Sums the values of every entry whose affect code is attack speed up and scales by 0.01.
    /// Entries of 10 and 5 give 0.15, and an empty list gives 0. The result is also cached in
    /// m_itemAttackSpeed, so even a lookup overwrites the cached ratio.
    /// </summary>
    public float Get_SetItemAttackSpeed(List<SetItemData> setAffects)
    {
        float f_result = 0.0f;
        for (int i = 0; i < setAffects.Count; i++)
        {
            if (setAffects[i].affect.affectCode == eAffectCode.eATTACK_SPEED_UP_RATIO)
            {
                f_result += setAffects[i].affect.value;
            }
        }
        m_itemAttackSpeed = f_result * 0.01f;
        return m_itemAttackSpeed;
    }

    /// <summary>
    /// Same summing as the attack version but for move speed up entries; the fraction is cached in
    /// m_itemMoveSpeed.
    /// </summary>
    public float Get_SetItemMoveSpeed(List<SetItemData> setAffects)
    {
        float f_result = 0.0f;
        for (int i = 0; i < setAffects.Count; i++)
        {
            if (setAffects[i].affect.affectCode == eAffectCode.eMOVE_SPEED_UP_RATIO)
            {
                f_result += setAffects[i].affect.value;
            }
        }
        m_itemMoveSpeed = f_result * 0.01f;
        return m_itemMoveSpeed;
    }

    /// <summary>
    /// Multiplies the current speeds, so it must run after a base speed has been set. A speed of
    /// 1.0 with a set ratio of 0.15 becomes 1.15.
    /// </summary>
    public void Set_SetItemSpeedAffect(List<SetItemData> setAffects)
    {
        m_itemAttackSpeed = Get_SetItemAttackSpeed(setAffects);
        m_itemMoveSpeed = Get_SetItemMoveSpeed(setAffects);

        m_fATTACK_SPEED *= 1 + m_itemAttackSpeed;
        m_fMOVE_SPEED *= 1 + m_itemMoveSpeed;
    }

    /// <summary>
    /// Divides by the factor worked out from the list it is given, so the list must give the same
    /// sums as the one applied or the speed will not return to its prior value; 1.15 divided by
    /// 1.15 restores 1.0. The Get calls also replace the cached ratios with this list's values.
    /// </summary>
    public void SetOut_SetItemSpeedAffect(List<SetItemData> setAffects)
    {
        float f_attackSpeed, f_moveSpeed;
        f_attackSpeed = Get_SetItemAttackSpeed(setAffects);
        f_moveSpeed = Get_SetItemMoveSpeed(setAffects);

        m_fATTACK_SPEED /= 1 + f_attackSpeed;
        m_fMOVE_SPEED /= 1 + f_moveSpeed;
    }

    /// <summary>
    /// Refreshes only the cached ratios without touching the speeds, so the next player
    /// BattlePerfomance call picks up the new set bonuses.
    /// </summary>
    public void Set_AfterSetOutItemSpeedAffect(List<SetItemData> setAffects)
    {
        m_itemAttackSpeed = Get_SetItemAttackSpeed(setAffects);
        m_itemMoveSpeed = Get_SetItemMoveSpeed(setAffects);
    }

    // 공격력에 대한 계산만 들어있는 함수입니다.
    private void SetAttackValues()
    {
        // Attack values always come from player 0 rather than from a passed-in player.
        PlayerInfo p_PlayerInfo = PlayerManager.instance.m_PlayerInfo[0];
        ItemStatus p_ItemStatus = p_PlayerInfo.m_ItemStatus;

        m_fITEM_ATTACK = p_PlayerInfo.m_ItemStatus.attack;
        // The fixed attack range is the item attack scaled by the game-wide damage range bounds;
        // attack 100 with bounds 0.9 and 1.1 gives 90 to 110.
        m_fITEM_FIX_ATTACK_MIN = p_ItemStatus.attack * InGameItemManager.instance.Damage_Range_Min;
        m_fITEM_FIX_ATTACK_MAX = p_ItemStatus.attack * InGameItemManager.instance.Damage_Range_Max;

        // Item and buff percentages are added into one ratio, so 20 from items and 10 from buffs
        // give 30.
        m_fTOTAL_PHYSICAL_ATTACK_RATIO = p_ItemStatus.GetAffectValue(eAffectCode.ePHYSICAL_ATTACK_UP_RATIO) + nSKILL_PHY_POW_PER;
        m_fTOTAL_PHYSICAL_ATTACK_ADD = p_ItemStatus.GetAffectValue(eAffectCode.ePHYSICAL_ATTACK_UP_ADD) + nSKILL_PHY_POW_INT;
        m_fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO = nSKILL_PHY_POW_DOWN_PER;

        // Caps the attack down ratio at 100; values under 100 pass through unchanged.
        if (m_fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO > 100)
            m_fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO = 100;


        // Weapon Level
        if (PlayerManager.instance.m_PlayerInfo[0].curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT] != null)
        {
            m_nWeaponLV = (int)PlayerManager.instance.m_PlayerInfo[0].curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT].m_lLevel;
        }
        else
        {
            m_nWeaponLV = 0;
        }
    }
    // 방어력에 대한 계산만 들어있는 함수입니다.
    private void SetDefenseValues()
    {
        PlayerInfo p_PlayerInfo = PlayerManager.instance.m_PlayerInfo[0];
        ItemStatus p_ItemStatus = p_PlayerInfo.m_ItemStatus;
        // The factor row gives level-based defense and max HP for the player's job and level.
        FactorListInfo p_FactorlistInfo = PlayerManager.instance.GetFactorInfo((byte)p_PlayerInfo.jobType, (int)p_PlayerInfo.level);

        float baseDefende = p_FactorlistInfo.m_fLV_DEFENSE + p_ItemStatus.fTOTAL_ITEM_DEFENSE;
        // Adds the percent bonus to the base, then the flat bonuses, then applies the down ratio.
        // Base 100, ratio 30, flat 10 and down 25 give 100 × 1.3 = 130, plus 10 = 140, times 0.75
        // = 105. A down ratio of 100 makes the factor zero.
        m_fTOTAL_DEFENSE = (baseDefende
                            * (1 + ((p_ItemStatus.GetAffectValue(eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO) + nSKILL_BUFF_PHYSICAL_DEFENSE_RATIO) * 0.01f))
                           + p_ItemStatus.GetAffectValue(eAffectCode.ePHYSICAL_DEFENSE_UP_ADD) + nSKILL_BUFF_PHYSICAL_DEFENSE_ADD)
                            * (1 - nSKILL_BUFF_PHYSICAL_DEFENSE_DOWN_RATIO * 0.01f);


        float baseHP = p_FactorlistInfo.m_nLV_MAX_HP + p_ItemStatus.hp;
        // The condition reduces to offline or in a village; only then is max HP computed locally,
        // otherwise the value in imaxHP is used. Base 1000 with a ratio of 10 and flat 50 gives
        // 1150.
        if (InGameManager.instance.m_bOffLine || (!InGameManager.instance.m_bOffLine && MapManager.instance.m_bVillage))
            m_fTOTAL_MAX_HP = baseHP * (1 + ((p_ItemStatus.GetAffectValue(eAffectCode.eMAX_HP_RATIO) + fSKILL_BUFF_MAX_HP_RATIO) * 0.01f)) + p_ItemStatus.GetAffectValue(eAffectCode.eMAX_HP_ADD) + fSKILL_BUFF_MAX_HP_ADD;
        else
            m_fTOTAL_MAX_HP = p_PlayerInfo.imaxHP;
    }

    /// <summary>
    /// Full rebuild of a player's stats. It refreshes the buff snapshot first because the attack,
    /// defense, secondary and HP formulas below all read it.
    /// </summary>
    public void DataSetting(PlayerInfo p_PlayerInfo, BuffController p_BuffController)
    {
        PlayerLevelUpData p_LevelupData = PlayerManager.instance.m_playerLevelupData[(int)p_PlayerInfo.level];

        FactorListInfo p_FactorlistInfo = PlayerManager.instance.GetFactorInfo((byte)p_PlayerInfo.jobType, (int)p_PlayerInfo.level);

        SetSkillOptionData(p_BuffController);

        // ATK, FIXED ATK
        m_nLV_ATTACK = p_FactorlistInfo.m_nLV_ATTACK;
        m_fITEM_ATTACK = p_PlayerInfo.m_ItemStatus.attack;
        // Shop bonuses are applied only when the name equals that of player 0, whose purchase
        // dictionary SetShopStatAdd reads.
        if (p_PlayerInfo.strName.Equals(PlayerManager.instance.m_PlayerInfo[0].strName))
        {
            foreach (int item_ShopIndex in p_PlayerInfo.myShopPurchaseDic.Keys)
            {
                SetShopStatAdd(item_ShopIndex);
            }
        }
        // The attack range, ratios and down cap repeat the steps in SetAttackValues, but here they
        // read the passed-in player instead of player 0.
        m_fITEM_FIX_ATTACK_MIN = p_PlayerInfo.m_ItemStatus.attack * InGameItemManager.instance.Damage_Range_Min;
        m_fITEM_FIX_ATTACK_MAX = p_PlayerInfo.m_ItemStatus.attack * InGameItemManager.instance.Damage_Range_Max;

        m_fTOTAL_PHYSICAL_ATTACK_RATIO = p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.ePHYSICAL_ATTACK_UP_RATIO) + nSKILL_PHY_POW_PER;
        m_fTOTAL_PHYSICAL_ATTACK_ADD = p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.ePHYSICAL_ATTACK_UP_ADD) + nSKILL_PHY_POW_INT;
        m_fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO = nSKILL_PHY_POW_DOWN_PER;

        if (m_fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO > 100)
            m_fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO = 100;

        // Same defense formula as SetDefenseValues, split into the pre-down total and the down
        // factor.
        float finalTotalDefense = (p_FactorlistInfo.m_fLV_DEFENSE + p_PlayerInfo.m_ItemStatus.fTOTAL_ITEM_DEFENSE)
                                    * (1 + ((p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO) + nSKILL_BUFF_PHYSICAL_DEFENSE_RATIO) * 0.01f))
                                    + p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.ePHYSICAL_DEFENSE_UP_ADD) + nSKILL_BUFF_PHYSICAL_DEFENSE_ADD;

        float minusRatio = (1 - nSKILL_BUFF_PHYSICAL_DEFENSE_DOWN_RATIO * 0.01f);
        m_fTOTAL_DEFENSE = finalTotalDefense * minusRatio;

        // basic option
         SetTotalOptions(p_FactorlistInfo, p_PlayerInfo);

        // character level
        m_nCharacterLV = (int)p_PlayerInfo.level;

        //weapon weightvalue
        if (p_PlayerInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT] != null)
        {
            m_nWeaponLV = (int)p_PlayerInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT].m_lLevel;
        }
        else
        {
            m_nWeaponLV = 0;
        }

        // Max HP follows the same offline or village rule as SetDefenseValues.
        float baseHP = p_FactorlistInfo.m_nLV_MAX_HP + p_PlayerInfo.m_ItemStatus.hp;
        if (InGameManager.instance.m_bOffLine || (!InGameManager.instance.m_bOffLine && MapManager.instance.m_bVillage))
            m_fTOTAL_MAX_HP = baseHP * (1 + ((p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eMAX_HP_RATIO) + fSKILL_BUFF_MAX_HP_RATIO) * 0.01f)) + p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eMAX_HP_ADD) + fSKILL_BUFF_MAX_HP_ADD;
        else
            m_fTOTAL_MAX_HP = p_PlayerInfo.imaxHP;

        // DEBUFF RESIST
        float baseDebuffResist = p_FactorlistInfo.m_fLV_DEBUFF_RESIST + p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eITEM_DEBUFF_RESIST);
        // Debuff resist uses the percent-then-flat pattern: base 40 with ratio 25 and flat 5 gives
        // 55.
        fTOTAL_DEBUFF_RESIST = baseDebuffResist * (1 + ((p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eDEBUFF_RESIST_RATIO) + nSKILL_BUFF_DEBUFF_RESIST_RATIO) * 0.01f))
                + p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eDEBUFF_RESIST_ADD) + nSKILL_BUFF_DEBUFF_RESIST_ADD;

        // pvp
        m_fPVP_ATTACK_VALUE = p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.ePVP_DAMAGE_ATT_RATIO);
        m_fPVP_DEFENSE_VALUE = p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.ePVP_DAMAGE_DEF_RATIO);

        // The physical damage ratio adds the item affect to the buff value from the snapshot, not
        // to the per-hit skill value set by SkillDataSetting.
        fTOTAL_PHYSICAL_DAMAGE_RATIO = p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.ePHYSICAL_DAMAGE_RATIO) + nSKILL_PHY_DAMAGE_RATIO;
    }

    /// <summary>
    /// Also read by SetItemOptionDataOnEquip, so it depends on the buff snapshot already being
    /// taken.
    /// </summary>
    public void SetTotalOptions(FactorListInfo factorInfo, PlayerInfo p_PlayerInfo)
    {
        // CRITICAL
        float baseCriticalRate = factorInfo.m_fLV_CRITICAL_RATE + p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eITEM_CRITICAL_RATE);
        // Critical rate is purely additive: base 5 plus an item ratio of 3 plus a buff of 2 gives
        // 10. This differs from the multiplied stats below.
        m_fTOTAL_CRITICAL_RATE = baseCriticalRate + p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eCRITICAL_RATE_RATIO) + fSKILL_BUFF_CRITICAL_RATE_RATIO;

        float baseCriticalPower = factorInfo.m_fLV_CRITICAL_POWER + p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eITEM_CRITICAL_POWER);
        // Critical power scales the base by the summed percentages; 150 with 20 percent gives 180.
        m_fTOTAL_CRITICAL_POWER = baseCriticalPower *
            (1 + ((p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eCRITICAL_POWER_RATIO) + fSKILL_BUFF_CRITICAL_POWER_RATIO) * 0.01f));

        // ACCURACY
        float baseAccuracyRate = factorInfo.m_fLV_ACCURACY + p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eITEM_ACCURACY);
        // Accuracy and dodge use the same percent scaling as critical power.
        m_fTOTAL_ACCURACY = baseAccuracyRate * (1 + ((p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eACCURACY_RATIO) + fSKILL_BUFF_ACCURACY_RATIO) * 0.01f));

        // DODGE
        float baseDodgeRate = factorInfo.m_fLV_DODGE + p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eITEM_DODGE);
        m_fTOTAL_DODGE = baseDodgeRate * (1 + ((p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eDODGE_RATIO) + fSKILL_BUFF_DODGE_RATIO) * 0.01f));
    }

    /// <summary>
    /// Sets speeds from job data and item percentages only, without buffs or set-item bonuses; base
    /// 1.0 with 10 gives 1.1.
    /// </summary>
    public void Set_SetOptionSpeed(PlayerInfo p_PlayerInfo)
    {
        PlayerDataInfo p_PlayerInfo_ = PlayerManager.instance.m_PlayerDataInfo[(byte)p_PlayerInfo.jobType];
        float baseAtkSpeed = p_PlayerInfo_.atk_Speed;
        float addAtkSpeedRatio = p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eATTACK_SPEED_UP_RATIO);
        m_fATTACK_SPEED = baseAtkSpeed * (1 + (addAtkSpeedRatio * 0.01f));

        // move_Speed
        float baseMoveSpeed = p_PlayerInfo_.move_Speed;
        float addMoveSpeedRatio = p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eMOVE_SPEED_UP_RATIO);
        m_fMOVE_SPEED = baseMoveSpeed * (1 + (addMoveSpeedRatio * 0.01f));
    }

    /// <summary>
    /// Item and buff up percentages add together and the buff down percentage then scales the sum.
    /// Base 1.0, item 10, buff up 20 and down 10 give 1.3 × 0.9 = 1.17.
    /// </summary>
    public void Set_SetOptionSpeedOnEquip(PlayerInfo p_PlayerInfo)
    {
        PlayerDataInfo p_PlayerInfo_ = PlayerManager.instance.m_PlayerDataInfo[(byte)p_PlayerInfo.jobType];

        float addAtkSpeedRatio = p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eATTACK_SPEED_UP_RATIO) / 100f;
        // Buffs are read through the player's character base, not through a passed-in controller.
        float addAtkSpeedRatio_skill = p_PlayerInfo.playerCharBase.m_BuffController.GetBuffDataValue(eAffectCode.eATTACK_SPEED_UP_RATIO) / 100f;
        float minusAtkSpeedRatio_skill = p_PlayerInfo.playerCharBase.m_BuffController.GetBuffDataValue(eAffectCode.eATTACK_SPEED_DOWN_RATIO) / 100f;

        float totalAtkSpeedRatio_mutiply = (1 + addAtkSpeedRatio_skill + addAtkSpeedRatio) * (1 - minusAtkSpeedRatio_skill);

        m_fATTACK_SPEED = p_PlayerInfo_.atk_Speed * (totalAtkSpeedRatio_mutiply);

        // move_Speed
        float addMoveSpeedRatio = p_PlayerInfo.m_ItemStatus.GetAffectValue(eAffectCode.eMOVE_SPEED_UP_RATIO) / 100f;
        float addMoveSpeedRatio_skill = p_PlayerInfo.playerCharBase.m_BuffController.GetBuffDataValue(eAffectCode.eMOVE_SPEED_UP_RATIO) / 100f;
        float minusMoveSpeedRatio_skill = p_PlayerInfo.playerCharBase.m_BuffController.GetBuffDataValue(eAffectCode.eMOVE_SPEED_DOWN_RATIO) / 100f;

        float totalMoveSpeedRatio_mutiply = (1 + addMoveSpeedRatio_skill + addMoveSpeedRatio) * (1 - minusMoveSpeedRatio_skill);

        m_fMOVE_SPEED = p_PlayerInfo_.move_Speed * totalMoveSpeedRatio_mutiply;
    }

    //포션사용시
    public void SetMyPotion(int potionCode)
    {
        // Potions are looked up in player 0's dictionary, so the code must be a key there.
        PlayerInfo p_PlayerInfo = PlayerManager.instance.m_PlayerInfo[0];
        switch (p_PlayerInfo.myPotionDic[potionCode].PotionKind)
        {
            case PotionData.ePOTION_KIND.ATTACK:
                // The attack multiplier is replaced, not stacked; a ratio of 150 sets it to 1.5.
                m_fPHYSICAL_ATTACK_MULTI = (float)p_PlayerInfo.myPotionDic[potionCode].PotionEffectRatio / 100;
            break;
            case PotionData.ePOTION_KIND.HEAL:
                // Heals a percentage of max HP and clamps the result. Max 2000 with ratio 30 adds
                // 600, and a current 1700 would reach 2300 and is cut to 2000.
                double addHp = fMAX_HIT_POINT * (double)p_PlayerInfo.myPotionDic[potionCode].PotionEffectRatio / 100;
                        fCURRENT_HIT_POINT += addHp;
                if (fCURRENT_HIT_POINT > fMAX_HIT_POINT)
                {
                    fCURRENT_HIT_POINT = fMAX_HIT_POINT;
                }
            break;
        }
    }

    /// <summary>
    /// Each call overwrites the increase rather than adding to it, so with several purchases of one
    /// stat type the last one iterated decides. Level 0 entries and other stat types change
    /// nothing.
    /// </summary>
    public void SetShopStatAdd(int shopCode)
    {  
        PlayerInfo p_PlayerInfo = PlayerManager.instance.m_PlayerInfo[0];
        switch (p_PlayerInfo.myShopPurchaseDic[shopCode].StatType)
        {
            case ShopData.eSTAT_TYPE.ATTACK_VALUE:   
                if (p_PlayerInfo.myShopPurchaseDic[shopCode].Level > 0)
                {
                    m_fINC_ATTACK = SpellBookLvUpFactorData.GetAttackRatio(p_PlayerInfo.myShopPurchaseDic[shopCode].Level,true);
                }
                break;

            case ShopData.eSTAT_TYPE.DEFENSE_VALUE:
                if (p_PlayerInfo.myShopPurchaseDic[shopCode].Level > 0)
                {
                    m_fINC_DEFENSE = SpellBookLvUpFactorData.GetDefenseRatio(p_PlayerInfo.myShopPurchaseDic[shopCode].Level, true);
                }
                break;
        }
    }

    /// <summary>
    /// NPC stats come straight from the NPC properties plus a few buffs. Unlike the player
    /// overload, it does not refresh the buff snapshot fields.
    /// </summary>
    public void DataSetting(NpcInfo.NpcProp p_NpcProp, BuffController p_BuffController, eCharacter eNpcType)
    {
        m_nLV_ATTACK = 0;

        int buff_ADD_ATTACK = p_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_ATTACK_UP_ADD);
        int buff_RATIO_ATTACK = p_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_ATTACK_UP_RATIO);
        int buff_RATIO_MINUS_ATTACK = p_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_ATTACK_DOWN_RATIO);
        int buff_RATIO_DEF = p_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO);

        m_fTOTAL_ACCURACY = p_NpcProp.Accuracy_Rate;
        m_fTOTAL_DODGE = p_NpcProp.Dodge_Rate;
        m_fTOTAL_CRITICAL_RATE = p_NpcProp.Critical_Rate;
        m_fTOTAL_CRITICAL_POWER = p_NpcProp.Critical_Power;

        // The NPC attack range is 90 to 110 percent of its attack value, so 200 gives 180 to 220.
        m_fITEM_FIX_ATTACK_MIN = p_NpcProp.Npc_AttackValue * 0.9f;
        m_fITEM_FIX_ATTACK_MAX = p_NpcProp.Npc_AttackValue * 1.1f;

        m_fTOTAL_PHYSICAL_ATTACK_RATIO = buff_RATIO_ATTACK;
        m_fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO = buff_RATIO_MINUS_ATTACK;
        m_fTOTAL_PHYSICAL_ATTACK_ADD = buff_ADD_ATTACK;

        m_nCharacterLV = p_NpcProp.Npc_Level;
        m_nWeaponLV = 0;

        // Hero NPCs override the level with their summon experience level.
        if(eNpcType == eCharacter.eHERONPC)
            m_nCharacterLV = (int)p_NpcProp.SummonExpLevel;

        // Only the defense up ratio applies to NPCs; 200 with 15 gives 230.
        m_fTOTAL_DEFENSE = p_NpcProp.Npc_DefenseValue * (1 + (buff_RATIO_DEF * 0.01f));
        m_fTOTAL_MAX_HP = p_NpcProp.Npc_HPValue;

        m_fTOTAL_DEBUFF_RESIST_RATE = p_NpcProp.DeBuffResist;

        m_fREDUCTION_DAMAGE_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eREDUCTION_DAMAGE_RATIO);
    }

    /// <summary>
    /// Clears all six skill fields on every call, then sets at most one from the affect code of the
    /// given hit. A null skill, or a code not listed below, leaves them all zero. The hit index
    /// must be valid for both the code and value arrays.
    /// </summary>
    public void SkillDataSetting(SkillDataInfo.SkillInfo p_SkillInfo, int p_HitIndex)
    {
        m_nTOTAL_SKILL_BUFF_PHYSICAL_ATTACK_ADD = 0;
        m_nTOTAL_SKILL_BUFF_PHYSICAL_ATTACK_RATIO = 0;
        m_nSKILL_PHYSICAL_DAMAGE_ADD = 0;
        m_nSKILL_PHYSICAL_DAMAGE_RATIO = 0;

        m_fSKILL_HP_DRAIN_RATIO = 0;
        m_fSKILL_DOT_DAMAGE_RATIO = 0;

        if (p_SkillInfo != null)
        {
            switch (p_SkillInfo.system_Affect_Code[p_HitIndex])
            {
                case eAffectCode.ePHYSICAL_DAMAGE_ADD:
                    m_nSKILL_PHYSICAL_DAMAGE_ADD = p_SkillInfo.system_Affect_Value[p_HitIndex];
                    break;

                case eAffectCode.ePHYSICAL_DAMAGE_RATIO:
                    m_nSKILL_PHYSICAL_DAMAGE_RATIO = p_SkillInfo.system_Affect_Value[p_HitIndex];
                    break;

                case eAffectCode.ePHYSICAL_ATTACK_UP_ADD:
                    m_nTOTAL_SKILL_BUFF_PHYSICAL_ATTACK_ADD = p_SkillInfo.system_Affect_Value[p_HitIndex];
                    break;

                case eAffectCode.ePHYSICAL_ATTACK_UP_RATIO:
                    m_nTOTAL_SKILL_BUFF_PHYSICAL_ATTACK_RATIO = p_SkillInfo.system_Affect_Value[p_HitIndex];
                    break;

                case eAffectCode.eHP_DRAIN_RATIO:
                    m_fSKILL_HP_DRAIN_RATIO = p_SkillInfo.system_Affect_Value[p_HitIndex];
                    break;

                case eAffectCode.eDOT_DAMAGE_RATIO:
                    m_fSKILL_DOT_DAMAGE_RATIO = p_SkillInfo.system_Affect_Value[p_HitIndex];
                    break;
            }
        }
    }

    /// <summary>
    /// Each speed is recomputed only when its flag bit is set in the mask. Base attack speed 1.0
    /// with up 30 and down 20 gives 1.3 × 0.8 = 1.04.
    /// </summary>
    public void BattlePerfomance(NpcAI p_NpcAI, BuffController p_BuffController, int p_iMask = 3)
    {
        if (BIT_R(p_iMask, (int)StatusFlag.ATTACK_SPEED))
        {
            fATTACK_SPEED_UP_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eATTACK_SPEED_UP_RATIO) / 100f;
            float minusAtkSpeedRatio = p_BuffController.GetBuffDataValue(eAffectCode.eATTACK_SPEED_DOWN_RATIO) / 100f;
            m_fATTACK_SPEED = p_NpcAI.m_NpcProp.Att_Speed * (1 + fATTACK_SPEED_UP_RATIO) * (1 - minusAtkSpeedRatio);
        }

        if (BIT_R(p_iMask, (int)StatusFlag.MOVE_SPEED))
        {
            fMOVE_SPEED_UP_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eMOVE_SPEED_UP_RATIO) / 100f;
            float minusMoveSpeedRatio = p_BuffController.GetBuffDataValue(eAffectCode.eMOVE_SPEED_DOWN_RATIO) / 100f;
            m_fMOVE_SPEED = p_NpcAI.m_NpcProp.Run_Speed * (1 + fMOVE_SPEED_UP_RATIO) * (1 - minusMoveSpeedRatio);
        }
    }

    /// <summary>
    /// Same as the NPC overload, but the base speeds come from the hero NPC's player-style
    /// properties.
    /// </summary>
    public void BattlePerfomance(HeroNpcAI p_NpcAI, BuffController p_BuffController, int p_iMask = 3)
    {
        if (BIT_R(p_iMask, (int)StatusFlag.ATTACK_SPEED))
        {
            fATTACK_SPEED_UP_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eATTACK_SPEED_UP_RATIO) / 100f;
            float minusAtkSpeedRatio = p_BuffController.GetBuffDataValue(eAffectCode.eATTACK_SPEED_DOWN_RATIO) / 100f;
            m_fATTACK_SPEED = p_NpcAI.m_PlayerNpcProp.Att_Speed * (1 + fATTACK_SPEED_UP_RATIO) * (1 - minusAtkSpeedRatio);
        }

        if (BIT_R(p_iMask, (int)StatusFlag.MOVE_SPEED))
        {
            fMOVE_SPEED_UP_RATIO = p_BuffController.GetBuffDataValue(eAffectCode.eMOVE_SPEED_UP_RATIO) / 100f;
            float minusMoveSpeedRatio = p_BuffController.GetBuffDataValue(eAffectCode.eMOVE_SPEED_DOWN_RATIO) / 100f;
            m_fMOVE_SPEED = p_NpcAI.m_PlayerNpcProp.Run_Speed * (1 + fMOVE_SPEED_UP_RATIO) * (1 - minusMoveSpeedRatio);
        }
    }

    /// <summary>
    /// The cached set-item fraction joins the buff up ratio inside the additive factor. Base 1.0,
    /// buff up 20, set bonus 0.15 and down 10 give 1.35 × 0.9 = 1.215. A fresh value needs one of
    /// the Get_SetItem methods or Set_AfterSetOutItemSpeedAffect to have run.
    /// </summary>
    public void BattlePerfomance(PlayerInfo p_PlayerInfo, BuffController p_BuffController, int p_iMask = 3)
    {
        PlayerDataInfo p_PlayerDataInfo=PlayerManager.instance.m_PlayerDataInfo[(byte)p_PlayerInfo.jobType];

        if (BIT_R(p_iMask, (int)StatusFlag.ATTACK_SPEED))
        {
            float addAtkSpeedRatio = p_BuffController.GetBuffDataValue(eAffectCode.eATTACK_SPEED_UP_RATIO) / 100f;
            float minusAtkSpeedRatio = p_BuffController.GetBuffDataValue(eAffectCode.eATTACK_SPEED_DOWN_RATIO) / 100f;
            m_fATTACK_SPEED = p_PlayerDataInfo.atk_Speed * (1 + addAtkSpeedRatio + m_itemAttackSpeed) * (1 - minusAtkSpeedRatio);
        }

        if (BIT_R(p_iMask, (int)StatusFlag.MOVE_SPEED))
        {
            float addMoveSpeedRatio = p_BuffController.GetBuffDataValue(eAffectCode.eMOVE_SPEED_UP_RATIO) / 100f;
            float minusMoveSpeedRatio = p_BuffController.GetBuffDataValue(eAffectCode.eMOVE_SPEED_DOWN_RATIO) / 100f;
            m_fMOVE_SPEED = p_PlayerDataInfo.move_Speed * (1 + addMoveSpeedRatio + m_itemMoveSpeed) * (1 - minusMoveSpeedRatio);
        }

    }

    /// <summary>
    /// Works out a combo bonus in proportion to the current speed and the combo count, capped at
    /// the stance maximum.
    /// </summary>
    public void ComboOption_Set(PlayerInfo p_PlayerInfo, BuffController p_BuffController, int ComboCount, int p_iMask = 3)
    {
        PlayerDataInfo playerData = PlayerManager.instance.m_PlayerDataInfo[(byte)p_PlayerInfo.jobType];

        // The stance index comes from the currently playing character's stance type minus 1, not
        // from the passed-in player.
        int index = (int)UserManager.instance.m_CurPlayingCharInfo.playerInfo.m_eStanceType - 1;
        PlayerStanceInfo p_PlayerStanceInfo = PlayerManager.instance.GetPlayerStanceInfo(p_PlayerInfo.playerCharBase, index);

        //max체크
        if (ComboCount >= p_PlayerStanceInfo.m_nStanceComboEffect_Max)
        {
            ComboCount = p_PlayerStanceInfo.m_nStanceComboEffect_Max;
        }

        // The move branch is an else-if, so a mask with the attack-speed bit set updates only the
        // combo attack speed.
        if (BIT_R(p_iMask, (int)StatusFlag.ATTACK_SPEED))
        {
            // With attack speed 1.2 and an effect value of 50, each combo adds 1.2 / 1000 × 50 =
            // 0.06, so 3 combos give 0.18.
            float addAtkSpped = p_PlayerInfo.playerCharBase.damageCalculationData.fATTACK_SPEED / 1000 * p_PlayerStanceInfo.m_nStanceComboEffect_Value;
            m_fCOMBOATTACK_SPEED = addAtkSpped * ComboCount;
        }
        else if (BIT_R(p_iMask, (int)StatusFlag.MOVE_SPEED))
        {
            float addMoveSpeed = p_PlayerInfo.playerCharBase.damageCalculationData.fMOVE_SPEED / 1000 * p_PlayerStanceInfo.m_nStanceComboEffect_Value;
            m_fCOMBOMOVE_SPEED = addMoveSpeed * ComboCount;
        }
    }

    public void ComboOption_Remove(PlayerInfo p_PlayerInfo, BuffController p_BuffController, int ComboCount, int p_iMask = 3)
    {

    }

    //마을에서 캐릭터 이동속도
    public void SetPlayerMoveSpeedOnVillge(PlayerInfo p_PlayerInfo, BuffController p_BuffController, int p_iMask = 3)
    {
        PlayerDataInfo p_PlayerDataInfo = PlayerManager.instance.m_PlayerDataInfo[(byte)p_PlayerInfo.jobType];
        if (BIT_R(p_iMask, (int)StatusFlag.MOVE_SPEED))
        {
            float addMoveSpeedRatio = p_BuffController.GetBuffDataValue(eAffectCode.eMOVE_SPEED_UP_RATIO) / 100f;
            m_fMOVE_SPEED = p_PlayerDataInfo.move_Speed + (p_PlayerDataInfo.move_Speed * addMoveSpeedRatio);
        }
    }

    public void SetUpgradeAttackValueByWeapos(uint upgradeAtkVal)
    {
    }

    /************************************************************
     ********************Getter & Setter*************************
     ************************************************************/

    public int nWeaponLV
    {
        get 
        {
            return (int)m_nWeaponLV;
        }
    }

    /// <summary>
    /// A float, because the field behind it is stored as a float.
    /// </summary>
    public float nCharacterLV
    {
        get
        {
            return m_nCharacterLV;
        }
    }

    public int nLV_ATTACK { get { return m_nLV_ATTACK; } }



    public float fITEM_ATTACK { get { return m_fITEM_ATTACK; } }
    public float fITEM_FIX_ATTACK_MIN { get { return m_fITEM_FIX_ATTACK_MIN; } }
    /// <summary>
    /// Holds a summed percentage, such as 30, not a fraction.
    /// </summary>
    public float fTOTAL_PHYSICAL_ATTACK_RATIO
    {
        get
        {
            return m_fTOTAL_PHYSICAL_ATTACK_RATIO;
        }
        set
        {
            m_fTOTAL_PHYSICAL_ATTACK_RATIO = value;
        }
    }


    public float fTOTAL_PHYSICAL_ATTACK_ADD { get { return m_fTOTAL_PHYSICAL_ATTACK_ADD; } }

    public float fITEM_FIX_ATTACK_MAX { get { return m_fITEM_FIX_ATTACK_MAX; } }
    /// <summary>
    /// At most 100 after the cap in the attack calculations; the NPC overload copies the buff value
    /// without a cap.
    /// </summary>
    public float fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO { get { return m_fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO; } }

    public float fTOTAL_DEFENSE
    {
        get
        {
            return m_fTOTAL_DEFENSE;
        }
        set
        {
            m_fTOTAL_DEFENSE = value;
        }
    }

    public float fTOTAL_CRITICAL_RATE
    {
        get 
        {
            return m_fTOTAL_CRITICAL_RATE; 
        }
        set 
        {
            m_fTOTAL_CRITICAL_RATE = value; 
        }
    }

    public float fTOTAL_ACCURACY
    {
        get
        {
            return m_fTOTAL_ACCURACY; 
        }
        set
        {
            m_fTOTAL_ACCURACY = value;
        }
    }

    public float fTOTAL_DODGE
    {
        get
        {
            return m_fTOTAL_DODGE;
        }
        set
        {
            m_fTOTAL_DODGE = value;
        }
    }

    

    public float fTOTAL_CRITICAL_POWER
    {
        get 
        {
            return m_fTOTAL_CRITICAL_POWER; 
        }
        set 
        {
            m_fTOTAL_CRITICAL_POWER = value; 
        }
    }

    /// <summary>
    /// Settable from outside; within this class only SetMyPotion changes it, and it clamps the
    /// result to fMAX_HIT_POINT.
    /// </summary>
    public double fCURRENT_HIT_POINT
    {
        get { return m_fCURRENT_HIT_POINT; }
        set { m_fCURRENT_HIT_POINT = value; }
    }

    /// <summary>
    /// Read-only; it changes only through DataSetting or SetDefenseValues.
    /// </summary>
    public double fMAX_HIT_POINT { get { return m_fTOTAL_MAX_HP; } }

    public int nSKILL_PHYSICAL_DAMAGE_ADD { get { return m_nSKILL_PHYSICAL_DAMAGE_ADD; } }
    public int nSKILL_PHYSICAL_DAMAGE_RATIO { get { return m_nSKILL_PHYSICAL_DAMAGE_RATIO; } }

    /// <summary>
    /// Written by several routines, so the last one called wins: BattlePerfomance, the on-equip and
    /// set-option speed methods, the village method and the set-item multiply and divide.
    /// </summary>
    public float fMOVE_SPEED

    {
        get
        {
            return m_fMOVE_SPEED;
        }
        set
        {
            m_fMOVE_SPEED = value;
        }
    }

    public float fATTACK_SPEED
    {
        get
        {
            return m_fATTACK_SPEED;
        }
        set
        {
            m_fATTACK_SPEED = value;
        }
    }

    /// <summary>
    /// The NPC DataSetting fills the field behind this; the player path fills fTOTAL_DEBUFF_RESIST
    /// instead.
    /// </summary>
    public float fTOTAL_DEBUFF_RESIST_RATE
    {
        get
        {
            return m_fTOTAL_DEBUFF_RESIST_RATE;
        }
        set
        {
            m_fTOTAL_DEBUFF_RESIST_RATE = value;
        }
    }

    // SKILL
    public float fSKILL_HP_DRAIN_RATIO { get { return m_fSKILL_HP_DRAIN_RATIO; } }

    /// <summary>
    /// The NPC DataSetting fills this from buffs; the player DataSetting leaves it unchanged.
    /// </summary>
    public float fREDUCTION_DAMAGE_RATIO
    {
        get
        {
            return m_fREDUCTION_DAMAGE_RATIO;
        }
        set
        {
            m_fREDUCTION_DAMAGE_RATIO = value;
        }
    }
    public float fPHYSICAL_ATTACK
    {
        get
        {
            return m_fPHYSICAL_ATTACK;
        }
        set
        {
            m_fPHYSICAL_ATTACK = value;
        }
    }

    /// <summary>
    /// SetMyPotion sets this as a fraction, such as 1.5 for a ratio of 150.
    /// </summary>
    public float fPHYSICAL_ATTACK_MULTI
    {
        get
        {
            return m_fPHYSICAL_ATTACK_MULTI;
        }
        set
        {
            m_fPHYSICAL_ATTACK_MULTI = value;
        }
    }

    /// <summary>
    /// SetShopStatAdd sets this from the shop level table.
    /// </summary>
    public float fINC_ATTACK
    {
        get
        {
            return m_fINC_ATTACK;
        }
        set
        {
            m_fINC_ATTACK = value;
        }
    }

    public float fINC_DEFENSE
    {
        get
        {
            return m_fINC_DEFENSE;
        }
        set
        {
            m_fINC_DEFENSE = value;
        }
    }

    /// <summary>
    /// Raw PVP affect value from item status, set only by the player DataSetting.
    /// </summary>
    public float fPVP_ATTACK_VALUE
    {
        get
        {
            return m_fPVP_ATTACK_VALUE;
        }
    }
    public float fPVP_DEFENSE_VALUE
    {
        get
        {
            return m_fPVP_DEFENSE_VALUE;
        }
    }
    /// <summary>
    /// Combo bonuses added on top of a speed by ComboOption_Set, already multiplied by the capped
    /// combo count.
    /// </summary>
    public float fCOMBOMOVE_SPEED
    {
        get
        {
            return m_fCOMBOMOVE_SPEED;
        }
        set
        {
            m_fCOMBOMOVE_SPEED = value;
        }
    }

    public float fCOMBOATTACK_SPEED
    {
        get
        {
            return m_fCOMBOATTACK_SPEED;
        }
        set
        {
            m_fCOMBOATTACK_SPEED = value;
        }
    }
}
