/*
 * Lists incoming friend requests with a count out of 50 and an empty-list message. Start asks the
 * server for the list; ReceiveAcceptList rebuilds the rows from a template, and
 * ReceiveAcceptResult removes one row by mail index once it is answered.
 */
using UnityEngine;
using System.Collections;
using blame_messages;
using System.Collections.Generic;

public class UI_Friend_Application : MonoBehaviour 
{
	private GameObject m_goContentOriginal_accept;

	private UITable m_table_accept;

	private GameObject m_goNotExistAccept;

	private UILabel m_lbAcceptNumber;

	private List<UI_Friend_Application_Accept_Content> m_acceptContents;

	public UI_Friend_Application_Search_Content SearchResultContent { get; private set; }

	private void Awake()
	{
		m_goContentOriginal_accept = transform.Find("UI_Left/UI_Table/Sp_Content").gameObject;
		// The template stays inactive; each row is a clone of it.
		m_goContentOriginal_accept.SetActive(false);

		m_table_accept = transform.Find("UI_Left/UI_Table/ScrollView/Table").GetComponent<UITable>();

		m_goNotExistAccept = transform.Find("UI_Left/Lb_NotExist").gameObject;

		m_lbAcceptNumber = transform.Find("UI_Left/Sp_Info/Lb_Number").GetComponent<UILabel>();
	}

	private void Start()
	{
		SendAcceptList();
	}

	/// <summary>
	/// Removes at most the first row whose mail index matches; with no match nothing is removed,
	/// but the table is still repositioned and the count refreshed. Needs ReceiveAcceptList to have
	/// run first, since that creates m_acceptContents.
	/// </summary>
	public void ReceiveAcceptResult(long lMailIndex)
	{
		for (int i = 0; i < m_acceptContents.Count; ++i)
		{
			if (lMailIndex == m_acceptContents[i].FriendMail.index)
			{
				// DestroyImmediate removes the row at once, so Reposition lays out only the rows
				// that remain; Destroy would keep it as a child until the frame ends.
				DestroyImmediate(m_acceptContents[i].gameObject);
				m_acceptContents.Remove(m_acceptContents[i]);
				break;
			}
		}
		
		m_table_accept.Reposition();
		
		SetAcceptNumber(m_lbAcceptNumber, m_acceptContents.Count);
		
		if (m_acceptContents.Count == 0)
		{
			m_goNotExistAccept.SetActive(true);
		}
	}

	public void ReceiveAcceptList(List<FriendMailInfo> accepts)
	{
		// The rows of an earlier list go first, so each list arrived is shown once.
		for (int i = 0; m_acceptContents != null && i < m_acceptContents.Count; ++i)
		{
			DestroyImmediate(m_acceptContents[i].gameObject);
		}
		m_acceptContents = new List<UI_Friend_Application_Accept_Content>();

		SetAcceptNumber(m_lbAcceptNumber, accepts.Count);

		if (accepts.Count == 0)
		{
			m_goNotExistAccept.SetActive(true);
		}
		else
		{
			m_goNotExistAccept.SetActive(false);

			for (int i = 0; i < accepts.Count; ++i)
			{
				// Each clone is parented to the table, activated and reset to unit scale before
				// Init, then kept in the list so a later list or result can remove it.
				UI_Friend_Application_Accept_Content content = 
					(Instantiate(m_goContentOriginal_accept) as GameObject).AddComponent<UI_Friend_Application_Accept_Content>();
				content.transform.parent = m_table_accept.transform;
				content.gameObject.SetActive(true);
				content.transform.localScale = Vector3.one;

				content.Init(accepts[i]);

				m_acceptContents.Add(content);
			}

			m_table_accept.Reposition();
		}
	}

	private void SendAcceptList()
	{
		NetworkManager.instance.networkSender.SendFriendMailListreq();
	}

	private IEnumerator SetBlock(UILabel lbTime)
	{
		lbTime.gameObject.SetActive(true);

		int nTick = 10;
		while (nTick > 0)
		{
			lbTime.text = nTick.ToString();
			yield return new WaitForSeconds(1.0f);
			--nTick;
		}

		lbTime.gameObject.SetActive(false);
	}

	private void SetAcceptNumber(UILabel lb, int nNumber)
	{
		// Writes the count over a fixed maximum of 50, so 3 shows "3 / 50".
		m_lbAcceptNumber.text = string.Format("{0} / 50", nNumber);
	}
}
