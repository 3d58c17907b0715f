// Stand-in for NGUI's UIWrapContent: a few rows reused for a long list in a scroll view. Rows sit
// itemSize apart going down; a row that leaves the panel's clip window on one side is moved to the
// other, and each row is bound to its list index (its distance from the top in rows) through
// onInitializeItem. minIndex..maxIndex bound the list when they differ.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public int minIndex;
	public int maxIndex;
	public OnInitializeItem onInitializeItem;

	List<Transform> m_children = new List<Transform>();

	// Takes the rows top to bottom, puts them itemSize apart from the top and binds them.
	public void SortBasedOnScrollMovement()
	{
		m_children = NGUITools.ActiveChildren(transform);
		m_children.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < m_children.Count; i++)
		{
			Vector3 pos = m_children[i].localPosition;
			m_children[i].localPosition = new Vector3(pos.x, -i * itemSize, pos.z);
		}
		WrapContent();
	}

	// Moves the rows that left the window to the other side, then binds every row to its index.
	public void WrapContent()
	{
		if (m_children.Count == 0 || itemSize <= 0) return;
		float extents = itemSize * m_children.Count * 0.5f;
		float centre = WindowCentreY();
		bool bounded = minIndex != maxIndex;
		for (int i = 0; i < m_children.Count; i++)
		{
			Transform child = m_children[i];
			Vector3 pos = child.localPosition;
			float distance = pos.y - centre;
			if (distance > extents) pos.y -= extents * 2f;
			else if (distance < -extents) pos.y += extents * 2f;
			int realIndex = Mathf.RoundToInt(-pos.y / itemSize);
			if (bounded && (realIndex < minIndex || realIndex > maxIndex)) continue;
			child.localPosition = pos;
			if (onInitializeItem != null) onInitializeItem(child.gameObject, i, realIndex);
		}
	}

	// The centre of the enclosing panel's clip window, in this object's space (0 without a panel).
	float WindowCentreY()
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			UIPanel panel = NGUITools.Find<UIPanel>(t.gameObject);
			if (panel == null) continue;
			Vector3 centre = new Vector3(panel.baseClipRegion.x + panel.clipOffset.x, panel.baseClipRegion.y + panel.clipOffset.y, 0f);
			return transform.InverseTransformPoint(t.TransformPoint(centre)).y;
		}
		return 0f;
	}
}
