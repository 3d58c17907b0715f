using UnityEngine;

namespace ObteVex
{
	/// <summary>
	/// A scrolling list: the rows under the wrap content are bound to list indexes through the
	/// callback given to SetInit. Arrows, when set, show that more rows lie above or below.
	/// </summary>
	public class KSTableUtil : MonoBehaviour
	{
		private UIScrollView m_ScrollView;
		private KSWrapContent m_WrapContent;
		private UISprite m_spUpArrow;
		private UISprite m_spDownArrow;
		private int m_nCount;

		public UIScrollView ScrollView
		{
			get { return m_ScrollView; }
		}

		public KSWrapContent WrapContent
		{
			get { return m_WrapContent; }
		}

		// The scroll view's panel, which a SpringPanel moves.
		public UIPanel Spring_Panel
		{
			get { return m_ScrollView.GetComponent<UIPanel>(); }
		}

		void Awake()
		{
			m_ScrollView = GetComponentInChildren<UIScrollView>(true);
			if (m_ScrollView == null)
			{
				m_ScrollView = GetComponentInParent<UIScrollView>();
			}
			if (m_ScrollView == null)
			{
				m_ScrollView = gameObject.AddComponent<UIScrollView>();
			}

			// The table's wrap content becomes the project's own, with the same settings.
			UIWrapContent wrap = GetComponentInChildren<UIWrapContent>(true);
			m_WrapContent = wrap as KSWrapContent;
			if (m_WrapContent == null)
			{
				GameObject goWrap = wrap != null ? wrap.gameObject : gameObject;
				int nItemSize = wrap != null ? wrap.itemSize : 100;
				if (wrap != null)
				{
					DestroyImmediate(wrap);
				}
				m_WrapContent = goWrap.AddComponent<KSWrapContent>();
				m_WrapContent.itemSize = nItemSize;
			}
		}

		/// <summary>
		/// Binds the table to a list of nCount entries: onInit gets each row with its list index.
		/// When the table holds fewer rows than entries, its first row is copied up to nCount rows.
		/// </summary>
		public void SetInit(UIWrapContent.OnInitializeItem onInit, int nCount)
		{
			m_nCount = nCount;

			Transform trWrap = m_WrapContent.transform;
			// A table of blank art (its prefab is not shipped) answers the row it is asked for by name.
			if (trWrap.childCount == 0 && nCount > 0)
				trWrap.Find("Row");
			if (trWrap.childCount > 0)
			{
				GameObject goRow = trWrap.GetChild(0).gameObject;
				for (int i = trWrap.childCount; i < nCount; i++)
				{
					GameObject goCopy = Instantiate(goRow) as GameObject;
					goCopy.name = goRow.name + "_" + i;
					goCopy.transform.SetParent(trWrap, false);
				}
			}

			m_WrapContent.onInitializeItem = onInit;
			m_WrapContent.minIndex = 0;
			m_WrapContent.maxIndex = nCount > 0 ? nCount - 1 : 0;
			// Each entry has its row now, so the rows are laid out from the top and bound in order.
			m_WrapContent.SetInitPosition();
			m_WrapContent.InitChild();

			UpdateArrows();
		}

		public void SetArrow(UISprite spUp, UISprite spDown)
		{
			m_spUpArrow = spUp;
			m_spDownArrow = spDown;

			UpdateArrows();
		}

		/// <summary>
		/// The nIndex-th row of the table.
		/// </summary>
		public Transform GetContent(int nIndex)
		{
			return m_WrapContent.transform.GetChild(nIndex);
		}

		void LateUpdate()
		{
			UpdateArrows();
		}

		// Up: the first row shown is not the list's first entry. Down: entries lie past the last row.
		private void UpdateArrows()
		{
			int nTop = int.MaxValue;
			int nBottom = -1;
			if (m_WrapContent != null && m_WrapContent.itemSize > 0)
			{
				Transform trWrap = m_WrapContent.transform;
				for (int i = 0; i < trWrap.childCount; i++)
				{
					int nIndex = Mathf.RoundToInt(-trWrap.GetChild(i).localPosition.y / m_WrapContent.itemSize);
					nTop = Mathf.Min(nTop, nIndex);
					nBottom = Mathf.Max(nBottom, nIndex);
				}
			}

			if (m_spUpArrow != null)
			{
				m_spUpArrow.gameObject.SetActive(nBottom >= 0 && nTop > 0);
			}
			if (m_spDownArrow != null)
			{
				m_spDownArrow.gameObject.SetActive(nBottom + 1 < m_nCount);
			}
		}
	}
}
