/// <summary>
/// Whether a character is alive. The callers read the living state under several names (LIVE,
/// ALIVE, STANDING, IDLE); they are one value, so a revived character (set to ALIVE) is again a
/// target for a search that asks for STANDING.
/// </summary>
public enum CHAR_STATE : byte
{
	LIVE		= 0,
	ALIVE		= LIVE,
	STANDING	= LIVE,
	IDLE		= LIVE,
	DEATH		= 1,
}
