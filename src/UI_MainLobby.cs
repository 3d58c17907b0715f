/*
 * Finds the scene object named InGameButton on Start and hides it when it is clicked.
 */
using UnityEngine;

public class UI_MainLobby : BaseScene
{
    GameObject m_goInGameButton;

    void Start()
    {
        m_goInGameButton = GameObject.Find("InGameButton");
        EventDelegate.Set(m_goInGameButton.GetComponent<UIButton>().onClick, ClickButton);
    }

    public void ClickButton()
    {
        m_goInGameButton.SetActive(false);
    }
}
