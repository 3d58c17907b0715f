/// <summary>
/// Byte game modes: eNONE 0, then six modes 1 to 6; eRAID is 1 here but 2 in eMAP_MODE_TYPE.
/// </summary>
public enum eGAMEMODE : byte
{
    eNONE = 0,
    eRAID,
    ePVP,
    eFREEFIGHT,
    eTRIALDUNGEON,
    eDAILYDUNGEON,
    eGOLDDUNGEON,
}
