/// <summary>
/// PvP rewards by order: NONE 0, CASH 1, GOLD 2, GACHA 3, ITEM 4; GOLD is 1 in eREWARD_TYPE, so the
/// two do not match by value.
/// </summary>
public enum ePVP_REWARD_TYPE
{
	eNONE, 
	eCASH, 
	eGOLD, 
	eGACHA, 
	eITEM
}
