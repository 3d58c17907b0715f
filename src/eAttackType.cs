/// <summary>
/// 스킬 + 사용 조건
/// </summary>
public enum eAttackType
{
    /// <summary>
    /// There is a gap after eBasicSkill (0): eSkill1 starts at 11, so eSkill2 through eEventSkill
    /// take the values 12 to 16.
    /// </summary>
    eAccackNone = -1,
    eBasicSkill,    //기본 기술
    eSkill1 = 11,   //1타
    eSkill2,        //2타
    eSkill3,        //3타
    eSkill4,        //4타
    eComboSkill,    //연계 기술
    eEventSkill,
}
