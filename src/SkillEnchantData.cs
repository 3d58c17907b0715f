/*
 * Holds one row of the skill enchant table: class, skill type, group, present and next-level skill
 * codes, and the required level, gold and item. The constructor that takes a sequence index copies
 * each column from the CExcelData_SKILL_ENCHANT_DATA singleton for that index, while the
 * parameterless one reads nothing. Both constructors set nSkillLevel to 0 and neither reads it
 * from the table, so it changes only through its property.
 */
using UnityEngine;

public class SkillEnchantData
{
    /// <summary>
    /// WARRIOR is the only class value between NONE and MAX.
    /// </summary>
    public enum eCLASS_CODE
    {
        NONE,
        WARRIOR,
        MAX
    }

    public enum eSKILL_TYPE
    {
        NONE,
        ACTIVE,
        PASSIVE,
        BUFF,
        MAX
    }

    private int m_nExcelSequenceIndex;
    private eCLASS_CODE m_eClassCode;
    private eSKILL_TYPE m_eSkillType;
    private ushort m_usSkillGroup;
    private int m_nPresentSkill;
    private int m_nNextLVSkill;
    private ushort m_usRequiredLevel;
    private uint m_unRequiredGold;
    private string m_strRequiredItem;
    private int m_nSkillLevel;

    public int nExcelSequenceIndex
    {
        get { return m_nExcelSequenceIndex; }
        set { m_nExcelSequenceIndex = value; }
    }

    public eCLASS_CODE eClassCode
    {
        get { return m_eClassCode; }
        set { m_eClassCode = value; }
    }

    public eSKILL_TYPE eSkillType
    {
        get { return m_eSkillType; }
        set { m_eSkillType = value; }
    }

    public ushort usSkillGroup
    {
        get { return m_usSkillGroup; }
        set { m_usSkillGroup = value; }
    }

    public int nPresentSkill
    {
        get { return m_nPresentSkill; }
        set { m_nPresentSkill = value; }
    }

    public int nNextLVSkill
    {
        get { return m_nNextLVSkill; }
        set { m_nNextLVSkill = value; }
    }

    public ushort usRequiredLevel
    {
        get { return m_usRequiredLevel; }
        set { m_usRequiredLevel = value; }
    }

    public uint unRequiredGold
    {
        get { return m_unRequiredGold; }
        set { m_unRequiredGold = value; }
    }

    public string strRequiredItem
    {
        get { return m_strRequiredItem; }
        set { m_strRequiredItem = value; }
    }

    public int nSkillLevel
    {
        get { return m_nSkillLevel; }
        set { m_nSkillLevel = value; }
    }

    public SkillEnchantData()
    {
        m_nSkillLevel = 0;
    }
    
    /// <summary>
    /// 엑셀데이터로부터 채워넣기
    /// </summary>
    /// <param name="p_nExcelSequenceIndex">엑셀 Sequence열의 번호</param>
    public SkillEnchantData(int p_nExcelSequenceIndex)
    {
        m_nSkillLevel = 0;

        m_nExcelSequenceIndex = p_nExcelSequenceIndex;
        // The table's class and skill-type numbers are cast straight to these enums; in C# a
        // number with no named member still casts without error, so no check happens here.
        m_eClassCode = (eCLASS_CODE)CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetCLASS_CODE( p_nExcelSequenceIndex );
        m_eSkillType = (eSKILL_TYPE)CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetSKILL_TYPE( p_nExcelSequenceIndex );
        m_usSkillGroup = CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetSKILL_GROUP( p_nExcelSequenceIndex );
        // Present and next-level skill codes are converted to int by explicit casts from the table
        // getters' results.
        m_nPresentSkill = (int)CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetPRESENT_SKILL( p_nExcelSequenceIndex );
        m_nNextLVSkill = (int)CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetNEXT_LV_SKILL( p_nExcelSequenceIndex );
        m_usRequiredLevel = CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetREQUIRED_LEVEL( p_nExcelSequenceIndex );
        m_unRequiredGold = CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetREQUIRED_GOLD( p_nExcelSequenceIndex );
        m_strRequiredItem = CExcelData_SKILL_ENCHANT_DATA.instance.SKILL_ENCHANT_DATABASE_GetREQUIRED_ITEM(p_nExcelSequenceIndex);
    }

    ~SkillEnchantData()
    {
    }
}
