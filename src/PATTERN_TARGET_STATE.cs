/// <summary>
/// Three progress steps numbered by declaration order: NONE 0, START 1, STAND 2.
/// </summary>
public enum PATTERN_TARGET_STATE
{
    ePATTERN_TARGET_NONE,
    ePATTERN_TARGET_START,
    ePATTERN_TARGET_STAND,
}
