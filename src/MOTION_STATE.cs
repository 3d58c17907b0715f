/// <summary>
/// Stored as a byte, so at most 256 states. Values are implicit from zero upward, so inserting a
/// member renumbers every later member and any stored or serialized numbers.
/// </summary>
public enum MOTION_STATE : byte
{
    eMOTION_NONE = 0,

    eMOTION_IDLE ,
    eMOTION_IDLE_STAND ,
    eMOTION_IDLE_WALK,

    eMOTION_SIDE_WALK,
    eMOTION_WALK,
    eMOTION_RUN,

    eMOTION_BEATTACKED,
    eMOTION_DIE,
    eMOTION_REVIVAL,

    eMOTION_ATTACK_COMBO,
    eMOTION_SKILL,
    
	eMOTION_CATING, // 원거리 Hero 안정화 연출
	eMOTION_TRACE,
	eMOTION_ATTACK_IDLE,// 원거리 Hero 안정화 연출

	eMOTION_ATTACK_READY,  // 원거리 Hero 안정화 연출
	eMOTION_NPCATTACK,
	eMOTION_SIDEWALK,       // 원거리 Hero 안정화 연출

	eMOTION_SPWAN,
	eMOTION_WARP_IN,     // 보스 순간이동
	eMOTION_WARP_OUT,    // 보스 순간이동

    eMOTION_ETC,
	eMOTION_SPWAN_STANDBY,
} ;
