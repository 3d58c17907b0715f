/*
 * Notice panel that destroys its own object when its Bt_Right button is clicked.
 */
using UnityEngine;

public class UI_GoldDungeonNoAdmission : BaseUIComponent
{
    private UIButton m_btRight;

    // Use this for initialization
    void Awake()
    {
        m_btRight = transform.FindChild("Bt_Right").GetComponent<UIButton>();
        EventDelegate.Add(m_btRight.onClick, delegate
        {
            Destroy(gameObject);
        });
    }
}
