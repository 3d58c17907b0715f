/// <summary>
/// Pattern kinds numbered by order: NONE 0, TURN 1, PROBABILITY 2.
/// </summary>
public enum PDT_PATTERN_TYPE
{
    ePDT_PATTERN_TYPE_NONE,
    ePDT_PATTERN_TYPE_TURN,
    ePDT_PATTERN_TYPE_PROBABILITY,
}
