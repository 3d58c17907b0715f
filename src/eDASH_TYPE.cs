/// <summary>
/// Dash levels by order: NONE 0, DEAD_ZONE 1, DASH 2, MAXIMUN 3.
/// </summary>
public enum eDASH_TYPE
{
    NONE,
    DEAD_ZONE,
    DASH,
    MAXIMUN,
}
