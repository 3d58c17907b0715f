namespace blame_messages
{
	/// <summary>
	/// Result of one affect of a skill on a target, as sent in a target's buff list.
	/// </summary>
	public enum AffectType
	{
		eAPPLY = 1,
		eRESIST = 2
	}
}
