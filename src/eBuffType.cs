/// <summary>
/// Buff 종류
/// </summary>
public enum eBuffType : byte
{
    /// <summary>
    /// eACTIVE, which is 3, is not a combination of BUFF and DEBUFF. These values are not flags.
    /// </summary>
    eNONE           = 0,
    eBUFF           = 1,
    eDEBUFF         = 2,
    eACTIVE         = 3,
}
