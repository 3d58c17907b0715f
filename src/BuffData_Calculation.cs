/// <summary>
/// A buff that changes a value (attack, defence, speed, HP recovery, ...) while it runs.
/// </summary>
public class BuffData_Calculation : BuffData
{
	public void SettingBuff(CharacterBase p_SourceChar, BuffController p_Controller, SkillDataInfo.SkillInfo p_kSkillInfo, int p_iHitIndex)
	{
		SetSkill(p_SourceChar, p_Controller, p_kSkillInfo, p_iHitIndex, BUFF_STYLE.BUFF_STYLE_COUNT);
	}
}
