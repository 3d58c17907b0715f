/// <summary>
/// The comments give the input bound to each slot. AVOIDROLLING exists only in the UI and is not a
/// skill key.
/// </summary>
public enum eSKILL_TYPE : byte
{
    eSKILL_0            = 0,    //RMB
    eSKILL_1            = 1,    //Z
    eSKILL_2            = 2,    //X
    eSKILL_3            = 3,    //C
    eSKILL_4            = 4,    //A
    eSKILL_5            = 5,    //S
    eSKILL_SPECIAL      = 6,    //SPACE
    eSKILL_AVOIDROLLING = 7,    //UI Only
}
