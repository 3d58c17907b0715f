/*
 * Shows the top bar: gold, cash, four point counters, and buttons for options, chat, mail and the
 * shop. Awake finds every widget, wires the buttons, reads the four recovery maximums and starts
 * Refresh, a coroutine that rewrites gold and cash once a second. SetTicketPointState chooses
 * which point counter is visible. SetActiveTopBar slides the bar out or back with a tween, and
 * SetNewMark lights the mail badge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_TopInfo : BaseUIComponent
{
	private UILabel m_lbAP;
	private UILabel m_lbPP;
	private UILabel m_lbFP;
	private UILabel m_lbGP;

	private UILabel m_lbGold;
	private UILabel m_lbCash;

	private UIButton m_btAP;
	private UIButton m_btPP;
	private UIButton m_btFP;
	private UIButton m_btGP;


	private int m_nMaximumAp;
	private int m_nMaximumFP;
	private int m_nMaximumPP;
	private int m_nMaximumGp;

	private UILabel m_lbRemainTimeAp;
	private UILabel m_lbRemainTimePP;
	private UILabel m_lbRemainTimeFP;
	private UILabel m_lbRemainTimeGp;

	private GameObject m_goPostNew;

    /// <summary>
    /// Awake disables this tween, so it only runs once SetActiveTopBar first hides the bar.
    /// </summary>
    public TweenPosition m_DisAppearTP;
    Vector3 tmpPos = new Vector3();
	void Awake()
    {
        m_DisAppearTP = this.transform.GetComponent<TweenPosition>();
        m_DisAppearTP.enabled = false;

		m_btAP = this.transform.Find("Bt_AP").GetComponent<UIButton>();
		// This runs before the PP, FP and GP buttons are looked up, so their null checks fail here
		// and only the AP button can get a handler from this call.
		SetAPButtonAction ();
		m_lbAP = m_btAP.transform.Find("Lb_Value").GetComponent<UILabel>();

		m_lbRemainTimeAp = m_btAP.transform.Find("Lb_Time").GetComponent<UILabel>();

		m_btPP = this.transform.Find("Bt_CP").GetComponent<UIButton>();
		m_lbPP = m_btPP.transform.Find("Lb_Value").GetComponent<UILabel>();
		m_lbRemainTimePP = m_btPP.transform.Find("Lb_Time").GetComponent<UILabel>();

		m_btFP = this.transform.Find("Bt_LP").GetComponent<UIButton>();
		m_lbFP = m_btFP.transform.Find("Lb_Value").GetComponent<UILabel>();
		m_lbRemainTimeFP = m_btFP.transform.Find("Lb_Time").GetComponent<UILabel>();


		m_btGP = this.transform.Find("Bt_GP").GetComponent<UIButton>();
		m_lbGP = m_btGP.transform.Find("Lb_Value").GetComponent<UILabel>();
		m_lbRemainTimeGp = m_btGP.transform.Find("Lb_Time").GetComponent<UILabel>();

		UIButton btGoldAdd = this.transform.Find("Bt_Gold").GetComponent<UIButton>();
		EventDelegate.Set (btGoldAdd.onClick, delegate() { GoShop(ShopData.eSHOP_TYPE.GOLD); });
		m_lbGold = btGoldAdd.transform.Find ("Label").GetComponent<UILabel> ();

		UIButton btCashAdd = this.transform.Find("Bt_Cash").GetComponent<UIButton>();
		EventDelegate.Set (btCashAdd.onClick, delegate() { GoShop(ShopData.eSHOP_TYPE.CASH); });
		m_lbCash = btCashAdd.transform.Find ("Label").GetComponent<UILabel> ();

        UIButton btOption = this.transform.Find("Bt_Option").GetComponent<UIButton>();
		EventDelegate.Set (btOption.onClick, delegate() { ClickOption(); });
        UIButton btChatting = this.transform.Find("Bt_Chatting").GetComponent<UIButton>();
		EventDelegate.Set (btChatting.onClick, delegate() { ClickChatting(); });
        UIButton btPost = this.transform.Find("Bt_Post").GetComponent<UIButton>();
		EventDelegate.Set (btPost.onClick, delegate() { ClickPost(); });

		GameObject goAPBlock = this.transform.Find("Bt_Post/Sp_Block").gameObject;

        m_goPostNew = btPost.transform.Find("Sp_Icon/Sp_New").gameObject;
        SetNewMark();

		// Each maximum is read from the restriction table with argument 0.
		m_nMaximumAp = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetAP_RECOVERY_MAX(0);
		m_nMaximumFP = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetFP_RECOVERY_MAX(0);
		m_nMaximumPP = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetPP_RECOVERY_MAX(0);
		m_nMaximumGp = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetGP_RECOVERY_MAX(0);

        StartCoroutine(Refresh());
    }

	private void SetAPButtonAction(){
		// In MyLobby only AP is wired. After TrialTowerLobby or FreeFightManagement nothing is
		// wired. In any other case, AP and whichever other point buttons are already found open
		// the stamina shop.
		if (SceneManager.instance.GetCurSceneState () == SceneManager.eSCENE_STATE.MyLobby) {
			EventDelegate.Set (m_btAP.onClick, delegate() { GoShop(ShopData.eSHOP_TYPE.STAMINA); });
		}
		else if (SceneManager.instance.GetPrevScene () == SceneManager.eSCENE_STATE.TrialTowerLobby 
				|| SceneManager.instance.GetPrevScene () == SceneManager.eSCENE_STATE.FreeFightManagement) {
			return;
		}
		else {
			EventDelegate.Set (m_btAP.onClick, delegate() { GoShop(ShopData.eSHOP_TYPE.STAMINA); });
			if (m_btPP != null)
				EventDelegate.Set (m_btPP.onClick, delegate() { GoShop(ShopData.eSHOP_TYPE.STAMINA); });
			if (m_btFP != null)
				EventDelegate.Set (m_btFP.onClick, delegate() { GoShop(ShopData.eSHOP_TYPE.STAMINA); });
			if (m_btGP != null)
				EventDelegate.Set (m_btGP.onClick, delegate() { GoShop(ShopData.eSHOP_TYPE.STAMINA); });
		}
	}

	public void SetTicketPointState(eTICKETPOINT_STATE state){
		// All four counters are hidden first, so a state other than the four listed leaves every
		// counter hidden.
		m_btAP.gameObject.SetActive (false);
		m_btPP.gameObject.SetActive (false);
		m_btFP.gameObject.SetActive (false);
		m_btGP.gameObject.SetActive (false);
		switch (state) {
		case eTICKETPOINT_STATE.eVIEW_AP:
			m_btAP.gameObject.SetActive (true);
			break;
		case eTICKETPOINT_STATE.eVIEW_CP:
			m_btPP.gameObject.SetActive (true);
			break;
		case eTICKETPOINT_STATE.eVIEW_LP:
			m_btFP.gameObject.SetActive (true);
			break;
		case eTICKETPOINT_STATE.eVIEW_GP:
			m_btGP.gameObject.SetActive (true);
			break;
		}
	}

    public IEnumerator Refresh()
    {
		string strFormat = "{0}/{1}";

        while (true)
        {
			CharacterLobbyInfo characterLobbyInfo = UserManager.instance.m_CurPlayingCharInfo;
			// The played character's gold and the user's cash.
			m_lbGold.text = UI_Menu.NumToUnitStr(PlayerManager.instance.m_PlayerInfo[0].gold);
			m_lbCash.text = UI_Menu.NumToUnitStr(UserManager.instance.cash);
			// While a counter's timer label is visible, its value label moves to x 104: AP through
			// localPosition with y set to 0, the others through world position with y kept.
			if(m_lbRemainTimeAp.gameObject.activeSelf)
			{
				tmpPos = m_lbAP.transform.position;
				tmpPos.x = 104;
				tmpPos.y = 0;

				m_lbAP.transform.localPosition = tmpPos;				
			}
			if(m_lbRemainTimePP.gameObject.activeSelf)
			{
				tmpPos = m_lbPP.transform.position;
				tmpPos.x = 104;
				m_lbPP.transform.position = tmpPos;
			}
			if(m_lbRemainTimeFP.gameObject.activeSelf)
			{
				tmpPos = m_lbFP.transform.position;
				tmpPos.x = 104;
				m_lbFP.transform.position = tmpPos;
			}
			if(m_lbRemainTimeGp.gameObject.activeSelf)
			{
				tmpPos = m_lbGP.transform.position;
				tmpPos.x = 104;
				m_lbGP.transform.position = tmpPos;
			}
            // Repeats once a second; the loop never exits by itself and stops only when Unity
            // stops the coroutine, such as when the object is disabled or destroyed.
            yield return new WaitForSeconds(1f);
        }
    }

    public void SetActiveTopBar(bool activate)
    {
        // Hiding enables the tween, which Awake left disabled, and plays it forward; showing plays
        // it back.
        if (!activate)
        {
            m_DisAppearTP.enabled = true;
            m_DisAppearTP.PlayForward();
        }
        else
            m_DisAppearTP.PlayReverse();
    }

    private void ClickOption()
    {
        // Switches the menu to OPTION only if it is not already in that state.
        if (UI_Menu.Instance.STATE != UI_Menu.eSTATE.OPTION)
        {
			UI_Menu.Instance.SetState(UI_Menu.eSTATE.OPTION);
        }
    }

    private void ClickChatting()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Chat);
    }

    private void ClickPost()
    {
        // Only sends the mail list request; no window is opened here.
        NetworkManager.instance.networkSender.SendMailListReq();
    }
	private void GoShop(ShopData.eSHOP_TYPE eShopType)
	{
			// Opens the shop only when it is not already showing, on the gems' tab for cash and on
			// STAT_ITEM otherwise.
			if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
			{
                // Every non-cash type, including GOLD and the STAMINA used by the point buttons,
                // lands on the same STAT_ITEM tab.
                InGameManager.instance.m_uiShop.Show(eShopType == ShopData.eSHOP_TYPE.CASH ? UI_Shop.eSTATE.CASH : UI_Shop.eSTATE.STAT_ITEM);
			}			
	}

    public void SetNewMark()
    {
        // Lit while any of the mailbox's tabs holds new mail.
        m_goPostNew.SetActive(System.Array.IndexOf(InGameManager.instance.m_MailBoxTapNew, true) >= 0);
    }

}
