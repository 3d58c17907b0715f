/// <summary>
/// The summon abilities that raise the summon's own stats. Each value is that of the eAffectCode of
/// the same name (PetAbilityLinkSkillCode.GetPetAbilityCode maps by value).
/// </summary>
public enum EPetAbilityCode
{
	INVALID_CODE = 0,
	PHYSICAL_ATTACK_UP_RATIO = eAffectCode.ePHYSICAL_ATTACK_UP_RATIO,
	PHYSICAL_DEFENSE_UP_RATIO = eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO,
	CRITICAL_RATE_RATIO = eAffectCode.eCRITICAL_RATE_RATIO,
	CRITICAL_POWER_RATIO = eAffectCode.eCRITICAL_POWER_RATIO,
	ACCURACY_RATIO = eAffectCode.eACCURACY_RATIO,
	DODGE_RATIO = eAffectCode.eDODGE_RATIO,
	ATTACK_SPEED_UP_RATIO = eAffectCode.eATTACK_SPEED_UP_RATIO,
	MOVE_SPEED_UP_RATIO = eAffectCode.eMOVE_SPEED_UP_RATIO,
}
