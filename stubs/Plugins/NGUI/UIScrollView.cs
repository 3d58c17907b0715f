// Stand-in for NGUI's UIScrollView: the content of a clipped panel that the player drags. Remembers the
// panel's position and clip offset when it wakes; ResetPosition puts both back; SetDragAmount moves the
// view to a relative position over its content.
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

	// Moves the view so that its clip window lies at (x, y) of the way across its content: x 0 puts the
	// content's left edge at the window's left, 1 its right edge at the window's right; y 0 the top edges,
	// 1 the bottom ones. The content is the widgets under the view, in the panel's space. There are no
	// scroll bars to update.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		if (panel == null || widgets.Length == 0) return;
		SpringPanel spring = NGUITools.Find<SpringPanel>(gameObject);
		if (spring != null) spring.enabled = false;

		Bounds content = new Bounds(transform.InverseTransformPoint(widgets[0].transform.position), Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			Vector3 centre = transform.InverseTransformPoint(w.transform.position);
			Vector3 half = new Vector3(w.width * 0.5f, w.height * 0.5f, 0f);
			content.Encapsulate(centre - half);
			content.Encapsulate(centre + half);
		}
		Vector4 clip = panel.baseClipRegion;
		float cx = Mathf.Lerp(content.min.x + clip.z * 0.5f, content.max.x - clip.z * 0.5f, x);
		float cy = Mathf.Lerp(content.max.y - clip.w * 0.5f, content.min.y + clip.w * 0.5f, y);
		Vector2 offset = new Vector2(cx - clip.x, cy - clip.y);
		Vector2 moved = offset - panel.clipOffset;
		transform.localPosition -= new Vector3(moved.x, moved.y, 0f);
		panel.clipOffset = offset;
	}
}
