/// <summary>
/// One row of SKILL_ATTRIBUTE_DATA: a level of one of a skill's attribute slots (AttributePos 1 to 4)
/// and the affect it adds.
/// </summary>
public class SkillAttributeData
{
	/// <summary>
	/// Copies the row at nExcelIndex from the CExcelData_SKILL_ATTRIBUTE_DATA singleton once. Every
	/// setter is private and only this constructor assigns them, so the values do not change
	/// afterwards.
	/// </summary>
	public SkillAttributeData(int nExcelIndex)
	{
		SkillCode = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetSKILL_CODE(nExcelIndex);
		AttributeLevel = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetATTRIBUTE_LEVEL(nExcelIndex);
		AttributePos = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetATTRIBUTE_POS(nExcelIndex);
		AddAffectId = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetADD_AFFECT_ID(nExcelIndex);
		AffectValue = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetAFFECT_VALUE(nExcelIndex);
		AffectIcon = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetAFFECT_ICON(nExcelIndex);
		AttributeName = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetATTRIBUTE_NAME(nExcelIndex);
		AttributeText = CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_GetATTRIBUTE_TEXT(nExcelIndex);
	}

	public int SkillCode { get; private set; }
	public byte AttributeLevel { get; private set; }
	public byte AttributePos { get; private set; }
	/// <summary>
	/// Kept as a raw ushort id; this class does not resolve it to an affect.
	/// </summary>
	public ushort AddAffectId { get; private set; }
	public float AffectValue { get; private set; }
	public uint AffectIcon { get; private set; }
	/// <summary>
	/// The name and text are stored as read, with no lookup or formatting here.
	/// </summary>
	public string AttributeName { get; private set; }
	public string AttributeText { get; private set; }
}
