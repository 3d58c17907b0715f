namespace blame_messages
{
	/// <summary>
	/// Fury states of a raid boss.
	/// </summary>
	public enum RaidBossStatus
	{
		eFURY_READY = 1,
		eFURY_START = 2,
		eBROKEN = 3
	}
}
