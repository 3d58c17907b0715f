/*
 * Confirmation popup that shows a cost on both the message and the right button. The left button
 * closes it, and the right button runs the given callback and then closes it.
 */
using UnityEngine;

public class UI_DayOftheWeekDungeonReentry : BaseUIComponent
{
	private UIButton m_btLeft;
	private UIButton m_btRight;

	private UILabel m_lbMessageCost;
	private UILabel m_lbButtonCost;

    void Awake()
    {
        m_btLeft = transform.FindChild("Bt_Left").GetComponent<UIButton>();
        m_btRight = transform.FindChild("Bt_Right").GetComponent<UIButton>();

        m_lbButtonCost = m_btRight.transform.FindChild("Lb_Cost").GetComponent<UILabel>();
        m_lbMessageCost = transform.FindChild("Lb_Cost").GetComponent<UILabel>();
    }

    public void PopupShow(string p_strCost, EventDelegate.Callback p_UseFunc)
    {
        m_lbButtonCost.text = p_strCost;
        m_lbMessageCost.text = p_strCost;

        EventDelegate.Add(m_btLeft.onClick, () =>
        {
            Destroy(gameObject);
        });

        // Set replaces any earlier right-button handlers with the callback. The Add that follows
        // then queues Destroy after it, so the callback runs before the popup is removed.
        EventDelegate.Set(m_btRight.onClick, p_UseFunc);

        EventDelegate.Add(m_btRight.onClick, () =>
        {
            Destroy(gameObject);
        });
    }
}
