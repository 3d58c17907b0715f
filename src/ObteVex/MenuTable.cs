namespace ObteVex
{
	/// <summary>
	/// The table of the menu screen: a KSTableUtil set inside its scroll view.
	/// </summary>
	public class MenuTable : KSTableUtil
	{
	}
}
