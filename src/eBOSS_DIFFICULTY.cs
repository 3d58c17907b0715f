/// <summary>
/// 보스 난이도. 
/// </summary>
public enum eBOSS_DIFFICULTY
{
    /// <summary>
    /// The values run 0 to 4 in order of rising difficulty, so they can be compared with &lt; or
    /// &gt;.
    /// </summary>
    EASY = 0,
    NORMAL,
    HARD,
    VERY_HARD,
    IMPOSSIBLE,
}
