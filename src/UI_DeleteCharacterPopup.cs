/*
 * Confirmation popup for deleting a character. The confirm button runs the callback given to Init,
 * but it is shown only while the input field holds an exact fixed phrase; at any other time a
 * block sprite covers it. Cancel removes the popup.
 */
using UnityEngine;

public  class UI_DeleteCharacterPopup : BaseUIComponent
{
	UIInput m_input = null;
	UIButton m_btConfirm = null;
	GameObject m_goConfirmBlock = null;

	void Update()
	{
		// Nothing happens until Init has looked up the widgets.
		if(m_input != null)
		{
			// This is an exact string comparison, so an extra space or any other difference keeps
			// the confirm button hidden.
			if(m_input.value != "지금삭제")
			{
				if(!m_goConfirmBlock.activeSelf)
				{
					m_goConfirmBlock.SetActive(true);
				}
				if(m_btConfirm.gameObject.activeSelf)
				{
					m_btConfirm.gameObject.SetActive(false);
				}
			}
			else
			{
				if(m_goConfirmBlock.activeSelf)
				{
					m_goConfirmBlock.SetActive(false);
				}
				if(!m_btConfirm.gameObject.activeSelf)
				{
					m_btConfirm.gameObject.SetActive(true);
				}
			}
		}
	}
	
	public void Init(EventDelegate.Callback deleteCallback)
	{
		m_btConfirm = transform.FindChild("Bt_Confirm").GetComponent<UIButton>();
		EventDelegate.Set(m_btConfirm.onClick, deleteCallback);
		
		UIButton btCencel = transform.FindChild("Bt_Cencel").GetComponent<UIButton>();
		EventDelegate.Set(btCencel.onClick, ClickCencel);
		
		m_input = transform.FindChild ("Input").GetComponent<UIInput> ();
		
		m_goConfirmBlock = transform.FindChild("Sp_Confirm_Block").gameObject;
	}

	void ClickCencel()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DeleteCharacterPopup);
	}
}
