/// <summary>
/// Byte drop kinds numbered 0 to 13 by declaration order, after which PET jumps to 20.
/// </summary>
public enum eDROP_TYPE : byte
{
    NONE = 0,
    GOLD,
    COIN,
    CASH,
    RANDOMBOX_ALL,
    RANDOMBOX_WEAPON,
    RANDOMBOX_DEF_ITEM,
    RANDOMBOX_ACC,
    GOLD_AD,
    COIN_AD,
    CASH_AD,
    POTION_HEAL, 
    POTION_ATTACK, 
    POTION_GAME_SPD,

    PET = 20,
}
