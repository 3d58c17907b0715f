/// <summary>
/// Its single member is 0, so it is also the default value of this type.
/// </summary>
public enum TTDT_EVENT_TYPE
{
    eTTDT_ENDEVENT_TYPE_TURN,
}
