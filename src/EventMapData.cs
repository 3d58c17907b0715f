/// <summary>
/// One row of EVENT_MAP_DATA: a difficulty of the day-of-the-week dungeon.
/// </summary>
public class EventMapData
{
	private int m_nWeekType;

	public string strStageName;
	public int nDifficulty;
	public int nFreeTryCount;
	public int nReentryPrice;
	public int nDifferentReentryPrice;
	public int nStartStageIndex;
	public string strRewardGroup;
	public int RewardCount;
	public int nOptmalAtt;
	public int nOptimalHP;
	public string strDescription;

	public void WeekTypeSetting(int nWeekType)
	{
		m_nWeekType = nWeekType;
	}
}
