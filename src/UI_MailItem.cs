/*
 * Shows one mail entry as a label and binds its Get button to log that entry's details; Awake
 * finds the label and button under fixed child names.
 */
using UnityEngine;

using blame_messages;

public class UI_MailItem : MonoBehaviour 
{
	UILabel m_lbMessage;
	int     m_nIndex;

	UIButton m_btGet;

	void Awake()
	{
		m_lbMessage = transform.FindChild("Lb_Message").GetComponent<UILabel>();
		m_btGet = transform.FindChild("Bt_Get").GetComponent<UIButton>();
	}

	
	public void MessageShow(MailDataInformation p_chatDataInformation)
	{
		Debug.Log ("MessageShow");

		m_lbMessage.text = p_chatDataInformation.mailInfo.memo + p_chatDataInformation.mailInfo.mailnum;
		// EventDelegate.Set replaces any earlier handler, so reusing this item for another mail
		// rebinds the button to the new entry.
		EventDelegate.Set(m_btGet.onClick, delegate() {
			ItemInformation(  p_chatDataInformation);
		});
	}

	public void ItemInformation(MailDataInformation p_chatDataInformation)
	{
		Debug.Log ( p_chatDataInformation.mailInfo.mailnum + " " + p_chatDataInformation.mailInfo.memo + " " + p_chatDataInformation.mailInfo.type + " "+ p_chatDataInformation.mailInfo.value);
	}

	public int nIndex
	{
		get{return m_nIndex;}
		set{m_nIndex = value;}
	}
}
