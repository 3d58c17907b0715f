using UnityEngine;

/// <summary>
/// Kept on a table row: the list index the row shows and its place among the table's rows, so
/// the row can be drawn again without the table's callback.
/// </summary>
public class TableItemRealIndex : MonoBehaviour
{
	public int nRealIndex;
	public int nWrapIndex;
}
