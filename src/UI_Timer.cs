/*
 * Shows a trial-dungeon countdown; DisPlayTimer hands the time to UtilManager only while the
 * dungeon's timer has started.
 */
using UnityEngine;

public class UI_Timer : BaseUIComponent
{
    private UILabel m_lbCountDown;
    private int m_PrevTime;

    public void Awake()
    {
        m_lbCountDown = this.transform.Find("CountDown/Lb_CountDown").GetComponent<UILabel>();
    }

    public void DisPlayTimer(int curTime)
    {
		if (TrialDungeonManager.instance.m_bStartTimer)
		{
			UtilManager.instance.DisPlayTimer (curTime,ref m_lbCountDown);
		}
    }
}
