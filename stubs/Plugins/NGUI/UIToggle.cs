// Stand-in for NGUI's UIToggle: an on/off switch (check box, tab). A click flips it; turning one on
// turns off the others of its group: a group other than 0, or in group 0 (the placeholders' prefabs
// set none) the toggles side by side under one parent, as each screen's prefab groups its tabs; a
// toggle alone under its parent stays on its own. Each change runs onChange with UIToggle.current set
// to it; then a tab of such a group shows its page while it is on, as the prefab ties them: the object
// of the tab's name beside its tab bar (UI_Tab/UI_Weapon and UI_ScrollViews/UI_Weapon). The state set
// before Start (startsActive) is applied at Start.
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
		if (m_isActive && !optionCanBeNone && (group != 0 || s_all.Exists(InGroupWith))) return;
		Set(!m_isActive);
	}

	void Set(bool state)
	{
		if (m_isActive == state) return;
		if (state)
		{
			foreach (UIToggle other in s_all.ToArray())
				if (InGroupWith(other) && other.m_isActive) other.Set(false);
		}
		m_isActive = state;
		UIToggle previous = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = previous; }
		if (group == 0 && s_all.Exists(InGroupWith)) ShowPage(state);
	}

	void ShowPage(bool state)
	{
		Transform bar = transform.parent;
		Transform screen = bar != null ? bar.parent : null;
		for (int i = 0; screen != null && i < screen.childCount; i++)
		{
			Transform side = screen.GetChild(i);
			for (int j = 0; side != bar && j < side.childCount; j++)
				if (side.GetChild(j).name == name) side.GetChild(j).gameObject.SetActive(state);
		}
	}

	bool InGroupWith(UIToggle other)
	{
		if (other == this || other.group != group) return false;
		return group != 0 || (transform.parent != null && other.transform.parent == transform.parent);
	}
}
