namespace blame_messages
{
	/// <summary>
	/// Where an item is: in the inventory or worn.
	/// </summary>
	public enum ItemStatus
	{
		Normal = 0,
		Worn = 1
	}
}
