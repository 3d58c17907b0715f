/// <summary>
/// The summon abilities that raise the hero's stats; values are those of the eAffectCode of the
/// same name.
/// </summary>
public enum EPetAbilityCharBuff
{
	INVALID_CODE = 0,
	eCHAR_CRITICAL_RATE_RATIO = eAffectCode.eCHAR_CRITICAL_RATE_RATIO,
	eCHAR_CRITICAL_POWER_RATIO = eAffectCode.eCHAR_CRITICAL_POWER_RATIO,
	eCHAR_PHYSICAL_ATTACK_UP_RATIO = eAffectCode.eCHAR_PHYSICAL_ATTACK_UP_RATIO,
	eCHAR_PHYSICAL_DEFENSE_UP_RATIO = eAffectCode.eCHAR_PHYSICAL_DEFENSE_UP_RATIO,
}
