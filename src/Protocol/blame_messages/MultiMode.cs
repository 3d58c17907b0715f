namespace blame_messages
{
	/// <summary>
	/// Modes of a multi-play room.
	/// </summary>
	public enum MultiMode
	{
		REAL = 1,
		PVP = 2,
		MultiMode_Free = 3,
		Hell = 4
	}
}
