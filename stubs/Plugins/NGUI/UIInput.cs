// Stand-in for NGUI's UIInput: a text field. Its value (cut to characterLimit when that is above 0) is
// shown on its label; a change runs onChange and Submit runs onSubmit, with UIInput.current set to it.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string m_value = "";

	public string value
	{
		get { return m_value; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (v == m_value) return;
			m_value = v;
			if (label != null) label.text = v;
			Run(onChange);
		}
	}

	// The player confirming the typed text.
	public void Submit()
	{
		Run(onSubmit);
	}

	void Run(List<EventDelegate> list)
	{
		UIInput previous = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = previous; }
	}
}
