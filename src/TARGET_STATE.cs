/// <summary>
/// Twelve target states numbered 0 to 11 by declaration order, with eTARGET_END last at 11.
/// </summary>
public enum TARGET_STATE
{
    eTARGET_NONE,
    eTARGET_SEARCH,
    eTARGET_ALERT,
    eTARGET_ORDER,
    eTARGET_FIND,
    eTARGET_TRACE,
    eTARGET_ATTACK_STAND,
    eTARGET_ATTACK_START,
    eTARGET_ATTACK,
    eTARGET_ATTACK_NONE,
    eTARGET_Die,
    eTARGET_END,
}
