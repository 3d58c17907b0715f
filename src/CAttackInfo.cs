/// <summary>
/// One skill of a character as it uses it: the skill's table data (SkillDataManager.Load), which
/// items and skill attributes change in place.
/// </summary>
public class CAttackInfo
{
	public SkillDataInfo.SkillInfo skillinfo;
}
