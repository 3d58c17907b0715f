/*
 * Builds the options panel: Awake looks up each slider, toggle and button under the "Panel" child
 * by fixed path, fills them from MainManager's stored settings, wires their handlers and then
 * hides the panel. Each handler saves its value through MainManager.SaveOptionData and applies it
 * at once. For sound this goes through AudioController category volumes, where a checked mute
 * toggle forces volume 0 while the slider level stays saved. Show refreshes the controls and plays
 * a scale-in tween. Hide, also reached through the close button or Escape, closes any coupon
 * window, deactivates the panel and runs the callback passed to Show. The account buttons confirm
 * through a popup, then fade out and send a logout.
 */
using SOLVITIX;
using UnityEngine;

public class UI_Option : BaseUIComponent
{
    /// <summary>
    /// Stored by Show and invoked by Hide when the panel is closed through ClickClose or Escape.
    /// </summary>
    System.Action m_onCallbackClose;
    
    TweenScale m_TweenScale;    
    UISlider m_FxSndLevel;
    UISlider m_BgSndLevel;
    UIToggle m_tg_bFxMute;
    UIToggle m_tg_bBgMute;
    UIToggle m_tg_VibrationOn;
    UIToggle m_tg_NotiOn;
    UIToggle m_tg_CameraShakingOn;
    UIToggle m_kLowEnergyMode = null;
    UIButton m_btGoogleLogOut;
    UIButton m_btGoogleLogIn;

    /// <summary>
    /// Created on the first coupon click and reused afterwards; ClickClose and Hide both close it.
    /// </summary>
    UI_Coupon m_uiCoupon;

