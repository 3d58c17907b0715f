using UnityEngine;

/// <summary>
/// Message popup with one button. A click on the button closes the popup, then runs the callback
/// given to PopupManager.ShowPopupOneButton.
/// </summary>
public class UI_PopupOneButton : MonoBehaviour
{
	private UILabel m_lbMessage;
	private UIButton m_btOK;
	private UILabel m_lbOK;
	private UIButton m_btBackground;

	private EventDelegate.Callback m_cbOK;

	void Awake()
	{
		m_lbMessage = transform.Find("Lb_Message").GetComponent<UILabel>();
		m_btOK = transform.Find("Bt_OK").GetComponent<UIButton>();
		m_lbOK = m_btOK.transform.Find("Label").GetComponent<UILabel>();
		m_btBackground = transform.Find("Sp_Background").GetComponent<UIButton>();

		EventDelegate.Set(m_btOK.onClick, ClickOK);
	}

	/// <summary>
	/// bBackgroundClose lets a touch on the background answer the popup as the button does.
	/// </summary>
	public void Init(string strMessage, string strButton, EventDelegate.Callback cbOK, bool bBackgroundClose)
	{
		m_lbMessage.text = strMessage;
		m_lbOK.text = strButton;
		m_cbOK = cbOK;

		if (bBackgroundClose)
		{
			EventDelegate.Set(m_btBackground.onClick, ClickOK);
		}
		else
		{
			m_btBackground.onClick.Clear();
		}
	}

	public void ClickOK()
	{
		EventDelegate.Callback cbOK = m_cbOK;
		m_cbOK = null;

		// Closed first, so the callback may open the next popup.
		PopupManager.instance.PopupOneButtonClose();

		if (cbOK != null)
		{
			cbOK();
		}
	}
}
