/// <summary>
/// Values shared by several screens and messages.
/// </summary>
public static class CommonValue
{
	/// <summary>
	/// Index of a mini shop's mode in CharacterLobbyInfo.gModeName: single dungeon (the main
	/// shop), gold dungeon, day dungeon, trial dungeon.
	/// </summary>
	public enum eSHOPINFOMODE
	{
		MAIN_SHOP = 0,
		GOLD_DUNGEON = 1,
		DAY_DUNGEON = 2,
		TRIAL_DUNGEON = 3,
	}
}
