/// <summary>
/// Values start at 1. The comment maps the saved Hero columns, with slot 0 not used by this enum.
/// </summary>
public enum eFACTORTYPE : byte
{
    // 값은 CSV 저장 되는 Hero 에 [0] 1 2 3
    ATTACK = 1,                        //for UI
    DEFENSE,                        //for UI
    HP,                             //for UI
}
