/// <summary>
/// Same NONE 0, START 1, STAND 2 layout as PATTERN_TARGET_STATE, but a separate type.
/// </summary>
public enum TIME_TRIGER_TARGET_STATE
{
    eTIME_TARGET_NONE,
    eTIME_TARGET_START,
    eTIME_TARGET_STAND,
}
