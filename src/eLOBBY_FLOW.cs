/// <summary>
/// Byte lobby screens numbered 0 to 7 by declaration order, starting at the main lobby.
/// </summary>
public enum eLOBBY_FLOW : byte
{
    eMAIN_LOBBY,
    eSELECT_CHARACTER,
    eITEM_SHOP,
    eFRIEND,
    eINVENTORY,
    eSKILL_SHOP,
    eQUEST,
    eOPTION,
}
