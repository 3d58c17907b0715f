using UnityEngine;

/// <summary>
/// Question popup with a left and a right button. A click on either closes the popup, then runs
/// that button's callback.
/// </summary>
public class UI_PopupTwoButton : MonoBehaviour
{
	private UILabel m_lbTitle;
	private UILabel m_lbMessage;
	private UIButton m_btLeft;
	private UILabel m_lbLeft;
	private UIButton m_btRight;
	private UILabel m_lbRight;

	private EventDelegate.Callback m_cbLeft;
	private EventDelegate.Callback m_cbRight;

	void Awake()
	{
		m_lbTitle = transform.Find("Lb_Title").GetComponent<UILabel>();
		m_lbMessage = transform.Find("Lb_Message").GetComponent<UILabel>();
		m_btLeft = transform.Find("Bt_Left").GetComponent<UIButton>();
		m_lbLeft = m_btLeft.transform.Find("Label").GetComponent<UILabel>();
		m_btRight = transform.Find("Bt_Right").GetComponent<UIButton>();
		m_lbRight = m_btRight.transform.Find("Label").GetComponent<UILabel>();

		EventDelegate.Set(m_btLeft.onClick, ClickLeft);
		EventDelegate.Set(m_btRight.onClick, ClickRight);
	}

	public void Init(string strMessage, string strLeft, string strRight,
		EventDelegate.Callback cbLeft, EventDelegate.Callback cbRight, string strTitle)
	{
		m_lbTitle.text = strTitle;
		m_lbMessage.text = strMessage;
		m_lbLeft.text = strLeft;
		m_lbRight.text = strRight;
		m_cbLeft = cbLeft;
		m_cbRight = cbRight;
	}

	public void ClickLeft()
	{
		Answer(m_cbLeft);
	}

	public void ClickRight()
	{
		Answer(m_cbRight);
	}

	private void Answer(EventDelegate.Callback callback)
	{
		m_cbLeft = null;
		m_cbRight = null;

		// Closed first, so the callback may open the next popup.
		PopupManager.instance.ClosePopup(this);

		if (callback != null)
		{
			callback();
		}
	}
}
