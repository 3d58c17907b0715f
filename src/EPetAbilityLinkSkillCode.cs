/// <summary>
/// The summon abilities that link a skill in; values are those of the eAffectCode of the same name.
/// No affect code of this build links a skill.
/// </summary>
public enum EPetAbilityLinkSkillCode
{
	INVALID_CODE = 0,
}
