/// <summary>
/// The summon abilities cast by themselves; values are those of the eAffectCode of the same name.
/// OVERUSED (outside the affect codes) marks a spell already spent.
/// </summary>
public enum EPetAbilityAutoSpell
{
	INVALID_CODE = 0,
	SUMMON_RESURRECTION = eAffectCode.eSUMMON_RESURRECTION,
	OVERUSED = 0xFF,
}
