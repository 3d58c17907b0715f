/// <summary>
/// These are movement modes for boss patterns. PDT_ACTION_TYPE_MOVE carries one of them.
/// </summary>
public enum eMoveType
{
    eNONE           = 0,
    eWALK           = 1,    //FilotSmall
    eRUN            = 2,    //Toad, Sword
    eSIDE           = 3,    //Sword

    eWARP           = 4,    //Chili
    eCHECK          = 5,    //Chili

    eHEARTBEAT      = 6,    //Sword , 

    // Server move types read from BroadcastMoveRepl: follow a target, move to a position, moved by a buff.
    eFOLLOW         = 7,
    eMOVEPOS        = 8,
    eBUFF_MOVE      = 9,
}
