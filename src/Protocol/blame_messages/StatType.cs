namespace blame_messages
{
	/// <summary>
	/// Item stats; the client sends 1 attack min, 2 attack max, 3 defense, 4 max HP.
	/// </summary>
	public enum StatType
	{
		STAT_INVALID = 0,
		STAT_DAMAGE_MIN = 1,
		STAT_DAMAGE_MAX = 2,
		STAT_DEF = 3,
		STAT_HP_MAX = 4
	}
}
