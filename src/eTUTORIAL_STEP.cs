/// <summary>
/// Tutorial steps: eNONE 0, then NPCKILL, SKILLBUTTON, UIBUTTON and TALK at 1 to 4.
/// </summary>
public enum eTUTORIAL_STEP
{
    eNONE,
    NPCKILL,
    SKILLBUTTON,
    UIBUTTON,
    TALK,
}
