using System.Collections.Generic;

/// <summary>
/// The missions of one tab (daily, normal or achievement) and whether the tab holds a reward not
/// yet taken.
/// </summary>
public class MissionList
{
	public eMISSION_TYPE missionType;
	public List<MissionData> missionData = new List<MissionData>();
	public bool bNewMark;

	public MissionList(eMISSION_TYPE eType)
	{
		missionType = eType;
	}
}
