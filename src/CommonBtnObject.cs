/// <summary>
/// A debug panel button that only shows its text (a hint of what to do).
/// </summary>
public class CommonBtnObject : DebugObject
{
	public CommonBtnObject(string p_Name)
		: base(p_Name)
	{
	}
}
