/// <summary>
/// 보상 타입
/// </summary>
public enum eREWARD_TYPE : byte
{
    NONE         = 0,
    GOLD         = 1,
    COIN         = 2,
    CASH         = 3,
    ITEM         = 4,
    CASH_B       = 5,       // 구슬(보너스)
    GOLD_TOTAL   = 6,       // 소탕전용 골드 
}
