namespace blame_messages
{
	/// <summary>
	/// The skill stance of a character (one stance; its number minus one indexes the stance tables). The
	/// skill new-mark is keyed by the stance's name, so NORMAL_ATTACK comes first.
	/// </summary>
	public enum StanceType
	{
		NORMAL_ATTACK = 1,
		Normal = 1,
		StanceType_Balance = 1,
		ST_ACTIVE_1 = 1
	}
}
