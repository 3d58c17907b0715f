/*
 * Loads one row of level-up factors from the SHOPITEM_LV_UP_FACTOR table and turns them into
 * per-level bonus and price values for attack, defense, gold and medal. Each stat has a bonus
 * triple (Quot, Norm, Base) and a cost triple (CostQuot, CostNorm, BaseCost). A level's value is
 * Base plus Norm times the rounded result of UtilManager's CalcPow on the level minus one and
 * Quot; bonus methods can instead sum that over levels 1 through the given one. All factors are
 * read once in the static constructor, so the table loads on first use of the class.
 */
using UnityEngine;

public static class SpellBookLvUpFactorData
{
    /// <summary>
    /// C# runs this once, before the first access to any member; if a table call throws, it
    /// surfaces as a TypeInitializationException and later uses of the class fail too.
    /// </summary>
    static SpellBookLvUpFactorData()
    {
        // The two table setup calls come before the reads below, which depend on the table already
        // being created.
        CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.Create();
        CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.MEMORYTEXT_Create();
        // Only row 0 is read; every factor comes from that single row.
        int tableRow = 0;
        AttQuot =           CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_QUOT(tableRow);
        AttNorm =           CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_NORM(tableRow);
        BaseAttValue =      CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATT_VALUE(tableRow);
        DefQuot =           CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_QUOT(tableRow);
        DefNorm =           CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_NORM(tableRow);
        BaseDefValue =      CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEF_VALUE(tableRow);
        GoldQuot =          CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_QUOT(tableRow);
        GoldNorm =          CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_NORM(tableRow);
        BaseGoldValue =     CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_GOLD_VALUE(tableRow);
        MedalQuot =         CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_QUOT(tableRow);
        MedalNorm =         CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_NORM(tableRow);
        BaseMedalValue =    CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_MEDAL_VALUE(tableRow);
        AttCostQuot =       CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_COST_QUOT(tableRow);
        AttCostNorm =       CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_COST_NORM(tableRow);
        BaseAttCostValue =  CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATT_COST_VALUE(tableRow);
        DefCostQuot =       CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_COST_QUOT(tableRow);
        DefCostNorm =       CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_COST_NORM(tableRow);
        BaseDefCostValue =  CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEF_COST_VALUE(tableRow);
        GoldCostQuot =      CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_COST_QUOT(tableRow);
        GoldCostNorm =      CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_COST_NORM(tableRow);
        BaseGoldCostValue = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_GOLD_COST_VALUE(tableRow);
        MedalCostQuot =     CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_COST_QUOT(tableRow);
        MedalCostNorm =     CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_COST_NORM(tableRow);
        BaseMedalCostValue = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_MEDAL_COST_VALUE(tableRow);
    }

    /// <summary>
    /// Setters are private and only the static constructor assigns them, so these values stay fixed
    /// after loading.
    /// </summary>
    public static float AttQuot { get; private set; }
    public static uint AttNorm { get; private set; }
    public static uint BaseAttValue { get; private set; }
    public static float DefQuot { get; private set; }
    public static uint DefNorm { get; private set; }
    public static uint BaseDefValue { get; private set; }
    public static float GoldQuot { get; private set; }
    public static uint GoldNorm { get; private set; }
    public static uint BaseGoldValue { get; private set; }
    public static float MedalQuot { get; private set; }
    public static uint MedalNorm { get; private set; }
    public static uint BaseMedalValue { get; private set; }

    public static float AttCostQuot { get; private set; }
    public static uint AttCostNorm { get; private set; }
    public static uint BaseAttCostValue { get; private set; }
    public static float DefCostQuot { get; private set; }
    public static uint DefCostNorm { get; private set; }
    public static uint BaseDefCostValue { get; private set; }
    public static float GoldCostQuot { get; private set; }
    public static uint GoldCostNorm { get; private set; }
    public static uint BaseGoldCostValue { get; private set; }
    public static float MedalCostQuot { get; private set; }
    public static uint MedalCostNorm { get; private set; }
    public static uint BaseMedalCostValue { get; private set; }

