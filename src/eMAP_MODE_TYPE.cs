/// <summary>
/// Map modes eNONE 0 through eSCENARIO 7; eRAID is 2 here, not 1 as in eGAMEMODE.
/// </summary>
public enum eMAP_MODE_TYPE
{
    eNONE = 0,
    eSINGLE,
    eRAID,
    ePVP,
    eFREEFIGHT,
    eTRIAL,
    eGOLDDUNGEON,
    eSCENARIO,
}
