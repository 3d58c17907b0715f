/// <summary>
/// eSTATE_HIDE is 0, so a default value means hidden; eSTATE_NONE is 2.
/// </summary>
public enum eSTATE_HIDE
{
    eSTATE_HIDE             = 0,
    eSTATE_HIDENOT,
    eSTATE_NONE,
}
