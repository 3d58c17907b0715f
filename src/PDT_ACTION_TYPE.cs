/// <summary>
/// The MOVE, CHANGE and CINEMATIC actions carry a parameter. That parameter must be a value from
/// the enum named in each comment.
/// </summary>
public enum PDT_ACTION_TYPE
{
    ePDT_ACTION_TYPE_NONE,
    ePDT_ACTION_TYPE_SKILL,
    ePDT_ACTION_TYPE_MOVE,        // eMove_Type 에 정의 된 값이 넘어와야 합니다.
    ePDT_ACTION_TYPE_CHANGE,       // ePattern_Change 에 정의 된 값이 넘어와야 합니다.
    ePDT_ACTION_TYPE_CINEMATIC,    // ePattern_Action_Cinematic 에 정의 된 값이 넘어와야 합니다.
    ePDT_ACTION_TYPE_PAGECHANGE,
}
