using UnityEngine;
using Common;
using System.Collections;
using System.Text;

/// <summary>
/// Handles the coupon entry panel. OK sends the typed code through one static coupon client, shows
/// the loading indicator and starts WaitForRecv. The static SetSuccess and SetError methods release
/// the client and set m_NetState to 1 or 2. WaitForRecv polls that state in real time, gives up
/// after 150 seconds, and then adds the goods totals or shows the error. The state and the goods
/// fields are static, so they are shared by all instances and are reset in Awake, OnDestroy and
/// Connect.
/// </summary>
public class UI_Coupon : BaseUIComponent {
	/// <summary>
	/// The timeout is in real seconds, so it still runs while the time scale is stopped.
	/// </summary>
	const float NET_WAIT_SEC = 150.0f;
	bool IsTest;
	static UI_Coupon m_Inst = null;
	TweenScale m_TweenScale;
	UIInput m_Input;
	/// <summary>
	/// 0 means waiting, 1 means success and 2 means error.
	/// </summary>
	static byte m_NetState = 0;
	static string m_strError = string.Empty;
	static Coupon_Client.Client mClient = null;

	public static int CASH = 0;
	public static int GOLD = 0;
	public static int COIN = 0;
	/// <summary>
	/// These are cleared in Connect. A value above 0 makes WaitForRecv add the matching total.
	/// </summary>
	public static int recvCASH = 0;
	public static int recvGOLD = 0;
	public static int recvCOIN = 0;

	/// <summary>
	/// Reward types of the coupon server's GET_SUCCESS entries.
	/// </summary>
	public enum E_COUPON_GIVE
	{
		REWARD_TYPE_CASH = 1,
		REWARD_TYPE_GOLD = 2,
		REWARD_TYPE_COIN = 3,
	}

	#region instance methods
	void Awake()
	{
		m_Inst = this;
		m_NetState = 0;

		Transform trPanel = transform.FindChild("Panel");
		m_TweenScale = UI_Menu.GetTweener<TweenScale>(trPanel);

		Transform trTitle = trPanel.FindChild("Title");
		UI_MenuTitle uiMenuTitle = trTitle.gameObject.AddComponent<UI_MenuTitle>();
		uiMenuTitle.Set(CDataManager.m_LocalText["input_coupon_en"], CDataManager.m_LocalText["input_coupon"], true, true);

		UIButton btClose = trPanel.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, new EventDelegate.Callback(Hide));

		Transform trInput = trPanel.FindChild("UI_Input");
		m_Input = trInput.FindChild("Input").GetComponent<UIInput>();
		trInput.FindChild("Bt_Ok/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["ok"];
		UIButton btOk = trInput.FindChild("Bt_Ok").GetComponent<UIButton>();
		EventDelegate.Set(btOk.onClick, () => ClickOK());
	}

	void OnDestroy()
	{
		// Clearing the static state and releasing the client means a later panel starts fresh.
		m_Inst = null;
		m_NetState = 0;
		m_strError = string.Empty;

		Disconnect();
	}

	void SetDefaultInput()
	{
		m_Input.value = string.Empty;
		m_Input.label.color = new Color32(59, 60, 61, 255);
		m_Input.label.text = CDataManager.m_LocalText["input_coupon_num"];
	}

	void ClickOK()
	{
		// In game, the click is ignored while InGameManager does not allow access; an empty code
		// is also ignored.
		if(MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME && !InGameManager.instance.CanAccessState()) return;

		string strID = m_Input.value;
		if(string.IsNullOrEmpty(strID)) return;

		Connect(strID);
	}

	IEnumerator WaitForRecv()
	{
		float t = Time.realtimeSinceStartup;
		while(m_NetState <= 0)
		{
			// The wait uses real time because the indicator stops the time scale.
			yield return new WaitForSecondsRealtime(0.1f);

			if(Time.realtimeSinceStartup - t >= NET_WAIT_SEC)
			{
				UI_Menu.HideIndicator();
				// The saved time scale is restored only when it is above zero.
				if (0 < UI_Menu.m_fPrevTimeScale)
					Time.timeScale = UI_Menu.m_fPrevTimeScale;
				UI_Menu.ShowPopupOK(CDataManager.m_LocalText["network_error_popup"]);
				yield break;
			}
		}

		UI_Menu.HideIndicator();
		// ShowIndicator stopped time; the scale it saved comes back, as the shop's ApplyValue does.
		if (0 < UI_Menu.m_fPrevTimeScale)
			Time.timeScale = UI_Menu.m_fPrevTimeScale;

		if(m_NetState == 1)
		{
			// The coupon server gave the goods to the account: its new totals are the player's.
			if(recvCASH > 0) UserManager.instance.InsertGoods(blame_messages.RewardType.CASH, CASH);
			if(recvGOLD > 0) UserManager.instance.InsertGoods(blame_messages.RewardType.GOLD, GOLD);
			if(recvCOIN > 0) UserManager.instance.InsertGoods(blame_messages.RewardType.COIN, COIN);
			UI_Menu.ShowPopupOK(CDataManager.m_LocalText["coupon_success"],
				delegate { if (InGameManager.instance.m_uiInGameTopInfo != null) InGameManager.instance.m_uiInGameTopInfo.RefleshAll(); SetDefaultInput(); });
		}
		else
		{
			UI_Menu.ShowPopupOK(m_strError);
		}
	}

	public void Show()
	{
		bool wasActive = gameObject.activeSelf;

		gameObject.SetActive(true);
		SetDefaultInput();

		// The open tween plays only when the panel was hidden, so showing an open panel just
		// resets the input; after the tween the scale is forced back to one.
		if(!wasActive)
		{
			UI_Menu.PlayTweener(m_TweenScale,
				delegate { m_TweenScale.transform.localScale = Vector3.one; });
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetTestCouponServer()
	{
		IsTest = NetworkManager.instance.m_bCouponTestServer;		
	}

	void Connect(string _num)
	{
		UI_Menu.ShowIndicator();

		// The state is reset before the coroutine starts, so an earlier result can't end the new
		// wait.
		m_NetState = 0;
		m_strError = string.Empty;
		recvCASH = recvGOLD = recvCOIN = 0;
		StartCoroutine(WaitForRecv());

		if(mClient == null)
		{
			// The client is created on first use with the stored "ID" pref and the test-server
			// flag, and it is kept until Disconnect.
			mClient = new Coupon_Client.Client( PlayerPrefs.GetString("ID"), NetworkManager.instance.m_bCouponTestServer);
		}

		// The code's length picks the type byte: 12 characters send 1, 5 characters send 3, and
		// any other length sends 2, so "ABCDE" goes out with type 3.
		if(_num.Length == 12) // new type
		{
			mClient.startCouponServer (ClientPacket.REQ_COUPON, new object[] { (byte)1, _num });
		}
		else if(_num.Length == 5) // company number
		{
			mClient.startCouponServer (ClientPacket.REQ_COUPON, new object[] { (byte)3, _num });
		}
		else
		{
			mClient.startCouponServer (ClientPacket.REQ_COUPON, new object[] { (byte)2, _num });
		}
	}

	static void Disconnect()
	{
		if(mClient != null)
		{
			mClient.releaseServer();
		}
		mClient = null;
	}

	#endregion

	public static void SetSuccess()
	{
		Disconnect();
		m_NetState = 1;
	}

	public static void SetError( string _error )
	{
		Disconnect();
		// The message is stored before the state becomes 2, so WaitForRecv has it once it leaves
		// its loop.
		m_strError = _error;
		m_NetState = 2;
	}
}
