/*
 * Ends the running in-game scene event when the child button under Lb_Skip is clicked.
 */
using UnityEngine;

public class UI_SkipCinema : BaseUIComponent
{

    UIButton m_btSkip;

    void Awake()
    {
        
        m_btSkip = transform.Find("Lb_Skip").GetComponent<UIButton>();

        EventDelegate.Set(m_btSkip.onClick, () =>
        {
            InGameManager.instance.SetEndSceneEvent();
        });
    }
}
