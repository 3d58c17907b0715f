/// <summary>
/// A buff that makes the character react: a knock-back, down or freeze (REACTION), a stun, sleep
/// or panic (CROWDCONTROL), or a reaction to being attacked (REACTION_ATTACK).
/// </summary>
public class BuffData_ReAction : BuffData
{
	public enum eReActionType
	{
		REACTION,
		CROWDCONTROL,
		REACTION_ATTACK,
	}

	public eReActionType m_iReActionType;

	public void SettingBuff(CharacterBase p_SourceChar, BuffController p_Controller, SkillDataInfo.SkillInfo p_kSkillInfo, int p_iHitIndex, eReActionType p_eReActionType)
	{
		SetSkill(p_SourceChar, p_Controller, p_kSkillInfo, p_iHitIndex, BUFF_STYLE.BUFF_STYLE_REACTION);
		m_iReActionType = p_eReActionType;
	}

	/// <summary>
	/// A freeze first moves its time into m_fSpecialTime (BuffController.ReSetBuffDataValue).
	/// </summary>
	public override void Start()
	{
		m_Controller.ReSetBuffDataValue(this);
		base.Start();
	}
}
