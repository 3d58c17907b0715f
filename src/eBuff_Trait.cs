/// <summary>
/// Byte buff traits grouped by the inline comments into numeric bands: 1 to 4 buffs, 10 to 15
/// damage over time, 30 to 39 crowd control, 40 special, 60s and 70s class buffs, 100s boss display
/// codes, 200s object buffs. The values are explicit and leave gaps, so a new member can take a
/// free number in its band without renumbering others.
/// </summary>
public enum eBuff_Trait : byte
{
    eNONE               = 0,
    
    //Buff
    eKNOCKBACK          = 1,
    eAIRBORNE           = 2,
    eDOWN               = 3,
    ePULLING            = 4,

    //DeBuff - DOT
    eBLEEDING           = 10,
    eBURN               = 11,
    ePAIN               = 12,
    eLACERATION         = 13,
    eIGNITE             = 14,
    ePOISION            = 15,

    //DeBuff - CC
    eSTUNNED            = 30,
    ePANIC              = 31,
    eSLEEP              = 32,
    eBLIND              = 33,
    eMOVEIMPAIR         = 34,
    eFROZEN             = 35,
    eTAUNT              = 36,
    /// <summary>
    /// 37 and 38 are unused, and eSILENCE sits at 39, still inside the crowd-control band.
    /// </summary>
    eSILENCE            = 39,

    //Buff - SPECIAL 
    eBLESS              = 40,

    //Buff - Character Class
    eSTANCE             = 60,           //Warrior
    eWARRIOR_BUFF       = 61,

    // Wizard
    eFIRE_SEAL          = 70,
    /// <summary>
    /// The seals of one class take 70 to 72 in order.
    /// </summary>
    eICE_SEAL           = 71,
    eDARK_SEAL          = 72,

    //Boss Cinemactic Display Code
    eRESURRECTION       = 100,

    eENRAGED            = 101,
    eGROGGY             = 102,
    eSUPERARMOR         = 103,

    //Buff - Object
    ePUSHING            = 201,
    eSCREW              = 202,
    eGUARDBREAK         = 203,
    eATTACKED           = 204,
}
