/*
 * Title screen UI. Awake finds the child widgets, hides the background, the touch area and the
 * login popup, and binds the three buttons. Start plays the music, shows the background after 0.5
 * s, and 3.5 s later handles any pending reconnect and then chooses between the login popup and
 * the touch area. The touch area logs in with the saved ID; the Google and guest buttons start new
 * logins. ReceiveLogin hands control to TitleManager.SetLogIn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Title : BaseScene
{
    /// <summary>
    /// Filled by IsExistUserInfo from the PlayerPrefs "ID" key and sent by ClickTouchArea; empty
    /// until SetLoginPopup has run.
    /// </summary>
    private string m_strID = string.Empty;
    private long m_lID = 0;

    TweenAlpha m_taTitle;
    UIButton m_btTouch;
    UILabel m_lbTouch;

    Transform m_trLoginPopup;   
    UIButton m_btLogin;
    UIButton m_btGuestLogin;

    void Awake()
    {
        // Registers the version component; TitleManager.SetLogIn deletes it when it opens
        // character creation.
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Version);
        m_taTitle = transform.FindChild("bg").GetComponent<TweenAlpha>();
        m_taTitle.gameObject.SetActive(false);

        m_btTouch = transform.FindChild("Bt_TouchArea").GetComponent<UIButton>();
        m_lbTouch = m_btTouch.transform.FindChild("Label").GetComponent<UILabel>();
        m_lbTouch.text = CDataManager.m_LocalText["touch_screen"];
        m_btTouch.gameObject.SetActive(false);

        m_trLoginPopup = transform.FindChild("UI_LoginPopup");
        m_btLogin = m_trLoginPopup.FindChild("Bt_Login").GetComponent<UIButton>();
        m_btGuestLogin = m_trLoginPopup.FindChild("Bt_GuestLogin").GetComponent<UIButton>();
        m_btGuestLogin.gameObject.SetActive(true);
        // The popup and the touch area stay hidden until SetLoginPopup picks one of them.
        m_trLoginPopup.gameObject.SetActive(false);

        // EventDelegate.Set replaces any existing handlers, so each button runs only the handler
        // bound here.
        EventDelegate.Set(m_btTouch.onClick,
            ()=>
            {
                ClickTouchArea();
            }
        );

        EventDelegate.Set(m_btLogin.onClick,
            () =>
            {
                ClickGoogleLogin();
            }
        );

        EventDelegate.Set(m_btGuestLogin.onClick,
            () =>
            {
                ClickGuestLogin();
            }
        );
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so the login choices appear 4 s after the
    /// scene starts.
    /// </summary>
    IEnumerator Start()
    {
        SoundManager.instance.PlayMusic("Title_Music");

        yield return new WaitForSeconds(0.5f);
        m_taTitle.gameObject.SetActive(true);
        yield return new WaitForSeconds(3.5f);

        //기본
        SetNetworkReTry();
        SetLoginPopup();
    }

    private static EventDelegate.Callback ack;   

    public void ReceiveLogin()
    {
        TitleManager.instance.SetLogIn();        
    }

    /// <summary>
    /// Only moves between Normal and Disabled; a button in any other state is left as it is. The
    /// collider is switched with it so a disabled button takes no clicks.
    /// </summary>
    private void SetButtonActive(bool bActive)
    {
        if(bActive)
        {
            if (m_btLogin.state == UIButtonColor.State.Disabled)
            {
                m_btLogin.SetState(UIButtonColor.State.Normal, true);
                m_btLogin.GetComponent<Collider>().enabled = true;
            }
        }
        else if(bActive == false)
        {
            if (m_btLogin.state == UIButtonColor.State.Normal)
            {
                m_btLogin.SetState(UIButtonColor.State.Disabled, true);
                m_btLogin.GetComponent<Collider>().enabled = false;
            }
            
        }
    }
    
    private void ShowDoReadyPopup()
    {
        PopupManager.instance.ShowPopupOneButton("지금은 사용할 수 없는 기능입니다.",
            "확인", null, false);
    }

    /// <summary>
    /// Besides the result, this copies the saved ID into m_strID, which ClickTouchArea later sends.
    /// </summary>
    private bool IsExistUserInfo()
    {
        string strID = string.Empty;

        if (PlayerPrefs.HasKey("ID"))
        {
            strID = PlayerPrefs.GetString("ID");
            m_strID = strID;
            return true;
        }

        return false;
    }

    private void LoadLogInType()
    {
        string strKEY = "LoginType";
        if (PlayerPrefs.HasKey(strKEY))
        {
            // Enum.Parse throws ArgumentException if the stored text is not an eLOGIN_TYPE name.
            MainManager.instance.m_LastLogInType =
                (eLOGIN_TYPE)System.Enum.Parse(typeof(eLOGIN_TYPE), PlayerPrefs.GetString(strKEY));
        }
        else
        {
            MainManager.instance.m_LastLogInType = eLOGIN_TYPE.NONE;
            NetworkManager.instance.m_bChangeAccount = false;
        }
    }

    private eLOGIN_TYPE GetLogInType()
    {
        return MainManager.instance.m_LastLogInType;
    }

    private void SetLoginPopup()
    {
        m_btTouch.gameObject.SetActive(false);
        // With no saved ID, or a last type of GUEST_TO_GOOGLE, the login type and change-account
        // flag are reset and the popup opens. Otherwise the saved type is restored and the touch
        // area is shown.
        if (IsExistUserInfo() == false ||
            MainManager.instance.m_LastLogInType == eLOGIN_TYPE.GUEST_TO_GOOGLE)
        {
            MainManager.instance.m_LastLogInType = eLOGIN_TYPE.NONE;
            NetworkManager.instance.m_bChangeAccount = false;
            m_trLoginPopup.gameObject.SetActive(true);
        }
        else if (IsExistUserInfo() == true)
        {
            LoadLogInType();
            m_btTouch.gameObject.SetActive(true);
        }
    }

    private void ClickTouchArea()
    {
        // If the network is either not started or not connected, the connect-fail popup is shown
        // instead of a login.
        if (NetworkManager.instance.network.Started == false || NetworkManager.instance.network.Connected == false)
        {
            NetworkManager.instance.SetConnectFailPopup();
        }
        else
        {
            NetworkManager.instance.networkSender.SendLogin(m_strID, "NONE");
        }           
    }

    private void ClickGoogleLogin()
    {
        m_btTouch.gameObject.SetActive(false);
        NetworkManager.instance.GoogleLogIn();
    }

    private void ClickGuestLogin()
    {
        // Guest ID is the device identifier followed by MakeTimeChar's text; it is sent, then
        // stored through SaveID with type GUEST.
        string strID = SystemInfo.deviceUniqueIdentifier + NetworkManager.instance.MakeTimeChar();
        NetworkManager.instance.networkSender.SendLogin(strID, "NONE");
        NetworkManager.instance.SaveID(strID, eLOGIN_TYPE.GUEST);
    }

    private void PlayIntro()
    {
        Handheld.PlayFullScreenMovie("Sequence 01_5.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
    }

    private void SetTweenAlpha(TweenAlpha tweenAlpha, float fFrom, float fTo, float fDuration, UITweener.Style style)
    {
        tweenAlpha.from = fFrom;
        tweenAlpha.to = fTo;
        tweenAlpha.duration = fDuration;
        tweenAlpha.style = style;

        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }

    private void SetNetworkReTry()
    {
        // Acts only when the reconnect count is positive, and resets the count whether or not a
        // reconnect was needed.
        if (NetworkManager.instance.GetReconnectCount() > 0)
        {
            if (NetworkManager.instance.network.Connected == false || NetworkManager.instance.network.Started == false)
            {
                // Without an account change, the user must confirm a disconnect popup before the
                // unpause and reinit. With one, both happen at once.
                if(NetworkManager.instance.m_bChangeAccount == false)
                {
                    PopupManager.instance.ShowPopupOneButton(
                        CDataManager.m_LocalText["disconnect"],
                        CDataManager.m_LocalText["ok"],
                        () =>
                        {
                            InGameManager.instance.m_bPauseAll = false;
                            NetworkManager.instance.Initialize();
                        },
                        false);
                }
                else
                {
                    InGameManager.instance.m_bPauseAll = false;
                    NetworkManager.instance.Initialize();
                }
            }
            
            NetworkManager.instance.InitReconnectCount();
        }
    }

}
