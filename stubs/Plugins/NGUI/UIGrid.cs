// Stand-in for NGUI's UIGrid: lays its active children out in cells of cellWidth x cellHeight, in child
// order, maxPerLine to a line (0: one line), lines running down (Horizontal) or across (Vertical).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool repositionNow;

	void Start() { Reposition(); }

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = NGUITools.ActiveChildren(transform);
		for (int i = 0; i < children.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			Vector3 pos = children[i].localPosition;
			if (arrangement == Arrangement.Horizontal) { pos.x = along * cellWidth; pos.y = -line * cellHeight; }
			else { pos.x = line * cellWidth; pos.y = -along * cellHeight; }
			children[i].localPosition = pos;
		}
	}
}
