/// <summary>
/// eNORMAL allows use both while alive and when dead.
/// </summary>
public enum eRequireUseState : byte
{
    eNORMAL              = 0,   // Normal => Normal or Die 
    ePEACE               = 1,   // Peace  => Peace
    eBATTLE              = 2,   // Battle => Battle
    eDIE                 = 3,   // Die    => Die
}