    /// <summary>
    /// 레벨업에 따른 공격력 비율 증가값
    /// </summary>
    public static long GetAttackRatio(uint _lv, bool _total = true)
    {
        // 0레벨 강화는 의미 없음.
        if (_lv <= 0) return 0;
        // With _total false only this one level's value is returned: with BaseAttValue 10, AttNorm
        // 5 and a CalcPow result of 3.6, rounding gives 4 and the value is 10 + 5 * 4 = 30. The
        // arithmetic is done in float and the cast to long truncates.
        if (_total == false) return (long)(BaseAttValue + AttNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, AttQuot)));

        // With _total true, the values of levels 1 through _lv are added; level 1 passes 0 to
        // CalcPow, level 2 passes 1, and so on, so the loop runs _lv times.
        long sum = 0;
        for(uint i = 1; i <= _lv; ++i)
        {
            sum += (long)(BaseAttValue + AttNorm * Mathf.Round(UtilManager.instance.CalcPow(i - 1, AttQuot)));
        }

        return sum;
    }

    /// <summary>
    /// Levels 0 and 1 both return BaseAttCostValue alone without calling CalcPow; higher levels add
    /// AttCostNorm times the rounded CalcPow of _lv - 1 and AttCostQuot.
    /// </summary>
    public static long GetLvupPrice_AttackRatio(uint _lv)
    {
        if (_lv <= 1) return BaseAttCostValue;
        return (long)(BaseAttCostValue + AttCostNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, AttCostQuot)));
    }

    /// <summary>
    /// Same formula and _total handling as GetAttackRatio, using the defense triple.
    /// </summary>
    public static long GetDefenseRatio(uint _lv, bool _total = true)
    {
        // 0레벨 강화는 의미 없음.
        if (_lv <= 0) return 0;
        if (_total == false) return (long)(BaseDefValue + DefNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, DefQuot)));

        long sum = 0;
        for (uint i = 1; i <= _lv; ++i)
        {
            sum += (long)(BaseDefValue + DefNorm * Mathf.Round(UtilManager.instance.CalcPow(i - 1, DefQuot)));
        }

        return sum;
    }

    /// <summary>
    /// Same shape as GetLvupPrice_AttackRatio, using the defense cost triple.
    /// </summary>
    public static long GetLvupPrice_DefenseRatio(uint _lv)
    {
        if (_lv <= 1) return BaseDefCostValue;
        return (long)(BaseDefCostValue + DefCostNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, DefCostQuot)));
    }

    /// <summary>
    /// Same formula and _total handling as GetAttackRatio, using the gold triple.
    /// </summary>
    public static long GetGoldBonus(uint _lv, bool _total = true)
    {
        // 0레벨 강화는 의미 없음.
        if (_lv <= 0) return 0;
        if (_total == false) return (long)(BaseGoldValue + GoldNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, GoldQuot)));


        long sum = 0;
        for (uint i = 1; i <= _lv; ++i)
        {
            sum += (long)(BaseGoldValue + GoldNorm * Mathf.Round(UtilManager.instance.CalcPow(i - 1, GoldQuot)));
        }

        return sum;
    }

    /// <summary>
    /// Same shape as GetLvupPrice_AttackRatio, using the gold cost triple.
    /// </summary>
    public static long GetLvupPrice_GoldBonus(uint _lv)
    {
        if (_lv <= 1) return BaseGoldCostValue;
        return (long)(BaseGoldCostValue + GoldCostNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, GoldCostQuot)));
    }

    /// <summary>
    /// Same formula and _total handling as GetAttackRatio, using the medal triple.
    /// </summary>
    public static long GetMedalBonus(uint _lv, bool _total = true)
    {
        // 0레벨 강화는 의미 없음.
        if (_lv <= 0) return 0;
        if (_total == false) return (long)(BaseMedalValue + MedalNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, MedalQuot)));


        long sum = 0;
        for (uint i = 1; i <= _lv; ++i)
        {
            sum += (long)(BaseMedalValue + MedalNorm * Mathf.Round(UtilManager.instance.CalcPow(i - 1, MedalQuot)));
        }

        return sum;
    }

    /// <summary>
    /// Same shape as GetLvupPrice_AttackRatio, using the medal cost triple.
    /// </summary>
    public static long GetLvupPrice_MedalBonus(uint _lv)
    {
        if (_lv <= 1) return BaseMedalCostValue;
        return (long)(BaseMedalCostValue + MedalCostNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, MedalCostQuot)));
    }
}
