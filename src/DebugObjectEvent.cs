/// <summary>
/// A debug panel button that runs an action when pressed.
/// </summary>
public class DebugObjectEvent : DebugObject
{
	private ObjectEvent m_Event;

	// The value handed to the action.
	public int m_iOption;

	public DebugObjectEvent(string p_Name, ObjectEvent p_Event)
		: base(p_Name)
	{
		m_Event = p_Event;
	}

	public override void Click()
	{
		if (m_Event != null)
		{
			m_Event(m_iOption);
		}
	}
}
