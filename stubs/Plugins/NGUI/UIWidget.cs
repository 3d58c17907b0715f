// Stand-in for NGUI's UIWidget: the base of everything drawn on a UI panel (label, sprite, texture).
// Keeps its colour, alpha, size, depth and anchor as set; draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	Color m_color = Color.white;
	int m_width = 100;
	int m_height = 100;
	int m_depth;

	AspectRatioSource m_keepAspectRatio = AspectRatioSource.Free;
	float m_aspectRatio = 1f;

	// Locking the aspect ratio keeps the current width to height ratio when one side changes.
	public AspectRatioSource keepAspectRatio
	{
		get { return m_keepAspectRatio; }
		set
		{
			m_keepAspectRatio = value;
			if (value != AspectRatioSource.Free && m_height != 0) m_aspectRatio = (float)m_width / m_height;
		}
	}

	public Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public float alpha
	{
		get { return m_color.a; }
		set { m_color.a = value; }
	}

	public int width
	{
		get { return m_width; }
		set
		{
			m_width = value;
			if (m_keepAspectRatio == AspectRatioSource.BasedOnWidth) m_height = Mathf.RoundToInt(value / m_aspectRatio);
		}
	}

	public int height
	{
		get { return m_height; }
		set
		{
			m_height = value;
			if (m_keepAspectRatio == AspectRatioSource.BasedOnHeight) m_width = Mathf.RoundToInt(value * m_aspectRatio);
		}
	}

	public int depth
	{
		get { return m_depth; }
		set { m_depth = value; }
	}

	// Sets the widget to its content's own size; a widget without content keeps its size.
	public virtual void MakePixelPerfect()
	{
	}

	// Puts the widget's edges at the target's edges moved by the given offsets: the widget takes the
	// target widget's size (widened by the offsets) and the target's place shifted by them.
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		if (go == null) return;
		UIWidget target = NGUITools.Find<UIWidget>(go);
		if (target != null)
		{
			width = target.width + right - left;
			height = target.height + top - bottom;
		}
		transform.position = go.transform.TransformPoint(new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, 0f));
	}
}
