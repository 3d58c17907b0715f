/// <summary>
/// The refresh kinds are numbered 1 to 3.
/// </summary>
public enum eREFRESH_TYPE : byte
{
	NONE				= 0,

	//------------------------
    ATTACK_VALUE,	//for Battle
	DEFENSE_VALUE,	//for Battle
	HP_VALUE,      	//for Battle
}
