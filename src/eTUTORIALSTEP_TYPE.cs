/// <summary>
/// NPCKILL is 0 and SKILLBUTTON 1 here, but 1 and 2 in eTUTORIAL_STEP, which puts eNONE first.
/// </summary>
public enum eTUTORIALSTEP_TYPE
{
    NPCKILL,
    SKILLBUTTON,
}
