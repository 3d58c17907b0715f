/// <summary>
/// Whom a skill or an NPC treats as its target, as the tables give it (TARGET_STATE of SKILL_DATA,
/// IDENTITY_FRIENDLY of NPC_DATA).
/// </summary>
public enum eTargetState : byte
{
	eNONE		= 0,	// target없는 상태. 중립. Default
	eHOSTILE	= 1,	// 적. 서로 적대 유닛.
	eFRIENDLY	= 2,	// 아군.
	eANY		= 3,	// 적, 아군 모두.
}
