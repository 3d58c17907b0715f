/// <summary>
/// One row of RAID_STATE_DATA: the groggy and fury states of a raid boss, keyed by its NPC index.
/// </summary>
public class RaidStateData
{
	public int m_iNpcIndex;
	public int m_iGroggySkill;
	public int m_iFurySkill;
	public int m_iConditionMax;
	public int m_iGroggyTime;
}
