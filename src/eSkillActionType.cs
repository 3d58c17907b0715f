/// <summary>
/// These values are explicit from 0 to 9, so they are kept stable for data tables.
/// </summary>
public enum eSkillActionType : byte
{
    eNORMAL             = 0,

    eSHOOT              = 1,
    eMOVEMENT           = 2,
    eRUSH               = 3,
    eTYPE_PENETRATION   = 4,
	eCHAIN				= 5, //연결 스킬
    eSHIELD_BLOCK       = 6,
	eAERO				= 7, // 몬스터 '튕겨 올라가기'
	eMAGICCIRCLE		= 8, // 몬스터 '체류'
	ePUSH				= 9, // 밀어내기 스킬
}
