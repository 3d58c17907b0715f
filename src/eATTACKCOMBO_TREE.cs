/// <summary>
/// Byte combo stages: START 0, DASH 1, MAX_DASH 2, NORMAL through PERFECT 3 to 6, and NONE last at
/// 7, not 0.
/// </summary>
public enum eATTACKCOMBO_TREE : byte
{
    START                               = 0,

    DASH,
    MAX_DASH,

    NORMAL,
    GOOD,
    GREAT,
    PERFECT,

    NONE,
}
