namespace blame_messages
{
	/// <summary>
	/// Modes of a RisenReq.
	/// </summary>
	public enum RisenMode
	{
	}
}
