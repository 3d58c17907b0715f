/*
 * Runs the summon panel, which slides in from the left while its preview camera slides along the x
 * axis. SetActivePlayerSummonInfo opens or closes it and swaps the D-pad and character info on or
 * off in step. BackButton and SetSummonActive close it in the same way, through InGameManager.
 * Both close paths share a tutorial gate: with the tutorial unfinished, on floor 7 with no
 * rebirths and at a UI-button step, closing is refused during step 0 until sub-step 3. Outside
 * that sub-step block, the tutorial is checked for completion before closing. GetActiveSummon
 * reports the m_bActive flag that these paths keep.
 */
using UnityEngine;

public class UI_Summon : BaseUIComponent
{
    public UI_SummonInfo m_SummonInfo;

    public TweenPosition m_tweenPosition;

    public TweenPosition m_tweenCamPosition;
    private Camera m_uiCam;
    private Transform m_Cam;

    private bool m_bActive;
    /// <summary>
    /// The panel tweens in x from -800 to 0, and the camera from 800 to 0 with y and z fixed;
    /// opening and closing both use these same start and end points.
    /// </summary>
    private readonly Vector3 START_POS = new Vector3(-800f, 0f, 0f);
    private readonly Vector3 END_POS = Vector3.zero;

    private readonly Vector3 CAM_START_POS = new Vector3(800f, 280f, -891f);
    private readonly Vector3 CAM_END_POS = new Vector3(0f, 280f, -891f);

    private void Awake()
    {
        // UI_SummonInfo is added at runtime and initialised at the end of Awake, after the
        // tweeners and camera transform are found.
        m_SummonInfo = this.transform.Find("UI_SummonInfo").gameObject.AddComponent<UI_SummonInfo>();
        m_uiCam = transform.parent.FindChild("Camera").GetComponent<Camera>();

        m_tweenPosition = UI_Menu.GetTweener<TweenPosition>(this.transform);

        m_Cam = this.transform.Find("UI_SummonInfo/UI_SummonCharacter/Camera").transform;
        m_tweenCamPosition = UI_Menu.GetTweener<TweenPosition>(m_Cam);

        m_SummonInfo.Init();
    }

    /// <summary>
    /// Tap handler: null means nothing was hit. Hits on the System or Popup layers, or on an object
    /// tagged UI_SummonInfo, keep the panel open. Any other hit closes it.
    /// </summary>
    private void SetSummonActive(Collider hitCol)
    {
        if (hitCol != null)
        {
            if (hitCol.gameObject.layer == LayerMask.NameToLayer("System") ||
                hitCol.CompareTag("UI_SummonInfo") ||
                hitCol.gameObject.layer == LayerMask.NameToLayer("Popup"))
                return;
        }

        if (hitCol == null || !hitCol.CompareTag("UI_SummonInfo"))
        {
            if (!TutorialManager.instance.m_CompleteTutoria
                    && PlayerManager.instance.playerInfoList[0].m_CurFloor == 7
                    && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0
                    && TutorialManager.instance.m_TutorialStepType == eTUTORIAL_STEP.UIBUTTON)
            {
                // Within the gated tutorial step, step 0 blocks closing until sub-step 3; reaching
                // it, or any later step, lets the tutorial check run and the close go ahead.
                if (TutorialManager.instance.m_TutoriaStep == 0 && TutorialManager.instance.m_FoorStepInStep != 3)
                {
                    return;
                }
                else
                {
                    TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
                }

            }

            // The close steps match BackButton: Set_isNewAcquire, show the summon, hide the UI,
            // then clear m_bActive.
            m_SummonInfo.Set_isNewAcquire();
            InGameManager.instance.SetHideSummon(false);
            InGameManager.instance.SetHideUI(true);

            m_bActive = false;
        }
    }

    public void BackButton()
    {

        if(!TutorialManager.instance.m_CompleteTutoria
            && PlayerManager.instance.playerInfoList[0].m_CurFloor == 7
            && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0
            && TutorialManager.instance.m_TutorialStepType == eTUTORIAL_STEP.UIBUTTON)
        {
            if (TutorialManager.instance.m_TutoriaStep == 0 && TutorialManager.instance.m_FoorStepInStep != 3)
            {
                return;
            }
            else
            {
                TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
            }

        }

        m_SummonInfo.Set_isNewAcquire();
        InGameManager.instance.SetHideSummon(false);
        InGameManager.instance.SetHideUI(true);

        m_bActive = false;
    }

    public void SetActivePlayerSummonInfo(bool bActive)
    {
        UI_DPad DPad = (UI_DPad)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad);

        // Acts only when the requested state differs from activeSelf, so repeated calls with the
        // same value replay no tweens.
        if (this.gameObject.activeSelf != bActive)
        {
            gameObject.SetActive(bActive);
            m_SummonInfo.SetHideSummoninfo(bActive);
            m_SummonInfo.gameObject.SetActive(bActive);

            UI_Menu.PlayTweenPosition(m_tweenPosition
                    , START_POS
                    , END_POS
                    , new EventDelegate.Callback(() =>
                    {
                        // On finishing, the tween callback snaps the panel to its end position;
                        // only when opening does it show the summon book sprite.
                        m_tweenPosition.transform.localPosition = END_POS;

                        if (bActive)
                        {
                            m_SummonInfo.SetShow_SummonBook_Sp();
                        }
                    })
                    , m_tweenPosition.duration);

            UI_Menu.PlayTweenPosition(m_tweenCamPosition
                    , CAM_START_POS
                    , CAM_END_POS
                    , new EventDelegate.Callback(() =>
                    {
                        m_tweenCamPosition.transform.localPosition = CAM_END_POS;
                    })
                    , m_tweenCamPosition.duration);

            // Closing destroys the first child of the summon model holder, brings back the D-pad,
            // the normal time scale and the character info, and calls SendPutGoldLvUp. Opening
            // clears m_PutSummonGoldLvUp, so that call follows only what was added during this
            // open.
            if (!bActive)
            {
                if (InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY)
                {
                    m_SummonInfo.Set_isNewAcquire();
                }

                if (m_SummonInfo.m_MdSummon != null)
                {
                    int Count = m_SummonInfo.m_MdSummon.transform.GetChildCount();
                    if (Count > 0)
                    {
                        Destroy(m_SummonInfo.m_MdSummon.transform.GetChild(0).gameObject);
                    }
                }

                DPad.gameObject.SetActive(true);
                InGameManager.instance.SlowTimeScale(false);

                m_SummonInfo.SendPutGoldLvUp();

                InGameManager.instance.m_uiIngameCharInfo.gameObject.SetActive(true);
                m_bActive = false;
            }
            else
            {
                /// 크리스탈 소환 정보 갱신 ///////
                m_bActive = true;
                InGameManager.instance.m_uiIngameCharInfo.gameObject.SetActive(false);

                m_SummonInfo.SetContent_GradeNoti();
                m_SummonInfo.m_PutSummonGoldLvUp.Clear();

                DPad.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the panel and its info to the given state at once, with no tween, leaving m_bActive
    /// unchanged, and hides the UI in either case.
    /// </summary>
    public void SetEquipSlotDie(bool bActive)
    {
        m_SummonInfo.SetHideSummoninfo(bActive);
        m_SummonInfo.gameObject.SetActive(bActive);
        gameObject.SetActive(bActive);
        InGameManager.instance.SetHideUI(true);
    }

    /// <summary>
    /// True after opening through SetActivePlayerSummonInfo; each close path sets it back to false.
    /// </summary>
    public bool GetActiveSummon()
    {
        return m_bActive;
    }
}
