/// <summary>
/// Values start at 1. A value of 0 is not a named member.
/// </summary>
public enum eNPC_BATTLE_TYPE
{
    eBATTLE             = 1,    //전투 몬스터
    eNON_BATTLE,
    eOBJECT,
}
