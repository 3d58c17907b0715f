using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The chat window opened from the top bar: the lines written in it, newest last (at most
/// MAX_LINES), a field to write a line and a close button. The game's protocol carries no chat
/// messages, so the lines are the player's own.
/// </summary>
public class UI_Chat : BaseUIComponent
{
	const int MAX_LINES = 30;

	UIInput			m_inputChat;
	UILabel			m_lbLines;
	List<string>	m_strLines = new List<string>();

	void Awake()
	{
		Transform tfPanel = transform.FindChild("Panel");

		UIButton btClose = tfPanel.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, ClickClose);

		m_lbLines = tfPanel.FindChild("UI_ScrollView/Lb_Lines").GetComponent<UILabel>();
		m_lbLines.text = string.Empty;

		m_inputChat = tfPanel.FindChild("UI_Input").GetComponent<UIInput>();
		EventDelegate.Set(m_inputChat.onSubmit, ClickSend);

		UIButton btSend = tfPanel.FindChild("Bt_Send").GetComponent<UIButton>();
		EventDelegate.Set(btSend.onClick, ClickSend);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ClickClose();
		}
	}

	void ClickSend()
	{
		string strText = m_inputChat.value == null ? string.Empty : m_inputChat.value.Trim();
		if (strText.Length == 0)
			return;

		m_strLines.Add(string.Format("[ffb350]{0}[-] : {1}", UserManager.instance.m_CurPlayingCharInfo.playerInfo.strName, strText));
		if (m_strLines.Count > MAX_LINES)
		{
			m_strLines.RemoveAt(0);
		}
		m_lbLines.text = string.Join("\n", m_strLines.ToArray());
		m_inputChat.value = string.Empty;
	}

	void ClickClose()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Chat);
	}
}
