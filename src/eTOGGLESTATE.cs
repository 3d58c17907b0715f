/// <summary>
/// Toggle states by order: NONE 0, PLAYABLE 1, NOTUSE 2.
/// </summary>
public enum eTOGGLESTATE
{
	NONE,
	PLAYABLE,
	NOTUSE,
}
