using System.Collections.Generic;

/// <summary>
/// The rewards shown for one stage: the rows of MAP_REWARD_INFO that share a STAGE_INDEX, in table
/// order, one entry per row in each list.
/// </summary>
public class MapRewardInfoData
{
	public List<string> strAtlasName = new List<string>();
	public List<string> strSpriteName = new List<string>();
	public List<string> strDescription = new List<string>();
}
