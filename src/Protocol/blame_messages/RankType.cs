namespace blame_messages
{
	/// <summary>
	/// Rankings the server keeps.
	/// </summary>
	public enum RankType
	{
		PVP = 1,
		RankType_FreeFight = 2
	}
}