    void Awake()
    {
        Transform panelTransform = transform.FindChild("Panel");
        Transform tmpTransform = panelTransform;

        // Used by Show for the scale-in animation.
        m_TweenScale = UI_Menu.GetTweener<TweenScale>(panelTransform);

        // 옵션 title
        panelTransform.FindChild("Title").gameObject.AddComponent<UI_MenuTitle>().Set(CDataManager.m_LocalText["option_en"], CDataManager.m_LocalText["option"], true, true);
        UIButton Bt_Close = panelTransform.FindChild("Bt_Close").gameObject.GetComponent<UIButton>();
        EventDelegate.Set(Bt_Close.onClick, ClickClose);

        // Google Log in, out Btn
        m_btGoogleLogIn = ((Transform)panelTransform.FindChild("Bt_Google")).GetComponent<UIButton>();
        EventDelegate.Set(m_btGoogleLogIn.onClick, delegate()
            {
                ClickGoogleLogIn();
            });
        m_btGoogleLogOut = ((Transform)panelTransform.FindChild("Bt_LogOut")).GetComponent<UIButton>();
        EventDelegate.Set(m_btGoogleLogOut.onClick, delegate()
            {
                ClickGoogleLogOut();
            });

        // Only the button for switching to the other account type is shown; for any other login
        // type both buttons keep the state set in the prefab.
        switch(MainManager.instance.m_LastLogInType)
        {
            case eLOGIN_TYPE.GOOGLE:
                {
                    m_btGoogleLogOut.gameObject.SetActive(true);
                    m_btGoogleLogIn.gameObject.SetActive(false);
                    break;
                }
            case eLOGIN_TYPE.GUEST:
                {
                    m_btGoogleLogOut.gameObject.SetActive(false);
                    m_btGoogleLogIn.gameObject.SetActive(true);
                    break;
                }
        }

        // 효과음
        tmpTransform = panelTransform.FindChild("Sp_Option1");
        m_FxSndLevel = tmpTransform.FindChild("SL_EffSound").gameObject.GetComponent<UISlider>();
        m_FxSndLevel.value = MainManager.instance.m_FxVolume;
        // Hooking both drag end and click means a level set by tapping the slider is saved as well
        // as one set by dragging. OnSlideLevel tells the two sliders apart by object name.
        UIEventListener.Get(tmpTransform.FindChild("SL_EffSound").gameObject).onDragEnd += OnSlideLevel;
        UIEventListener.Get(tmpTransform.FindChild("SL_EffSound").gameObject).onClick += OnSlideLevel;

        m_tg_bFxMute = tmpTransform.FindChild("Tg_EffSound").gameObject.GetComponent<UIToggle>();
        // The mute toggle is the inverse of the stored state: checked means NOTUSE (muted).
        m_tg_bFxMute.value = (MainManager.instance.m_FxMuteState == eTOGGLESTATE.PLAYABLE)? false:true;
        EventDelegate.Set(m_tg_bFxMute.onChange, delegate() { 
            // The toggle's GameObject is passed so SetSoundMute can choose the effect or music
            // category by its name.
            SetSoundMute(m_tg_bFxMute.value, m_tg_bFxMute.gameObject); 
        });

        UIButton vol_Minus = tmpTransform.FindChild("SL_EffSound/Sp_Minus").gameObject.GetComponent<UIButton>();
        EventDelegate.Set(vol_Minus.onClick, delegate() { 
            // Kind 1 lowers the level and kind 2 raises it, by one 0.1 step.
            ClickSetVolumeLevel(eOPTIONVALUE.OP_FX_VOL, 1); 
        });
        UIButton vol_Plus = tmpTransform.FindChild("SL_EffSound/Sp_Plus").gameObject.GetComponent<UIButton>();
        EventDelegate.Set(vol_Plus.onClick, delegate() { 
            ClickSetVolumeLevel(eOPTIONVALUE.OP_FX_VOL, 2); 
        });

        tmpTransform.FindChild("SL_EffSound/Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["eff_sound"];
        tmpTransform.FindChild("Tg_EffSound/Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["mute"];

        // 배경음
        tmpTransform = panelTransform.FindChild("Sp_Option2");
        m_BgSndLevel = tmpTransform.FindChild("SL_BgSound").gameObject.GetComponent<UISlider>();
        m_BgSndLevel.value = MainManager.instance.m_MusicVolume;
        UIEventListener.Get(tmpTransform.FindChild("SL_BgSound").gameObject).onDragEnd += OnSlideLevel;
        UIEventListener.Get(tmpTransform.FindChild("SL_BgSound").gameObject).onClick += OnSlideLevel;

        m_tg_bBgMute = tmpTransform.FindChild("Tg_BgSound").gameObject.GetComponent<UIToggle>();
        m_tg_bBgMute.value = (MainManager.instance.m_MusicMuteState == eTOGGLESTATE.PLAYABLE) ? false : true;
        EventDelegate.Set(m_tg_bBgMute.onChange, delegate() { 
            SetSoundMute(m_tg_bBgMute.value, m_tg_bBgMute.gameObject); 
        });

        UIButton bg_Minus = tmpTransform.FindChild("SL_BgSound/Sp_Minus").gameObject.GetComponent<UIButton>();
        EventDelegate.Set(bg_Minus.onClick, delegate() { 
            ClickSetVolumeLevel(eOPTIONVALUE.OP_BG_VOL, 1); 
        });
        UIButton bg_Plus = tmpTransform.FindChild("SL_BgSound/Sp_Plus").gameObject.GetComponent<UIButton>();
        EventDelegate.Set(bg_Plus.onClick, delegate() { 
            ClickSetVolumeLevel(eOPTIONVALUE.OP_BG_VOL, 2); 
        });

        tmpTransform.FindChild("SL_BgSound/Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["bg_sound"];
        tmpTransform.FindChild("Tg_BgSound/Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["mute"];
             
        // 알림 받기.
        tmpTransform = panelTransform.FindChild("Sp_Option3");
        m_tg_NotiOn = tmpTransform.FindChild("Tg_Switch").gameObject.GetComponent<UIToggle>();
        // Unlike the mute toggles, these switches are checked when the stored state is PLAYABLE.
        m_tg_NotiOn.value = (MainManager.instance.m_NoticeState == eTOGGLESTATE.PLAYABLE) ? true : false;
        EventDelegate.Set(m_tg_NotiOn.onChange, delegate() { 
            SetOptionTurnOn(m_tg_NotiOn, eOPTIONVALUE.OP_NOTICE, m_tg_NotiOn.value); 
        });
        tmpTransform.FindChild("Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["notice"];

        // 진동
        tmpTransform = panelTransform.FindChild("Sp_Option4");
        m_tg_VibrationOn = tmpTransform.FindChild("Tg_Switch").gameObject.GetComponent<UIToggle>();
        m_tg_VibrationOn.value = (MainManager.instance.m_VibratioinState == eTOGGLESTATE.PLAYABLE) ? true : false;
        EventDelegate.Set(m_tg_VibrationOn.onChange, delegate() { 
            SetOptionTurnOn(m_tg_VibrationOn, eOPTIONVALUE.OP_VIBRATION, m_tg_VibrationOn.value); 
        });
        tmpTransform.FindChild("Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["vibration"];

        // 카메라
        tmpTransform = panelTransform.FindChild("Sp_Option5");
        m_tg_CameraShakingOn = tmpTransform.FindChild("Tg_Switch").gameObject.GetComponent<UIToggle>();
        m_tg_CameraShakingOn.value = (MainManager.instance.m_CameraShakingState == eTOGGLESTATE.PLAYABLE) ? true : false;
        EventDelegate.Set(m_tg_CameraShakingOn.onChange, delegate() { 
            SetOptionTurnOn(m_tg_CameraShakingOn, eOPTIONVALUE.OP_CAMERASHAKING, m_tg_CameraShakingOn.value); 
        });
        tmpTransform.FindChild("Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["camerashaking"];
        
        // LowEnergyMode
        tmpTransform = panelTransform.FindChild("Sp_Option6");
        m_kLowEnergyMode = tmpTransform.FindChild("Tg_Switch").gameObject.GetComponent<UIToggle>();
        m_kLowEnergyMode.value = (MainManager.instance.m_eLowEnergyMode == eTOGGLESTATE.PLAYABLE) ? true : false;
        EventDelegate.Set(m_kLowEnergyMode.onChange, delegate() {
            // Low energy mode has its own handler because it must also switch the LowEnergyMode
            // singleton.
            SetLowEnergyMode(m_kLowEnergyMode, eOPTIONVALUE.OP_LOWENERGY_MODE, m_kLowEnergyMode.value);
        });
        tmpTransform.FindChild("Lb").GetComponent<UILabel>().text = CDataManager.m_LocalText["optionLowEnergyMode"];

        // 쿠폰
        tmpTransform = panelTransform.FindChild("Bt_Coupon");
        UIButton btn = tmpTransform.GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, ClickCoupon);
        tmpTransform.FindChild("Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["input_coupon"];

        // 피드백
        tmpTransform = panelTransform.FindChild("Bt_Feedback");
        UIButton btn2 = tmpTransform.GetComponent<UIButton>();
        EventDelegate.Set(btn2.onClick, ClickFeedback);
        tmpTransform.FindChild("Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["feedback"];

        // The panel starts hidden after setup, and only Show activates it.
        gameObject.SetActive(false);
    }

    void Update()
    {
        // Escape behaves like the close button, so an open coupon window is closed first.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickClose();
        }
    }

    void ClickClose()
    {
        // A close request while the coupon window is visible closes only that window and leaves
        // the options panel open.
        if (m_uiCoupon != null && m_uiCoupon.gameObject.activeSelf)
        {
            m_uiCoupon.Hide();
            return;
        }

        Hide(this.m_onCallbackClose);
    }

    void ClickGoogleLogIn()
    {
        string str1 = "您要登錄谷歌帳戶嗎？ \n 重新開始遊戲。切換至谷歌帳戶";

        // Cancel passes null and does nothing; only confirming continues to GoToLogIn.
        UI_Menu.ShowPopupTwoButton(string.Empty, str1, CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, () =>
        {
            GoToLogIn();
        });
    }

    void ClickGoogleLogOut()
    {
        string str1 = "登出谷歌帳戶。\n 重新開始遊戲。";

        UI_Menu.ShowPopupTwoButton(string.Empty, str1, CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, () => GoToLogOut());
    }

    void GoToLogIn()
    {
        // Records the next login as a guest-to-account switch before the logout sequence runs.
        MainManager.instance.m_LastLogInType = eLOGIN_TYPE.GUEST_TO_GOOGLE;

        FadeOutNLogOut();
    }

    void GoToLogOut()
    {
        // Calls CGPGS.Logout and stores GOOGLE as the last login type before running the same
        // logout sequence as GoToLogIn.
        CGPGS.Logout();
        MainManager.instance.m_LastLogInType = eLOGIN_TYPE.GOOGLE;

        FadeOutNLogOut();
    }

    void ClickCoupon()
    {
        if (m_uiCoupon == null)
        {
            // The result is cast to UI_Coupon, so the Coupon component entry must produce a
            // UI_Coupon.
            m_uiCoupon = (UI_Coupon)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Coupon);
        }

        m_uiCoupon.Show();
    }

    void FadeOutNLogOut()
    {
        // The account-change flag is raised first, before any teardown and well before the logout
        // request is sent at the end.
        NetworkManager.instance.m_bChangeAccount = true;

        var uiFade = (UI_Fade)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Fade);

        // Stops the invoked event triggers and the daily check before the fade begins.
        EventTriggerManager.instance.InvokeStop();
        UI_Menu.Instance.CancelCheckDailyInvoke();

        // The movement player may not exist, so it is destroyed only when present.
        if (PlayerManager.instance.m_DpadMovePlayer != null)
            PlayerManager.instance.m_DpadMovePlayer.DestroyDpadMovePlayer();

        InGameManager.instance.m_fadeOutStep = 0;
        // The panel is deactivated directly rather than through Hide, so the close callback from
        // Show does not run.
        this.gameObject.SetActive(false);

        uiFade.Init(UI_Fade.eSTATE.OUT, null);

        // The logout request is sent last, after the fade-out has been started.
        NetworkManager.instance.networkSender.SendLogOut();
    }

    void OnSlideLevel(GameObject obj)
    {        
        // Routing by name means the slider objects must keep the names SL_EffSound and SL_BgSound.
        if (obj.name.Equals("SL_EffSound"))
        {
            MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_FX_VOL, m_FxSndLevel.value);
            // While the mute toggle is checked the category stays at 0 after a slider change, but
            // the new level is still saved for when mute is turned off.
            AudioController.SetCategoryVolume("05_Effect", m_tg_bFxMute.value ? 0f : m_FxSndLevel.value);
        }
        else if(obj.name.Equals("SL_BgSound"))
        {
            MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_BG_VOL, m_BgSndLevel.value);
            AudioController.SetCategoryVolume("01_Music", m_tg_bBgMute.value ? 0f : m_BgSndLevel.value);
        }        
  
    }

    void ClickSetVolumeLevel(eOPTIONVALUE type, int kind)
    {
        switch (type)
        {
            case eOPTIONVALUE.OP_FX_VOL:
                {
                    // Example: starting from 0.5, kind 1 gives 0.4 and kind 2 gives 0.6. Any other
                    // kind leaves the level unchanged but still saves and reapplies it.
                    if (kind == 1)
                    {
                        //-1                        
                        m_FxSndLevel.value -= 0.1f;
                    }
                    else if (kind == 2)
                    {
                        //+1
                        m_FxSndLevel.value += 0.1f;
                    }

                    MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_FX_VOL, m_FxSndLevel.value);
                    AudioController.SetCategoryVolume("05_Effect", m_tg_bFxMute.value ? 0f : m_FxSndLevel.value);
                } break;
            case eOPTIONVALUE.OP_BG_VOL:
                {
                    if (kind == 1)
                    {
                        //-1
                        m_BgSndLevel.value -= 0.1f;
                    }
                    else if (kind == 2)
                    {
                        //+1
                        m_BgSndLevel.value += 0.1f;
                    }

                    MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_BG_VOL, m_BgSndLevel.value);
                    AudioController.SetCategoryVolume("01_Music", m_tg_bBgMute.value ? 0f : m_BgSndLevel.value);
                } break;                
            default:
                break;
        }
    }

    void SetSoundMute(bool muteSW, GameObject obj)
    {        
        // Mute on stores NOTUSE, the reverse of SetOptionTurnOn's mapping.
        int value = (muteSW) ? (int)eTOGGLESTATE.NOTUSE : (int)eTOGGLESTATE.PLAYABLE;

        // The category is chosen by toggle name; unmuting restores the current slider level.
        if (obj.name.Equals("Tg_EffSound"))
        {            
            MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_FX_MUTE, value);
            if(muteSW)
                AudioController.SetCategoryVolume("05_Effect", 0);
            else
                AudioController.SetCategoryVolume("05_Effect", m_FxSndLevel.value);
        }
        else if (obj.name.Equals("Tg_BgSound"))
        {
            MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_BG_MUTE, value);
            if(muteSW)
                AudioController.SetCategoryVolume("01_Music", 0);
            else
                AudioController.SetCategoryVolume("01_Music", m_BgSndLevel.value);
        }        
    }

    void SetOptionTurnOn(UIToggle tgObj, eOPTIONVALUE type, bool turnOn)
    {
        // Checked means PLAYABLE here, the opposite of the mute mapping in SetSoundMute.
        int value = (turnOn) ? (int)eTOGGLESTATE.PLAYABLE : (int)eTOGGLESTATE.NOTUSE;

        MainManager.instance.SaveOptionData(type, value);

        // Each switch needs a child named Sp_Off, which is shown while the option is off and
        // hidden while it is on.
        UISprite Sp_Off = tgObj.transform.FindChild("Sp_Off").GetComponent<UISprite>();

        if (!turnOn)
        {
            Sp_Off.gameObject.SetActive(true);
        }
        else
        {
            Sp_Off.gameObject.SetActive(false);
        }

        // Turning vibration on gives an immediate buzz as feedback.
        if(type == eOPTIONVALUE.OP_VIBRATION)
        {
            if(turnOn)
                Vib();
        }
    }

    void SetOptionTurnOn(eOPTIONVALUE type, UIButton btn, eTOGGLESTATE state)
    {
        UISprite Sp_On = btn.transform.FindChild("Sp_On").GetComponent<UISprite>();
        UISprite Sp_Off = btn.transform.FindChild("Sp_Off").GetComponent<UISprite>();
    }

    public void Vib()
    {
        // Handheld.Vibrate is called only on the listed mobile players; on other platforms Vib
        // does nothing.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player)
        {
            Handheld.Vibrate();
        }
    }

    void SetLowEnergyMode(UIToggle tgObj, eOPTIONVALUE type, bool turnOn)
    {
        int value = (turnOn) ? (int)eTOGGLESTATE.PLAYABLE : (int)eTOGGLESTATE.NOTUSE;

        MainManager.instance.SaveOptionData(type, value);

        UISprite Sp_Off = tgObj.transform.FindChild("Sp_Off").GetComponent<UISprite>();
        // The singleton is switched in the same call, so the mode takes effect at once and matches
        // the saved value.
        LowEnergyMode modeObj = LowEnergyMode.Instance;

        if (!turnOn)
        {
            Sp_Off.gameObject.SetActive(true);
            modeObj.Switch(ELowEnergyMode.OFF);
        }
        else
        {
            Sp_Off.gameObject.SetActive(false);
            modeObj.Switch(ELowEnergyMode.ON);
        }

        if (type == eOPTIONVALUE.OP_VIBRATION)
        {
            if (turnOn)
                Vib();
        }
    }

    void ClickFeedback()
    {
        string strMail = "support@feedback.example";
        // Subject and body are escaped separately so their spaces and line breaks survive inside
        // the mailto URL.
        string strSubject = EscapeURL(CDataManager.m_LocalText["mail_subject"]);
        // The body carries the user ID, current character name, device model and OS so a support
        // mail identifies the sender's setup.
        string strBody = EscapeURL("User ID : " + UI_Menu.USER_ID + "\n\n"
            + "Charater ID : " + UI_Menu.GetCurrPlayerInfo().strName + "\n\n"
            + "Device Model : " + SystemInfo.deviceModel + "\n\n"
            + "Device OS : " + SystemInfo.operatingSystem + "\n\n\n\n");            
        Application.OpenURL("mailto:" + strMail + "?subject=" + strSubject + "&body=" + strBody);
    }

    string EscapeURL(string _url)
    {
        return WWW.EscapeURL(_url).Replace("+", "%20");
    }

    public void Show(System.Action _onClose)
    {
        // Showing an already visible panel is ignored, which keeps the close callback from the
        // first Show.
        if (gameObject.activeSelf == true)
        {
            return;
        }

        gameObject.SetActive(true);

        m_onCallbackClose = _onClose;

        // Controls are reloaded from MainManager on every Show, so the panel reflects settings
        // changed since Awake.
        m_FxSndLevel.value = MainManager.instance.m_FxVolume;
        m_tg_bFxMute.value = (MainManager.instance.m_FxMuteState == eTOGGLESTATE.PLAYABLE) ? false : true;
        m_BgSndLevel.value = MainManager.instance.m_MusicVolume;
        m_tg_bBgMute.value = (MainManager.instance.m_MusicMuteState == eTOGGLESTATE.PLAYABLE) ? false : true;
        m_tg_VibrationOn.value = (MainManager.instance.m_VibratioinState == eTOGGLESTATE.PLAYABLE) ? true : false;
        m_tg_NotiOn.value = (MainManager.instance.m_NoticeState == eTOGGLESTATE.PLAYABLE) ? true : false;
        m_tg_CameraShakingOn.value = (MainManager.instance.m_CameraShakingState == eTOGGLESTATE.PLAYABLE) ? true : false;

        // The panel starts at zero scale for the scale-in tween, and the finish callback forces
        // scale one in case the tween ends short.
        m_TweenScale.transform.localScale = Vector3.zero;
        UI_Menu.PlayTweenScale(m_TweenScale, () =>
        {
            m_TweenScale.transform.localScale = Vector3.one;
        });
    }

    public void Hide(System.Action _onFinish = null)
    {
        // Hiding a panel that is already hidden returns early, so the callback never runs for it.
        if (gameObject.activeSelf == false)
        {
            return;
        }

        // Closes the coupon window too, so it does not stay open after the options panel is gone.
        if (m_uiCoupon != null)
        {
            m_uiCoupon.Hide();
        }

        gameObject.SetActive(false);

        if (_onFinish != null)
        {
            // The callback runs only after the panel has been deactivated.
            _onFinish();
        }
    }
}
