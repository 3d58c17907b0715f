// Stand-in for NGUI's UIButtonColor: the look of a pressable object by state (normal, hover, pressed,
// disabled), shown on its tween target. Keeps the state; a press received as a message sets it.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	GameObject m_tweenTarget;
	State m_state = State.Normal;

	// The object whose widgets show the state: the button itself unless set.
	public GameObject tweenTarget
	{
		get { return m_tweenTarget != null ? m_tweenTarget : gameObject; }
		set { m_tweenTarget = value; }
	}

	public State state
	{
		get { return m_state; }
		set { SetState(value, false); }
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	public virtual void SetState(State state, bool instant)
	{
		m_state = state;
	}

	// A touch going down (true) or up (false) on the object.
	public virtual void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}
