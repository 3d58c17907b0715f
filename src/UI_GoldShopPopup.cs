using UnityEngine;

/// <summary>
/// The offer of a gold (or coin) box for gems: how much it gives and what it costs, with a buy
/// button. The inventory's gold box opens it when the hero can't pay an upgrade, and the battle
/// HUD's gold shop button. The purchase reply runs m_onBuyCallback, then closes it.
/// </summary>
public class UI_GoldShopPopup : BaseUIComponent
{
	/// <summary>
	/// Run by the purchase reply when the box was bought.
	/// </summary>
	public System.Action m_onBuyCallback;

	ShopData	m_ShopData;
	bool		m_bFromGoldBox;
	UILabel		m_lbValue;
	UILabel		m_lbCost;
	UISprite	m_spItem;

	void Awake()
	{
		Transform tfPanel = transform.FindChild("Panel");
		m_lbValue = tfPanel.FindChild("Lb_Value").GetComponent<UILabel>();
		m_lbCost = tfPanel.FindChild("Bt_Buy/Lb_Cost").GetComponent<UILabel>();
		m_spItem = tfPanel.FindChild("Sp_Item").GetComponent<UISprite>();

		UIButton btBuy = tfPanel.FindChild("Bt_Buy").GetComponent<UIButton>();
		EventDelegate.Set(btBuy.onClick, ClickBuy);

		UIButton btClose = tfPanel.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, ClickClose);
	}

	/// <summary>
	/// p_bFromGoldBox: opened by the inventory's gold box, which holds the game paused until the
	/// popup closes.
	/// </summary>
	public void Show(ShopData p_ShopData, System.Action p_onBuy, bool p_bFromGoldBox)
	{
		if (p_ShopData == null)
			return;

		m_ShopData = p_ShopData;
		m_onBuyCallback = p_onBuy;
		m_bFromGoldBox = p_bFromGoldBox;

		m_spItem.spriteName = (p_ShopData.ItemType == ShopData.eNITEM_TYPE.COIN) ? "icon_coin" : "icon_gold";
		m_lbValue.text = UI_Menu.NumToUnitStr((double)UI_Shop.GetShopDataGainValue(p_ShopData));
		m_lbCost.text = UI_Shop.GetShopDataCostStr(p_ShopData);

		gameObject.SetActive(true);
	}

	public void SetActive(bool p_bActive)
	{
		if (p_bActive == false)
		{
			Hide();
			return;
		}
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		if (gameObject.activeSelf == false)
			return;

		gameObject.SetActive(false);

		// The gold box's pause ends with the popup.
		if (m_bFromGoldBox)
		{
			m_bFromGoldBox = false;
			InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;
			InGameManager.instance.NetworkPause(false);
		}
	}

	public void ClickClose()
	{
		Hide();
	}

	void ClickBuy()
	{
		if (m_ShopData == null)
			return;

		if (UI_Menu.IsLackhCheckGoods(m_ShopData.CostType, UI_Shop.GetShopDataCost(m_ShopData)) == false)
			return;

		if (m_ShopData.ItemType == ShopData.eNITEM_TYPE.COIN)
		{
			NetworkManager.instance.networkSender.SendPurchaseCoinBox();
		}
		else
		{
			NetworkManager.instance.networkSender.SendPurchaseGoldBox(m_ShopData.Index);
		}
	}
}
