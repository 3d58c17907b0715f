namespace blame_messages
{
	/// <summary>
	/// Difficulty rows of the day dungeon, in their tab order.
	/// </summary>
	public enum DungeonLevel
	{
		HARD = 0,
		COMMON = 1,
		WHITE = 2,
		GREEN = 3
	}
}
