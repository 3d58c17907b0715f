namespace blame_messages
{
	/// <summary>
	/// What a drop request asks for.
	/// </summary>
	public enum DropType
	{
		NONE = 0,
		GOLD = 1,
		ITEM = 2,
		Item = 2,
		Pet = 3
	}
}
