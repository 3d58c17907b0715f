/// <summary>
/// REPEAT is value 0, so an unset field of this type reads as REPEAT, not ONCE.
/// </summary>
public enum PDT_REPEAT_TYPE
{
    ePDT_REPEAT_TYPE_REPEAT,
    ePDT_REPEAT_TYPE_ONCE,
}
