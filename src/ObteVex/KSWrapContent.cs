using UnityEngine;

namespace ObteVex
{
	/// <summary>
	/// The wrap content of the project's tables: NGUI's, plus putting the rows back at the top and
	/// binding every row again.
	/// </summary>
	public class KSWrapContent : UIWrapContent
	{
		// As NGUI's wrap content does when it starts: the rows are bound afresh, so a table first shown
		// after its list changed (a tab's page) lists what its list holds then.
		void Start()
		{
			InitChild();
		}

		/// <summary>
		/// Puts the rows one under another from the top, in their order under this object.
		/// </summary>
		public void SetInitPosition()
		{
			int nRow = 0;
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				if (!child.gameObject.activeSelf)
				{
					continue;
				}

				Vector3 pos = child.localPosition;
				child.localPosition = new Vector3(pos.x, -nRow * itemSize, pos.z);
				nRow++;
			}
		}

		/// <summary>
		/// Binds every active row again to the list index its place gives.
		/// </summary>
		public void InitChild()
		{
			if (onInitializeItem == null || itemSize <= 0)
			{
				return;
			}

			int nRow = 0;
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				if (!child.gameObject.activeSelf)
				{
					continue;
				}

				onInitializeItem(child.gameObject, nRow, Mathf.RoundToInt(-child.localPosition.y / itemSize));
				nRow++;
			}
		}
	}
}
