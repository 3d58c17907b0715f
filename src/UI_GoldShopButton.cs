using UnityEngine;

/// <summary>
/// The battle HUD's gold shop button: shown while a gold box is offered (InventoryManager's gold
/// shop entry, cleared once bought); a tap opens the offer.
/// </summary>
public class UI_GoldShopButton : BaseUIComponent
{
	public bool IsShowing { get; private set; }

	GameObject	m_goButton;
	bool		m_bActive = true;

	void Awake()
	{
		UIButton btShop = transform.FindChild("Bt_GoldShop").GetComponent<UIButton>();
		EventDelegate.Set(btShop.onClick, ClickButton);
		m_goButton = btShop.gameObject;
		m_goButton.SetActive(false);
		IsShowing = false;
	}

	void Update()
	{
		bool bShow = m_bActive && InventoryManager.instance.m_PopupGoldShopData != null;
		if (bShow != IsShowing)
		{
			IsShowing = bShow;
			m_goButton.SetActive(bShow);
		}
	}

	/// <summary>
	/// False hides the button until it is set active again.
	/// </summary>
	public void SetActive(bool p_bActive)
	{
		m_bActive = p_bActive;
		Update();
	}

	void ClickButton()
	{
		InGameManager.instance.m_uiGoldShopPopup.Show(InventoryManager.instance.m_PopupGoldShopData, null, false);
	}
}
