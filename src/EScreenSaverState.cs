/// <summary>
/// Whether the low-energy screen saver is showing; it starts off.
/// </summary>
public enum EScreenSaverState
{
	OFF = 0,
	ON,
}
