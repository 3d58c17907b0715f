// Stand-in for NGUI's UIScrollView: the content of a clipped panel that the player drags. Remembers the
// panel's position and clip offset when it wakes; ResetPosition puts both back.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 m_startPosition;
	Vector2 m_startOffset;

	void Awake()
	{
		m_startPosition = transform.localPosition;
		UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
		if (panel != null) m_startOffset = panel.clipOffset;
	}

	public void ResetPosition()
	{
		SpringPanel spring = NGUITools.Find<SpringPanel>(gameObject);
		if (spring != null) spring.enabled = false;
		transform.localPosition = m_startPosition;
		UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
		if (panel != null) panel.clipOffset = m_startOffset;
	}
}
