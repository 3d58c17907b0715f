/*
 * On Awake, binds the ConfirmButton child's click to DoLogin, which has no statements.
 */
using UnityEngine;

public class UI_NickName : BaseScene
{
    private UIButton confirmButton;

    void Awake()
    {
        confirmButton = transform.FindChild("ConfirmButton").GetComponent<UIButton>();
        EventDelegate.Set(confirmButton.GetComponent<UIButton>().onClick, DoLogin);
    }

    private void DoLogin()
    {
    }
}
