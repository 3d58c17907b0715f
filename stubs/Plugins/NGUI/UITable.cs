// Stand-in for NGUI's UITable: lays its active children out in rows of "columns" cells (0: one row;
// a table of blank art has one column: its callers fill it as a list of rows, and the one that divides
// by the count its prefab would set never sees 0), each cell as large as its widget (width x height),
// columns as wide and rows as tall as their largest cell, with padding between them; rows run down
// from the table's origin.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public int columns = 1;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow;

	void Start() { Reposition(); }

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// The children that the table lays out: the active ones, in child order.
	public List<Transform> GetChildList()
	{
		return NGUITools.ActiveChildren(transform);
	}

	public void Reposition()
	{
		List<Transform> children = GetChildList();
		int perRow = columns > 0 ? columns : Mathf.Max(1, children.Count);
		int rows = (children.Count + perRow - 1) / perRow;
		float[] colWidth = new float[perRow];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < children.Count; i++)
		{
			UIWidget w = NGUITools.Find<UIWidget>(children[i].gameObject);
			if (w == null) continue;
			colWidth[i % perRow] = Mathf.Max(colWidth[i % perRow], w.width);
			rowHeight[i / perRow] = Mathf.Max(rowHeight[i / perRow], w.height);
		}
		float y = -padding.y;
		for (int row = 0; row < rows; row++)
		{
			float x = padding.x;
			for (int col = 0; col < perRow && row * perRow + col < children.Count; col++)
			{
				Transform child = children[row * perRow + col];
				Vector3 pos = child.localPosition;
				pos.x = x;
				pos.y = y;
				child.localPosition = pos;
				x += colWidth[col] + padding.x * 2f;
			}
			y -= rowHeight[row] + padding.y * 2f;
		}
	}
}
