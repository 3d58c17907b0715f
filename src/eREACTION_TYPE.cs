/// <summary>
/// Byte hit reactions with explicit values 0 to 14; physical damage is 0, while eNONE, meaning no
/// reaction buff, is last at 14, so 0 is not the empty value.
/// </summary>
public enum eREACTION_TYPE : byte
{
    ePHYGICAL_DAMAGE    = 0,                        //물리 공격 피격

    //buff
    eSTUNNED            = 1,

    eKNOCKBACK          = 2,                       
    eKNOCKBACK_INT      = 3,                
    eKNOCKBACK_INT_2    = 4,              

    eKNOCKDOWN          = 5,
    eAIRBONE            = 6,

    ePULLING            = 7,

    eSTANDUP            = 8,

    ePANIC              = 9,

    ePUSHING            = 10,
    eSCREW              = 11,

    eGUARDBREAK         = 12,
    eFROZEN             = 13,

    eNONE               = 14,   //반응 BUFF 없음
}
