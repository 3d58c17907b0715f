/// <summary>
/// What the screen saver does to the scene's cameras: stop them drawing, or give back their own
/// culling masks.
/// </summary>
public enum EScreenSaverCameraCulling
{
	IGNORE = 0,
	RESTORE,
}
