using UnityEngine;

/// <summary>
/// The popup that sends the player to the game's store page (a new version is out); it starts
/// closed. OK opens the store, the close button shuts it.
/// </summary>
public class UI_GotoMarket : BaseUIComponent
{
	const string MARKET_URL = "market://details?id=com.example.app";

	void Awake()
	{
		transform.FindChild("Lb_Message").GetComponent<UILabel>().text = CDataManager.m_LocalText["app_update"];

		UIButton btOk = transform.FindChild("Bt_Ok").GetComponent<UIButton>();
		EventDelegate.Set(btOk.onClick, ClickOk);

		UIButton btClose = transform.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, ClickClose);
	}

	void ClickOk()
	{
		Application.OpenURL(MARKET_URL);
		ClickClose();
	}

	public void ClickClose()
	{
		gameObject.SetActive(false);
	}
}
