// Stand-in for NGUI's UIButton: a clickable object. A click (the "OnClick" message a touch sends) runs
// its onClick delegates in order, with UIButton.current set to it, unless the button is disabled.
// Each state can show its own sprite on the tween target's UISprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool m_isEnabled = true;
	string m_normalSprite, m_hoverSprite, m_pressedSprite, m_disabledSprite;

	// Enabled while the component is on, not switched off, and its collider (if any) takes touches.
	public override bool isEnabled
	{
		get
		{
			if (!enabled || !m_isEnabled) return false;
			Collider col = NGUITools.Find<Collider>(gameObject);
			return col == null || col.enabled;
		}
		set
		{
			m_isEnabled = value;
			Collider col = NGUITools.Find<Collider>(gameObject);
			if (col != null) col.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get { return m_normalSprite; }
		set { m_normalSprite = value; if (state == State.Normal) ShowSprite(value); }
	}

	public string hoverSprite
	{
		get { return m_hoverSprite; }
		set { m_hoverSprite = value; if (state == State.Hover) ShowSprite(value); }
	}

	public string pressedSprite
	{
		get { return m_pressedSprite; }
		set { m_pressedSprite = value; if (state == State.Pressed) ShowSprite(value); }
	}

	public string disabledSprite
	{
		get { return m_disabledSprite; }
		set { m_disabledSprite = value; if (state == State.Disabled) ShowSprite(value); }
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		switch (state)
		{
			case State.Normal: ShowSprite(m_normalSprite); break;
			case State.Hover: ShowSprite(m_hoverSprite); break;
			case State.Pressed: ShowSprite(m_pressedSprite); break;
			case State.Disabled: ShowSprite(m_disabledSprite); break;
		}
	}

	void ShowSprite(string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName)) return;
		UISprite sprite = NGUITools.Find<UISprite>(tweenTarget);
		if (sprite != null) sprite.spriteName = spriteName;
	}

	public virtual void OnClick()
	{
		if (!isEnabled) return;
		UIButton previous = current;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = previous; }
	}
}
