/// <summary>
/// Byte shield guard state with explicit values: none 0, guarding 1, break 2.
/// </summary>
public enum SHIELDGUARD_STATE : byte
{
    eNONE       = 0,
    eGUARDING   = 1,
    eBREAK      = 2,
}
