/*
 * This loading indicator's Awake shows its camera, container and sprite only after a
 * guest-to-Google login or in the title or in-game flows, and hides them otherwise.
 */
using UnityEngine;

public class UI_Indicator : BaseUIComponent
{
    private UISprite m_spIndicator;

    public void Awake()
    {

        GameObject camera = transform.FindChild("Camera").gameObject;
        GameObject container = transform.FindChild("Container").gameObject;
        UISprite indicator = transform.FindChild("Sprite").GetComponent<UISprite>();

        if (MainManager.instance.m_LastLogInType == eLOGIN_TYPE.GUEST_TO_GOOGLE
            || MainManager.instance.currentFlow == eMAIN_FLOW.eTITLE 
            || MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME)
        {
            camera.SetActive(true);
            container.SetActive(true);
            indicator.gameObject.SetActive(true);
        }
        else
        {
            camera.SetActive(false);
            container.SetActive(false);
            indicator.gameObject.SetActive(false);
        }
        

        m_spIndicator = indicator;
    }

    /// <summary>
    /// Turns on only the sprite; the camera and container stay as Awake left them.
    /// </summary>
    public void Show()
    {
        m_spIndicator.gameObject.SetActive(true);
    }
}
