// Stand-in for NGUI's UIPanel: the group that draws its widgets, with its own alpha, depth and clip
// region (a scroll view's window). Keeps them as set; draws nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float m_alpha = 1f;
	int m_depth;

	// Clip region: centre (x, y) and size (z, w) in the panel's space, and the offset a scroll adds to it.
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	public float alpha
	{
		get { return m_alpha; }
		set { m_alpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return m_depth; }
		set { m_depth = value; }
	}
}
