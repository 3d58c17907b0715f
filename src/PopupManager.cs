using UnityEngine;
using ObteVex;

/// <summary>
/// Opens the common popups: one button, two buttons (and a second two-button popup above it),
/// and the tip. A field holds the popup while it is open and is null once it is closed.
/// </summary>
public sealed class PopupManager : BaseManager
{
	private const string PREFAB_PATH = "UI/Prefabs/";

	private static PopupManager m_Instance;

	public UI_PopupOneButton m_PopupOneButton;
	public UI_PopupTwoButton m_PopupTwoButton;
	public UI_PopupTwoButton m_PopupTwoButton_Sec;
	private UI_TipPopup m_TipPopup;

	public static PopupManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(PopupManager).Name).AddComponent<PopupManager>();
				}
				else
				{
					m_Instance = new PopupManager();
				}
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// An open one-button popup is replaced by the new one.
	/// </summary>
	public void ShowPopupOneButton(string strMessage, string strButton, EventDelegate.Callback cbOK = null, bool bBackgroundClose = false)
	{
		PopupOneButtonClose();

		m_PopupOneButton = CreatePopup<UI_PopupOneButton>();
		m_PopupOneButton.Init(strMessage, strButton, cbOK, bBackgroundClose);
	}

	public void ShowPopupTwoButton(string strMessage, string strLeft, string strRight,
		EventDelegate.Callback cbLeft, EventDelegate.Callback cbRight, string strTitle = "")
	{
		ClosePopup(m_PopupTwoButton);

		m_PopupTwoButton = CreatePopup<UI_PopupTwoButton>();
		m_PopupTwoButton.Init(strMessage, strLeft, strRight, cbLeft, cbRight, strTitle);
	}

	/// <summary>
	/// A second two-button popup, opened above the first one without closing it.
	/// </summary>
	public void ShowPopupTwoButtonSec(string strMessage, string strLeft, string strRight,
		EventDelegate.Callback cbLeft, EventDelegate.Callback cbRight, string strTitle = "")
	{
		ClosePopup(m_PopupTwoButton_Sec);

		m_PopupTwoButton_Sec = CreatePopup<UI_PopupTwoButton>();
		m_PopupTwoButton_Sec.gameObject.name += "_Sec";
		m_PopupTwoButton_Sec.Init(strMessage, strLeft, strRight, cbLeft, cbRight, strTitle);
	}

	public void ShowTipPopup(string strText)
	{
		TipPopupClose();

		m_TipPopup = CreatePopup<UI_TipPopup>();
		m_TipPopup.Init(strText);
	}

	public void PopupOneButtonClose()
	{
		if (m_PopupOneButton != null)
		{
			Object.Destroy(m_PopupOneButton.gameObject);
		}
		m_PopupOneButton = null;
	}

	/// <summary>
	/// Closes the topmost two-button popup: the second one when it is open, else the first.
	/// </summary>
	public void PopupTwoButtonClose()
	{
		if (m_PopupTwoButton_Sec != null)
		{
			ClosePopup(m_PopupTwoButton_Sec);
		}
		else
		{
			ClosePopup(m_PopupTwoButton);
		}
	}

	public void TipPopupClose()
	{
		if (m_TipPopup != null)
		{
			Object.Destroy(m_TipPopup.gameObject);
		}
		m_TipPopup = null;
	}

	/// <summary>
	/// Closes the given two-button popup and clears the field that holds it.
	/// </summary>
	public void ClosePopup(UI_PopupTwoButton popup)
	{
		if (popup == null)
		{
			return;
		}

		if (popup == m_PopupTwoButton_Sec)
		{
			m_PopupTwoButton_Sec = null;
		}
		if (popup == m_PopupTwoButton)
		{
			m_PopupTwoButton = null;
		}

		Object.Destroy(popup.gameObject);
	}

	private T CreatePopup<T>() where T : Component
	{
		GameObject goPopup = KSUIManager.CreateUI(PREFAB_PATH + typeof(T).Name);
		return goPopup.AddComponent<T>();
	}
}
