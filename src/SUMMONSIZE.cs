/// <summary>
/// Summon sizes by order: NONE 0, then small, medium and big at 1 to 3.
/// </summary>
public enum SUMMONSIZE
{
    eSUMMON_SIZE_NONE,
    eSUMMON_SMALL_SIZE,
    eSUMMON_MEDIUM_SIZE,
    eSUMMON_BIG_SIZE,
}
