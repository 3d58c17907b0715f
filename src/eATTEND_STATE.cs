/// <summary>
/// Attendance state by order: NONE 0, NOT_YET 1, DONE 2.
/// </summary>
public enum eATTEND_STATE
{
    NONE,
    NOT_YET,
    DONE,
}
