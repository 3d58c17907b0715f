using UnityEngine;
using blame_messages;

/// <summary>
/// The search tab of the friend screen: a name field and a button that look a character up on
/// the server; the character found shows in a row with buttons to ask them to be friends and to
/// see their information.
/// </summary>
public class UI_Friend_Search : MonoBehaviour
{
	/// <summary>
	/// The row of the character found; the friend request reply blocks its request button.
	/// </summary>
	public UI_Friend_Application_Search_Content SearchResultContent { get; private set; }

	UIInput		m_inputName;
	GameObject	m_goContentOriginal;
	GameObject	m_goNotExist;

	void Awake()
	{
		m_inputName = transform.Find("UI_Search/UI_Input").GetComponent<UIInput>();
		EventDelegate.Set(m_inputName.onSubmit, ClickSearch);

		UIButton btSearch = transform.Find("UI_Search/Bt_Search").GetComponent<UIButton>();
		EventDelegate.Set(btSearch.onClick, ClickSearch);

		// The row in the prefab is only a pattern: it stays hidden and the result gets a copy.
		m_goContentOriginal = transform.Find("UI_Result/Sp_Content").gameObject;
		m_goContentOriginal.SetActive(false);

		m_goNotExist = transform.Find("UI_Result/Lb_NotExist").gameObject;
	}

	/// <summary>
	/// Shows the character the search found in place of the one shown before.
	/// </summary>
	public void ReceiveSearchFriend(FriendMailInfo p_Friend)
	{
		if (SearchResultContent != null)
		{
			Destroy(SearchResultContent.gameObject);
			SearchResultContent = null;
		}

		if (p_Friend == null)
		{
			m_goNotExist.SetActive(true);
			return;
		}
		m_goNotExist.SetActive(false);

		GameObject goContent = Instantiate(m_goContentOriginal) as GameObject;
		goContent.name = "Sp_Result";
		goContent.transform.parent = m_goContentOriginal.transform.parent;
		goContent.transform.localScale = Vector3.one;
		goContent.transform.localPosition = m_goContentOriginal.transform.localPosition;
		goContent.SetActive(true);

		SearchResultContent = goContent.AddComponent<UI_Friend_Application_Search_Content>();
		SearchResultContent.Init(p_Friend);
	}

	void ClickSearch()
	{
		string strName = m_inputName.value == null ? string.Empty : m_inputName.value.Trim();
		if (strName.Length == 0)
			return;

		NetworkManager.instance.networkSender.SendFindFriendReq(strName);
	}
}
