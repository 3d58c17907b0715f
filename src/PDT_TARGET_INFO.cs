/// <summary>
/// Its only member, NONE, is 0, which is also the default of any field of this type.
/// </summary>
public enum PDT_TARGET_INFO
{
    ePDT_TARGET_INFO_NONE,
}
