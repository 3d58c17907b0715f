/// <summary>
/// Summon types by order: NONE 0, then battle, defensive, long attack and fight at 1 to 4.
/// </summary>
public enum SUMMONTYPE
{
    eSUMMON_TYPE_NONE,
    eSUMMON_BATTLE_TYPE,
    eSUMMON_DEFENSIVE_TYPE,
    eSUMMON_LONGATTACK_TYPE,
    eSUMMON_FIGHT_TYPE,
}
