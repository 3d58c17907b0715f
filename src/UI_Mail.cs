using UnityEngine;
using System.Collections.Generic;
using blame_messages;

/// <summary>
/// The mailbox: one row a mail of UserManager's list (its text and reward) with a button that
/// takes it, and a button that takes them all. Closing it tells the server the box was looked at;
/// the reply closes the window.
/// </summary>
public class UI_Mail : BaseUIComponent
{
	UIGrid				m_Grid;
	GameObject			m_goRowOriginal;
	GameObject			m_goEmpty;
	UILabel				m_lbCount;
	UIButton			m_btGetAll;

	List<GameObject>	m_goRows = new List<GameObject>();
	List<MailInfo>		m_Mails = new List<MailInfo>();

	void Awake()
	{
		Transform tfPanel = transform.FindChild("Panel");

		tfPanel.FindChild("Title").gameObject.AddComponent<UI_MenuTitle>().Set(
			CDataManager.m_LocalText["mail_subject"], CDataManager.m_LocalText["mail_subject"], false, true);

		UIButton btClose = tfPanel.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, ClickClose);

		m_btGetAll = tfPanel.FindChild("Bt_GetAll").GetComponent<UIButton>();
		EventDelegate.Set(m_btGetAll.onClick, ClickGetAll);

		m_Grid = tfPanel.FindChild("UI_ScrollView/Grid").GetComponent<UIGrid>();
		// The row in the prefab is only a pattern: it stays hidden and each mail gets a copy.
		m_goRowOriginal = m_Grid.transform.FindChild("UI_MailItem").gameObject;
		m_goRowOriginal.SetActive(false);

		m_goEmpty = tfPanel.FindChild("Lb_Empty").gameObject;
		m_lbCount = tfPanel.FindChild("Lb_Count").GetComponent<UILabel>();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ClickClose();
		}
	}

	/// <summary>
	/// Shows the list the mail list reply stored in UserManager.
	/// </summary>
	public void SetMailList()
	{
		m_Mails = new List<MailInfo>(UserManager.instance.Mails);
		SetRows();
		SetNewMark();
	}

	/// <summary>
	/// Takes the mails the server gave out of the window and out of the stored list.
	/// </summary>
	public void RemoveMails(List<long> p_lMailIds)
	{
		m_Mails.RemoveAll(mail => p_lMailIds.Contains(mail.mailnum));
		UserManager.instance.Mails.RemoveAll(mail => p_lMailIds.Contains(mail.mailnum));
		SetRows();
	}

	/// <summary>
	/// The box has been looked at, so none of its tabs is new any more; the menu's mark follows.
	/// </summary>
	public void SetNewMark()
	{
		for (int i = 0; i < InGameManager.instance.m_MailBoxTapNew.Length; ++i)
		{
			InGameManager.instance.m_MailBoxTapNew[i] = false;
		}
		if (InGameManager.instance.m_uiIngameMenu != null)
			InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();
		UI_TopInfo uiTopInfo = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.TopInfo) as UI_TopInfo;
		if (uiTopInfo != null)
			uiTopInfo.SetNewMark();
	}

	void SetRows()
	{
		while (m_goRows.Count < m_Mails.Count)
		{
			GameObject goRow = Instantiate(m_goRowOriginal) as GameObject;
			goRow.name = "UI_MailItem" + m_goRows.Count;
			goRow.transform.parent = m_Grid.transform;
			goRow.transform.localScale = Vector3.one;
			m_goRows.Add(goRow);
		}

		for (int i = 0; i < m_goRows.Count; ++i)
		{
			if (i >= m_Mails.Count)
			{
				m_goRows[i].SetActive(false);
				continue;
			}

			MailInfo mail = m_Mails[i];
			Transform tfRow = m_goRows[i].transform;
			m_goRows[i].SetActive(true);
			tfRow.FindChild("Lb_Message").GetComponent<UILabel>().text = mail.memo;
			tfRow.FindChild("Sp_Reward").GetComponent<UISprite>().spriteName = GetRewardSpriteName(mail.type);
			tfRow.FindChild("Lb_Value").GetComponent<UILabel>().text = UI_Menu.NumToUnitStr((double)mail.value);
			EventDelegate.Set(tfRow.FindChild("Bt_Get").GetComponent<UIButton>().onClick, delegate() { ClickGet(mail); });
		}

		m_goEmpty.SetActive(m_Mails.Count == 0);
		m_btGetAll.isEnabled = m_Mails.Count > 0;
		m_lbCount.text = m_Mails.Count.ToString();
		m_Grid.Reposition();
	}

	static string GetRewardSpriteName(RewardType p_eType)
	{
		switch (p_eType)
		{
			case RewardType.GOLD:
				return "icon_gold";
			case RewardType.CASH:
				return "icon_cash";
			case RewardType.COIN:
				return "icon_coin";
		}
		return "icon_etc";
	}

	void ClickGet(MailInfo p_Mail)
	{
		NetworkManager.instance.networkSender.SendReceiveMailReq(new List<long> { p_Mail.mailnum });
	}

	void ClickGetAll()
	{
		List<long> lMailIds = new List<long>();
		for (int i = 0; i < m_Mails.Count; ++i)
		{
			lMailIds.Add(m_Mails[i].mailnum);
		}
		if (lMailIds.Count > 0)
		{
			NetworkManager.instance.networkSender.SendReceiveMailReq(lMailIds);
		}
	}

	void ClickClose()
	{
		NetworkManager.instance.networkSender.SendMailBoxNewReq();
	}
}
