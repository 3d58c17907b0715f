namespace blame_messages
{
	/// <summary>
	/// How a hit landed on a target.
	/// </summary>
	public enum StatusEffect
	{
		ePERFECTDODGE = 1
	}
}
