// Stand-in for NGUI's UIToggle: an on/off switch (check box, tab). A click flips it; turning one on
// turns off the others of its group (a group other than 0). Each change runs onChange with
// UIToggle.current set to it. The state set before Start (startsActive) is applied at Start.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	static readonly List<UIToggle> s_all = new List<UIToggle>();

	public int group;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool m_isActive;
	bool m_started;

	public bool value
	{
		get { return m_started ? m_isActive : startsActive; }
		set
		{
			if (!m_started) startsActive = value;
			else Set(value);
		}
	}

	void OnEnable() { s_all.Add(this); }

	void OnDisable() { s_all.Remove(this); }

	void Start()
	{
		if (m_started) return;
		m_started = true;
		// The start state counts as a change (onChange runs), whether on or off.
		m_isActive = !startsActive;
		Set(startsActive);
	}

	public void OnClick()
	{
		if (!enabled) return;
		if (!m_started) Start();
		// In a group that must keep one on, clicking the one that is on leaves it on.
		if (m_isActive && group != 0 && !optionCanBeNone) return;
		Set(!m_isActive);
	}

	void Set(bool state)
	{
		if (m_isActive == state) return;
		if (state && group != 0)
		{
			foreach (UIToggle other in s_all.ToArray())
				if (other != this && other.group == group && other.m_isActive) other.Set(false);
		}
		m_isActive = state;
		UIToggle previous = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = previous; }
	}
}
