using UnityEngine;
using System.Collections.Generic;
using blame_messages;

/// <summary>
/// The friends tab of the friend screen: one row a friend of the played character (class, level,
/// name) with buttons that send the friend a friendship point, show the friend's information and
/// delete the friend, and a button that sends a point to every friend not sent one yet.
/// The friend list is asked of the server when the tab opens, once until something changes it;
/// the list reply calls StartChecking and the open tab shows the new list.
/// </summary>
public class UI_Friend_GameFriend : MonoBehaviour
{
	/// <summary>
	/// Whether the tab may ask the server for the friend list when it opens; set again when the
	/// list changed on the server (a request accepted).
	/// </summary>
	public static bool m_bCanSendList = true;

	static bool m_bListArrived = false;

	UITable				m_Table;
	GameObject			m_goRowOriginal;
	GameObject			m_goNotExist;
	UILabel				m_lbNumber;

	List<GameObject>	m_goRows = new List<GameObject>();
	List<FriendInfo>	m_Friends = new List<FriendInfo>();
	HashSet<long>		m_lPointSent = new HashSet<long>();

	/// <summary>
	/// The friend list reply stored the new list: the tab shows it on its next frame.
	/// </summary>
	public static void StartChecking()
	{
		m_bListArrived = true;
	}

	void Awake()
	{
		m_Table = transform.Find("UI_Table/ScrollView/Table").GetComponent<UITable>();
		// The row in the prefab is only a pattern: it stays hidden and each friend gets a copy.
		m_goRowOriginal = transform.Find("UI_Table/Sp_Content").gameObject;
		m_goRowOriginal.SetActive(false);

		m_goNotExist = transform.Find("Lb_NotExist").gameObject;
		m_lbNumber = transform.Find("Sp_Info/Lb_Number").GetComponent<UILabel>();

		UIButton btSendAll = transform.Find("Bt_SendAll").GetComponent<UIButton>();
		EventDelegate.Set(btSendAll.onClick, ClickSendAll);
	}

	void OnEnable()
	{
		if (m_bCanSendList)
		{
			m_bCanSendList = false;
			NetworkManager.instance.networkSender.SendFriendListReq();
		}
		else
		{
			SetFriendList();
		}
	}

	void Update()
	{
		if (m_bListArrived)
		{
			m_bListArrived = false;
			SetFriendList();
		}
	}

	/// <summary>
	/// Takes a friend the server deleted out of the list.
	/// </summary>
	public void DeleteFriend(long p_lFriendUid)
	{
		List<FriendInfo> friends = UserManager.instance.m_CurPlayingCharInfo.friends;
		if (friends != null)
		{
			friends.RemoveAll(friend => friend.frienduid == p_lFriendUid);
		}
		SetFriendList();
	}

	/// <summary>
	/// The friends the server gave a point to can't be sent another one from this screen.
	/// </summary>
	public void RecieveSendPoint(List<long> p_lFriendUids)
	{
		for (int i = 0; i < p_lFriendUids.Count; ++i)
		{
			m_lPointSent.Add(p_lFriendUids[i]);
		}
		SetFriendList();
	}

	void SetFriendList()
	{
		List<FriendInfo> friends = UserManager.instance.m_CurPlayingCharInfo.friends;
		m_Friends = (friends != null) ? new List<FriendInfo>(friends) : new List<FriendInfo>();

		while (m_goRows.Count < m_Friends.Count)
		{
			GameObject goRow = Instantiate(m_goRowOriginal) as GameObject;
			goRow.name = "Sp_Content" + m_goRows.Count;
			goRow.transform.parent = m_Table.transform;
			goRow.transform.localScale = Vector3.one;
			m_goRows.Add(goRow);
		}

		for (int i = 0; i < m_goRows.Count; ++i)
		{
			if (i >= m_Friends.Count)
			{
				m_goRows[i].SetActive(false);
				continue;
			}

			FriendInfo friend = m_Friends[i];
			Transform tfRow = m_goRows[i].transform;
			m_goRows[i].SetActive(true);

			tfRow.Find("Lb_Name").GetComponent<UILabel>().text = friend.cname;
			tfRow.Find("Sp_Icon").GetComponent<UISprite>().spriteName = (friend.attrclass == CharacterClass.CLASS_2) ? "ico_magician_L" : "ico_worrior_L";
			tfRow.Find("Sp_Icon/Lb_Level").GetComponent<UILabel>().text = string.Format("LV {0}", friend.level);

			bool bSent = m_lPointSent.Contains(friend.frienduid);
			UIButton btSendPoint = tfRow.Find("Bt_SendPoint").GetComponent<UIButton>();
			tfRow.Find("Bt_SendPoint/Sp_Block").gameObject.SetActive(bSent);
			if (bSent)
			{
				btSendPoint.onClick.Clear();
			}
			else
			{
				EventDelegate.Set(btSendPoint.onClick, delegate() { SendPoint(new List<long> { friend.frienduid }); });
			}

			EventDelegate.Set(tfRow.Find("Bt_Detail").GetComponent<UIButton>().onClick, delegate()
			{
				NetworkManager.instance.networkSender.SendShowFriendInfoReq(friend.cname);
			});
			EventDelegate.Set(tfRow.Find("Bt_Delete").GetComponent<UIButton>().onClick, delegate() { ClickDelete(friend); });
		}

		m_Table.Reposition();
		m_goNotExist.SetActive(m_Friends.Count == 0);
		m_lbNumber.text = string.Format("{0} / 50", m_Friends.Count);
	}

	void SendPoint(List<long> p_lFriendUids)
	{
		NetworkManager.instance.networkSender.SendSendFriendShipMailReq(p_lFriendUids);
	}

	void ClickSendAll()
	{
		List<long> lFriendUids = new List<long>();
		for (int i = 0; i < m_Friends.Count; ++i)
		{
			if (m_lPointSent.Contains(m_Friends[i].frienduid) == false)
			{
				lFriendUids.Add(m_Friends[i].frienduid);
			}
		}
		if (lFriendUids.Count > 0)
		{
			SendPoint(lFriendUids);
		}
	}

	void ClickDelete(FriendInfo p_Friend)
	{
		PopupManager.instance.ShowPopupTwoButton(
			string.Format("{0} 님을 친구에서 삭제하시겠습니까?", p_Friend.cname),
			CDataManager.m_LocalText["cancel"],
			CDataManager.m_LocalText["ok"],
			null,
			delegate() { NetworkManager.instance.networkSender.SendDeleteFriendReq(p_Friend.frienduid); },
			string.Empty);
	}
}
