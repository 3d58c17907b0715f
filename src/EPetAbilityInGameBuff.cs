/// <summary>
/// The summon abilities that act in the dungeon; values are those of the eAffectCode of the same
/// name. OVERUSED (outside the affect codes) marks a one-time ability already spent.
/// </summary>
public enum EPetAbilityInGameBuff
{
	INVALID_CODE = 0,
	GET_GOLD_RATIO = eAffectCode.eGET_GOLD_RATIO,
	RESURRECTION = eAffectCode.eRESURRECTION,
	HP_ALL = eAffectCode.eHP_ALL,
	SELL_ITEM_GOLD_RATIO = eAffectCode.eSELL_ITEM_GOLD_RATIO,
	OVERUSED = 0xFF,
}
