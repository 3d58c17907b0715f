/// <summary>
/// Starts at 1; eALL is 3, the bitwise OR of attack speed 1 and move speed 2, though the enum has
/// no Flags attribute.
/// </summary>
public enum eBATTLE_PERFOMANCE
{
    eATTACK_SPEED   = 1,
    eMOVE_SPEED     = 2,
    eALL            = 3,
}
