/*
 * Lets the player pick how many skill points to buy with rubies, then sends the purchase request.
 * Awake reads the price of one point and wires the arrow, confirm and cancel buttons, starting at
 * a count of 1. Each arrow click changes the count, and SetCurrentPoint redraws both the count and
 * the total price. Confirm checks the total against the user's cash. It either sends the request
 * or opens a two-button popup whose ok path leads to the shop's cash tab.
 */
using UnityEngine;

public class UI_BuySkillPoint : BaseUIComponent
{
    public enum eARR
    {
        UP,
        DOWN,
    };

    int m_CurPointNum = 0;
    UILabel m_lbCurPoint;
    UILabel m_lbCurPay;
    UILabel m_lbWarn;
    int m_BaseCash = 0;

    void Awake()
    {
        // Price of one point, read once. Every total shown or checked is this value times
        // m_CurPointNum.
        m_BaseCash = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_SP_CASH(0);
        m_CurPointNum = 1;

        m_lbCurPoint = transform.FindChild("Lb_CurPoint").GetComponent<UILabel>();
        m_lbCurPay = transform.FindChild("Lb_CurPay").GetComponent<UILabel>();
        m_lbWarn = transform.FindChild("Lb_Message2").GetComponent<UILabel>();

        m_lbWarn.text = string.Format("* 1 스킬 포인트: [2fc7e2]{0} 루비[-]", m_BaseCash);
        // Must run after the three labels are found, since it writes to them. It shows a count of
        // 1 and one point's price.
        SetCurrentPoint();

        UIButton btnRight = transform.FindChild("Bt_Right").GetComponent<UIButton>();
        EventDelegate.Set(btnRight.onClick,
            delegate()
            {
                ClickPointUpDown(eARR.UP);

            });

        UIButton btnLeft = transform.FindChild("Bt_Left").GetComponent<UIButton>();
        EventDelegate.Set(btnLeft.onClick,
            delegate()
            {
                ClickPointUpDown(eARR.DOWN);

            });

        UIButton OkBtn = transform.FindChild("Bt_Confirm").GetComponent<UIButton>();
        UIButton CancelBtn = transform.FindChild("Bt_Cancel").GetComponent<UIButton>();

        EventDelegate.Set(OkBtn.onClick,
            delegate()
            {
                ClickConfirm();
            });

        EventDelegate.Set(CancelBtn.onClick,
            delegate()
            {
                ClickCancel();
            });
    }

    void SetCurrentPoint()
    {
        m_lbCurPoint.text = m_CurPointNum.ToString();
        // Example: with a base price of 10 and 3 points, the label shows 30.
        m_lbCurPay.text = string.Format("[2fc7e2]{0} 루비[-]가 소요됩니다.", (m_CurPointNum * m_BaseCash));
    }

    void ClickPointUpDown(eARR dir)
    {
        switch (dir)
        {
            case eARR.UP:
                ++m_CurPointNum;
                // The count stays within 0..50. UP at 50 stays at 50, and DOWN at 0 stays at 0.
                if (m_CurPointNum > 50)
                    m_CurPointNum = 50;
                break;
            case eARR.DOWN:
                --m_CurPointNum;
                if (m_CurPointNum < 0)
                    m_CurPointNum = 0;
                break;
        }

        SetCurrentPoint();
    }

    void ClickConfirm()
    {
        // The total is recomputed from the same count and price the label shows, and cash equal to
        // the total is enough. The request carries only the count.
        if (UserManager.instance.cash >= ( m_CurPointNum * m_BaseCash))
        {
            NetworkManager.instance.networkSender.SendPurchaseSkillPointReq(m_CurPointNum);
        }
        else
        {
            EventDelegate.Callback ok = (
                () =>
                {
                    ClickGoShop();
                });

            // The first callback slot is null. ClickGoShop is the second callback, given beside
            // the "ok" text.
            PopupManager.instance.ShowPopupTwoButton("소지 [2fc7e2]루비[-]가 부족합니다.\n상점으로 이동하여 [2fc7e2]루비[-]를 구입 하시겠습니까?", CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, ok, string.Empty);
        }
    }

    void ClickCancel()
    {
        // Closing removes this component through SceneManager rather than just hiding it.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.BuySkillPoint);
    }

    private void ClickGoShop()
    {
        // Opens the shop on its cash tab if it is hidden, or switches an already shown shop to
        // that tab.
        if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
        {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.CASH);
        }
        else
        {
            InGameManager.instance.m_uiShop.SetState(UI_Shop.eSTATE.CASH);
        }
    }
}
