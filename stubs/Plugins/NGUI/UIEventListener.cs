// Stand-in for NGUI's UIEventListener: plain delegates on an object, called when the object receives
// the touch messages (click, press, end of a drag).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VoidDelegate onDragEnd;

	// The object's listener, added when it has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = NGUITools.Find<UIEventListener>(go);
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}

	public void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	public void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	public void OnDragEnd()
	{
		if (onDragEnd != null) onDragEnd(gameObject);
	}
}
