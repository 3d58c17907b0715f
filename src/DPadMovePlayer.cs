/*
 * Turns on-screen D-pad input into camera-relative running for the player character and reports
 * that movement to the server. Each frame, AllSettingCheck caches one missing dependency and
 * returns false until all are present; only then does UpdateRun proceed. UpdateRun reads the
 * D-pad, or an override vector, and rotates it by the camera's yaw. It then turns and moves the
 * character, switches it to the run motion, and when online sends move requests on a countdown
 * that drains faster on sharp turns. A separate heartbeat countdown calls StopRun to send a
 * periodic move message whether or not the character is moving.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;


public class DPadMovePlayer : MonoBehaviour
{
    public GameObject m_gobjTarget;
    public float m_f3DCameraRotationX = 21.39f;

    public float m_fLeftRightMoveSpeed = 2.5f;
    public float m_fAllMoveSpeed = 3.5f;
    public UI_DPad m_DPad;

    /// <summary>
    /// When false the D-pad is not polled, so m_v2DPadDirection keeps its last value unless
    /// m_v2TempMove overrides it.
    /// </summary>
    public bool m_bDPad = true;

    Vector2 m_v2DPadDirection;
    Vector2 m_v2DPadDirectionNormalized;
    MyCharacterController m_CharacterController;

    /// <summary>
    /// Holds the character's flat forward direction from the previous moving online frame, so turns
    /// sharper than 22.5 degrees can be detected.
    /// </summary>
    Vector2 m_lastDir = Vector2.zero; //마지막 이동방향 
    /// <summary>
    /// Heartbeat countdown in seconds; it is reset to HEART_BIT_DELAY each time it expires in
    /// UpdateRun.
    /// </summary>
    float m_HeartBeatMove = NetworkManager.HEART_BIT_DELAY;
    float m_f3DCameraRotationY;
    float m_fDPadRotationY;
    float m_fCharacterRotationY;
    /// <summary>
    /// Camera yaw mapped into the range -180 to 180; it keeps the value from the last frame that
    /// moved and is reused by GetDpadDirToCharDir.
    /// </summary>
    float m_fCharacterMoveRotationY;
    Vector3 m_v3CharacterRotation;
    Quaternion m_qnRotation;

    Vector3 m_v3MovePosition;
    CapsuleCollider m_Collider;

    KSAnimation m_KSAnimation;
    float m_fUPDownPercent;
    float m_fLeftRightPercent;


    /// <summary>
    /// Cleared at the start of every UpdateRun and set true only on frames where a non-zero
    /// direction reached the movement stage.
    /// </summary>
    public bool m_bMovePositionCheck = false;

    CameraManager m_CameraManager;
    Transform m_tfCameraMove;

    CharacterBase m_charObject;


    /// <summary>
    /// Seconds until the next move request may be sent; it goes negative to allow a send, and
    /// StopRun zeroes it.
    /// </summary>
    float m_flastSendMove;

    /// <summary>
    /// A non-zero value replaces the D-pad direction in UpdateRun, whatever m_bDPad is.
    /// </summary>
    private Vector2 m_v2TempMove = Vector2.zero;

    void Awake()
    {
        m_charObject = GetComponent<CharacterBase>();
    }

    void Start()
    {

    }

    void OnDisable()
    {
        // Makes GetDpadNorlized report no input while the component is disabled.
        m_v2DPadDirectionNormalized = Vector2.zero;
    }

    void Update()
    {
        if (m_DPad == null)
        {
            return;
        }

        if (AllSettingCheck() == false)
            return;

        UpdateRun();
    }

    /// <summary>
    /// Unlike Update, this calls AllSettingCheck without the m_DPad guard, so it is what fetches
    /// the D-pad from SceneManager and advances the lazy setup while m_DPad is still null.
    /// </summary>
    void LateUpdate()
    {
        if (AllSettingCheck() == false)
            return;
    }

    public GameObject gobjTarget
    {
        get { return m_gobjTarget; }
        set { m_gobjTarget = value; }
    }

    public float fUPDownPercent
    {
        get { return m_fUPDownPercent; }
        set { m_fUPDownPercent = value; }
    }

    public float fLeftRightPercent
    {
        get { return m_fLeftRightPercent; }
        set { m_fLeftRightPercent = value; }
    }

    /// <summary>
    /// After this, AllSettingCheck fails on the null target, so no movement runs until gobjTarget
    /// is assigned again; the other references are then reacquired lazily.
    /// </summary>
    public void DestroyDpadMovePlayer()
    {
        if (m_gobjTarget != null)
        {
            m_gobjTarget = null;
        }

        if (m_DPad != null)
        {
            m_DPad = null;
        }

        if (m_CharacterController != null)
        {
            m_CharacterController = null;
        }

        if (null != m_KSAnimation)
        {
            m_KSAnimation = null;
        }

        if (m_CameraManager != null)
        {
            m_CameraManager = null;
        }

        if (m_tfCameraMove != null)
        {
            m_tfCameraMove = null;
        }

        if (m_charObject != null)
        {
            m_charObject = null;
        }

    }

    public Vector2 v2TempMove
    {
        set { m_v2TempMove = value; }
        get { return m_v2TempMove; }
    }

    public Vector2 GetDpadNorlized()
    {
        return m_v2DPadDirectionNormalized;
    }

    /// <summary>
    /// Rotates the normalized input about Z by the stored camera yaw, keeping it a 2D vector; at
    /// yaw 90, input (0,1) becomes (1,0).
    /// </summary>
    public Vector3 GetDpadDirToCharDir()
    {
        m_qnRotation = Quaternion.AngleAxis(-m_fCharacterMoveRotationY, Vector3.forward);
        return m_qnRotation * GetDpadNorlized();
    }

    /// <summary>
    /// Atan2(x, y) measures the stick angle clockwise from up: (1,0) gives 90, (-1,0) gives -90 and
    /// (0,-1) gives 180. Adding the camera pivot's local yaw makes the result camera-relative. It
    /// also stores m_fDPadRotationY and m_f3DCameraRotationY, which UpdateRun reads right after the
    /// call, so it must not be skipped or reordered.
    /// </summary>
    public Quaternion GetCharRotationByDpad()
    {
        m_f3DCameraRotationY = m_tfCameraMove.transform.localEulerAngles.y;
        m_fDPadRotationY = Mathf.Atan2(m_v2DPadDirectionNormalized.x, m_v2DPadDirectionNormalized.y) * Mathf.Rad2Deg;
        m_fCharacterRotationY = m_fDPadRotationY + m_f3DCameraRotationY;

        m_v3CharacterRotation = new Vector3(m_CharacterController.transform.rotation.x, m_fCharacterRotationY, m_CharacterController.transform.rotation.z);

        return Quaternion.Euler(m_v3CharacterRotation);
    }
 
    public void UpdateRun()
    {
        m_bMovePositionCheck = false;

        // The countdown stops once below zero and stays there until a send or StopRun resets it.
        if (m_flastSendMove >= 0)
        {
            m_flastSendMove -= Time.deltaTime;
        }

        // Outside free-fight mode, a quarter-view camera disables D-pad movement entirely;
        // returning here also skips the heartbeat below.
        if( SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_FREEFIGHT && EventTriggerManager.instance.m_cameraManager != null && EventTriggerManager.instance.m_cameraManager.GetCameraMode() == CameraManager.CAMERA_VIEW.eQUATERVIEW )
        {
            return;
        }

        if (m_bDPad == true)
        {
            m_v2DPadDirection = m_DPad.GetDirection();
        }

        if (m_v2TempMove != Vector2.zero)
        {
            m_v2DPadDirection = m_v2TempMove;
        }

        // A zero vector is kept as zero so later checks can treat it as "no input".
        if (m_v2DPadDirection != Vector2.zero)
        {
            m_v2DPadDirectionNormalized = m_v2DPadDirection.normalized;
        }
        else
        {
            m_v2DPadDirectionNormalized = Vector2.zero;
        }

        // Unless a motion cancel is allowed, running needs the motion state to accept eMOTION_RUN
        // and no attack combo in progress; either early return also skips the heartbeat.
        if( m_charObject.m_bMotionCancel == false )
        {
            if (m_charObject.CheckMontionStateChange(MOTION_STATE.eMOTION_RUN) == false)
            {
                return;
            }

            if (m_CharacterController.m_AtkComboTree != eATTACKCOMBO_TREE.NONE)
            {
                return;
            }
        }

        // The heartbeat sends eCHECK when idle and eHEARTBEAT when the stick was held this frame.
        eMoveType p_MoveType = eMoveType.eCHECK;

        if (m_v2DPadDirectionNormalized != Vector2.zero)
        {
            p_MoveType = eMoveType.eHEARTBEAT;

            m_bMovePositionCheck = true;

            if (m_charObject.m_bMotionCancel == true)
            {                
                // With motion cancel allowed, stick input ends the running attack combo so the run
                // can replace it.
                m_CharacterController.SetAttackCombo_End();            
            }

            // Player input takes over from the auto AI: an active auto-play is set back to eReady
            // before it is stopped.
            if( m_charObject.m_CharAi.CheckMontionStateChange() == true )
            {
                if( m_charObject.m_CharAi.GetAutoPlayState() == AutoAI.eAutoProcessState.ePlay )
                {
                    m_charObject.m_CharAi.SetAutoPlayState(AutoAI.eAutoProcessState.eReady);
                }

                m_charObject.m_CharAi.StopAutoPlay();
            }

            m_CharacterController.transform.rotation = GetCharRotationByDpad();

            // Splits the stick angle into two shares that always add up to 1. For example, 30
            // degrees gives left/right 0.333 and up/down 0.667; 120 gives up/down 0.333 and
            // left/right 0.667; -150 gives up/down 0.667 and left/right 0.333.
            if (m_fDPadRotationY > 0)
            {
                if (m_fDPadRotationY < 90)
                {
                    m_fLeftRightPercent = m_fDPadRotationY / 90f;
                    m_fUPDownPercent = 1f - m_fLeftRightPercent;
                }
                else
                {
                    m_fUPDownPercent = (m_fDPadRotationY - 90f) / 90f;
                    m_fLeftRightPercent = 1f - m_fUPDownPercent;
                }
            }
            else
            {
                if (m_fDPadRotationY > -90)
                {
                    m_fLeftRightPercent = -m_fDPadRotationY / 90f;
                    m_fUPDownPercent = 1f - m_fLeftRightPercent;
                }
                else
                {
                    m_fUPDownPercent = -(m_fDPadRotationY + 90) / 90f;
                    m_fLeftRightPercent = 1f - m_fUPDownPercent;
                }
            }

            m_fCharacterMoveRotationY = m_f3DCameraRotationY;

            // Yaw 270 becomes -90, which is the same rotation.
            if (m_f3DCameraRotationY > 180)
            {
                m_fCharacterMoveRotationY = m_f3DCameraRotationY - 360;
            }

            m_qnRotation = Quaternion.AngleAxis(-m_fCharacterMoveRotationY, Vector3.forward);

            Vector3 v3DpadToMove = m_qnRotation * m_v2DPadDirection.normalized;
            // Distance per frame is unit direction × deltaTime × (move speed + combo move speed)
            // from the player record for this character; speeds 3 and 0.5 at deltaTime 0.02 give
            // 0.07 units.
            m_v3MovePosition = new Vector3(v3DpadToMove.x, 0f, v3DpadToMove.y) * Time.deltaTime * (PlayerManager.instance.m_PlayerInfo[m_charObject.charUniqID].playerCharBase.damageCalculationData.fMOVE_SPEED + PlayerManager.instance.m_PlayerInfo[m_charObject.charUniqID].playerCharBase.damageCalculationData.fCOMBOMOVE_SPEED);

            if (m_v3MovePosition != Vector3.zero)
            {
                // Captured before Move so the request can carry where this step started.
                Vector3 v3StartPos = new Vector3(m_charObject.m_MyObj.transform.position.x, m_charObject.m_MyObj.transform.position.y, m_charObject.m_MyObj.transform.position.z);
                m_charObject.Move(m_v3MovePosition, eAffectCode.eMOVE_SPEED_UP_RATIO);

                if (m_charObject.m_MotionState != MOTION_STATE.eMOTION_RUN)
                {
                    m_charObject.SetChangeMotionState(MOTION_STATE.eMOTION_RUN);
                }

                if (InGameManager.instance.m_bOffLine == false)
                {
                    Vector2 dir = new Vector2(m_charObject.m_MyObj.transform.forward.x, m_charObject.m_MyObj.transform.forward.z);
                    // A turn over 22.5 degrees drains an extra 3×deltaTime, so together with the
                    // normal drain the countdown runs four times as fast; with 0.2 s left, a
                    // sustained turn sends after about 0.05 s.
                    if (Vector2.Angle(m_lastDir, dir) > 22.5f)
                        m_flastSendMove -= Time.deltaTime * 3.0f;


                    if (m_flastSendMove < 0)
                    {
                        // Sends the pre-move position and a destination 0.6 × move speed ahead
                        // along the new facing (speed 5 puts it 3 units ahead), taken from the
                        // character's own damage data.
                        NetworkManager.instance.networkSender.SendPcMoveReq(m_charObject.m_IngameObjectID, v3StartPos,
                            m_charObject.m_MyObj.transform.position + m_charObject.m_MyObj.transform.forward * (0.6f * (m_charObject.damageCalculationData.fMOVE_SPEED)),
                            (m_charObject.damageCalculationData.fMOVE_SPEED + m_charObject.damageCalculationData.fCOMBOMOVE_SPEED), 2);

                        // In the village the wait between move requests is doubled.
                        if (MapManager.instance.m_bVillage == false)
                        {
                            m_flastSendMove = NetworkManager.PLAYER_MOVE_DELAY;
                        }
                        else
                        {
                            m_flastSendMove = NetworkManager.PLAYER_MOVE_DELAY * 2.0f;
                        }
                    }

                    // This is updated on every moving online frame, not only on sends, so the turn
                    // test compares consecutive frames.
                    m_lastDir = new Vector2(m_charObject.m_MyObj.transform.forward.x, m_charObject.m_MyObj.transform.forward.z);
                }
            }
        }

        // Heart Beat
        if (InGameManager.instance.m_bOffLine == false && m_charObject != null && m_charObject.m_CharAi.m_eAutoPlayState == AutoAI.eAutoProcessState.eDISABLE && m_charObject.m_CharState == CHAR_STATE.LIVE)
        {
            // The heartbeat runs only online, with auto-play disabled and the character alive; on
            // each expiry StopRun sends the frame's move type.
            m_HeartBeatMove -= Time.deltaTime;

            if (m_HeartBeatMove < 0)
            {
                m_HeartBeatMove = NetworkManager.HEART_BIT_DELAY;
                StopRun(p_MoveType);
            }
        }


    }

    /// <summary>
    /// Sends the facing vector and current position, with speed 0 unless the character is LIVE.
    /// Zeroing m_flastSendMove lets the next moving frame send at once, because UpdateRun first
    /// pushes it below zero.
    /// </summary>
    public void StopRun(eMoveType p_MoveType)
    {
        if (InGameManager.instance.m_bOffLine == false)
        {
            NetworkManager.instance.networkSender.SendPcMoveReq(m_charObject.m_IngameObjectID,
                                                                        m_charObject.m_MyObj.transform.forward,
                                                                        m_charObject.m_MyObj.transform.position,
                                                                (((m_charObject.m_CharState == CHAR_STATE.LIVE) ? (m_charObject.damageCalculationData.fMOVE_SPEED + m_charObject.damageCalculationData.fCOMBOMOVE_SPEED) : 0)),
                                                                (int)p_MoveType);

            m_flastSendMove = 0;
        }
    }

    /// <summary>
    /// Each missing dependency is fetched and then false is returned, so setup completes over
    /// several frames, one step per call; only the D-pad fetch continues in the same call. The
    /// camera pivot is the CameraManager's grandparent transform, whose local yaw drives movement.
    /// When the camera is first found, its target is set by mode: this object in quarter view, or
    /// the raid/chapter boss or the PvP opponent in target lock.
    /// </summary>
    bool AllSettingCheck()
    {
        if (m_gobjTarget == null)
        {
            return false;
        }

        if (m_DPad == null)
        {
            m_DPad = (UI_DPad)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad);
            if (m_DPad == null)
            {
                return false;
            }
        }

        // Runs on every call that gets this far, re-binding the D-pad to the first player's
        // object.
        m_DPad.SetHero(PlayerManager.instance.m_PlayerInfo[0].playerObj);

        if (m_CharacterController == null)
        {
            m_CharacterController = GetComponent<MyCharacterController>();
            return false;
        }

        if (m_Collider == null)
        {
            m_Collider = m_CharacterController.GetComponent<CapsuleCollider>();
            return false;
        }

        if (null == m_KSAnimation)
        {
            m_KSAnimation = m_CharacterController.GetComponent<KSAnimation>();
            return false;
        }

        if (m_CameraManager == null)
        {
            m_CameraManager = Camera.main.GetComponent<CameraManager>();
            m_tfCameraMove = m_CameraManager.transform.parent.parent.transform;

            switch (m_CameraManager.GetCameraMode())
            {
                case CameraManager.CAMERA_VIEW.eQUATERVIEW:
                    m_CameraManager.gobjTarget = gameObject;
                    break;

                case CameraManager.CAMERA_VIEW.eTARGETLOCK:
                    if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER ||
                        SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
                    {
                        m_CameraManager.gobjTarget = NpcManager.instance.NpcBoss.gameObject;
                    }
                    else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP)
                    {
                        m_CameraManager.gobjTarget = PlayerManager.instance.m_PlayerInfo[1].playerCharBase.m_MyObj.gameObject;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }

        return true;
    }
}
