/// <summary>
/// Byte attack source: 0 none, 1 normal attack, 2 skill.
/// </summary>
public enum eATTACK_TYPE : byte
{
    eNONE                       = 0,

    eATTACK_NORMAL              = 1,
    eATTACK_SKILL               = 2,
}
