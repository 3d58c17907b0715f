namespace blame_messages
{
	/// <summary>
	/// Days of the day dungeon, Sunday first as the tabs are laid out.
	/// </summary>
	public enum DayoftheWeek
	{
		SUNDAY = 0,
		MONDAY = 1,
		TUESDAY = 2,
		WEDNESDAY = 3,
		THURSDAY = 4,
		FRIDAY = 5,
		SATURDAY = 6
	}
}
