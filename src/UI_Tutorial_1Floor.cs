/*
 * Drives the scripted tutorial steps for several floors by changing shared state on
 * TutorialManager.instance and placing a temporary UIPanel, a cover panel and an effect object
 * over the control the player must press next. Each SetChangeStep method is entered with
 * TutorialManager.instance.m_TutoriaStep, clears per-step fields through VariableInit, then
 * branches on m_FoorStepInStep to open a talk, highlight a button, or release the game. Progress
 * comes back through three routes: the callback handed to UI_Talk.Init in SetTalkEvEnt, the
 * CheckComplete methods, and the five-second timer in Update on floor 9. Each route bumps
 * m_FoorStepInStep or m_TutoriaStep and then calls the matching SetChangeStep method again, so the
 * counter must be advanced before that call for the next branch to be chosen.
 */
using System;
using UnityEngine;
using Server;

/// <summary>
/// Awake runs Init before any step method, which matters because the floor 1 steps index the
/// skillbutton array that Init fills.
/// </summary>
public class UI_Tutorial_1Floor : BaseUIComponent
{

    /// <summary>
    /// Step and kill-count constants. SetTutoiale_1Floor_NpcKill copies FLOOR1_STEP3_NPCKILL_COUNT
    /// (15) into m_CompleteFlag_Number for step 3 on both floor 1 and floor 2, and
    /// FLOOR2_STEP0_NPCKILL_COUNT (3) for floor 2 while its inner step is 0.
    /// </summary>
    public const int FLOOR1_STEP_COUNT = 4;
    public const int FLOOR1_STEP1_NPCKILL_COUNT = 9;
    public const int FLOOR1_STEP3_NPCKILL_COUNT = 15;
    public const int FLOOR2_STEP0_NPCKILL_COUNT = 3;

    public int m_FloorStep;                                     //튜토리얼 진행 s텝
    public int m_CompleteFlag_Number;                           //목표 갯수
    /// <summary>
    /// CheckComplete_NpcKill compares this count against m_CompleteFlag_Number. VariableInit zeroes
    /// both on each step change, so kills made in an earlier step never count toward the next
    /// target.
    /// </summary>
    public int m_CompleteFlag_Count;                            //진행 갯수
    /// <summary>
    /// CheckComplete_Button sets this to Time.time on floor 9. Update treats any positive value as
    /// a running timer and writes 0 back once it fires.
    /// </summary>
    public float m_TutorialStart_time;                          //튜토리얼 시간 체크 타임
    public bool m_Complete_AniBool;                             //버튼 완료 여부 체크 꼼수
    /// <summary>
    /// Init fills this with the UI_InGameButton of the first four entries of the skill group. Only
    /// indexes 0 and 1 are unlocked again by the start-check methods.
    /// </summary>
    UI_InGameButton[] skillbutton;
    public UI_InGameButtons m_inGameButtons;

    UI_InventoryItems m_uiInventoryitems;
    ParticleSystem obj;
    /// <summary>
    /// Slot index chosen in the floor 2 upgrade step; VariableInit resets it to 0.
    /// </summary>
    int m_buttons_idx;

    /// <summary>
    /// Unity calls Awake once when the component loads, so the skill button array is ready before
    /// the first step method runs.
    /// </summary>
    public void Awake()
    {
        Init();
    }

    /// <summary>
    /// Resets the step counters, including TutorialManager.instance.m_FoorStepInStep, which
    /// VariableInit leaves untouched. This is the only line in the class that sets the inner step
    /// to 0, so after Init the next SetChangeStep call takes its inner step 0 branch.
    /// </summary>
    public void Init()
    {
        this.m_FloorStep = 0;
        TutorialManager.instance.m_FoorStepInStep = 0;
        this.m_CompleteFlag_Number = 0;
        this.m_CompleteFlag_Count = 0;
        this.m_Complete_AniBool = false;

        TutorialManager.instance.m_Process_Flag = false;

        // 인계전 버튼 들 읽어와서 버튼 제어
        this.skillbutton = new UI_InGameButton[4];
        // Reads exactly four skills. The Skills array must hold at least four entries, each
        // carrying a UI_InGameButton; a missing component leaves a null that fails at the later
        // m_goLock and SetBlock calls.
        for (int i = 0; i < skillbutton.Length; i++)
        {
            this.skillbutton[i] = PlayerManager.instance.m_inGameButtons.m_ButtonGroup.Skills[i].GetComponent<UI_InGameButton>();
        }
    }

    /// <summary>
    /// Clears per-step state at the start of each SetChangeStep method: the kill target and count,
    /// the chosen slot, both completion flags and the floor 9 timer. It leaves m_FoorStepInStep and
    /// m_TutorialStepType alone, so a caller that advances the inner step or sets the step type
    /// before calling a SetChangeStep method keeps those values.
    /// </summary>
    private void VariableInit()
    {
        this.m_FloorStep = 0;
        this.m_CompleteFlag_Number = 0;
        this.m_CompleteFlag_Count = 0;
        this.m_buttons_idx = 0;
        // Clearing m_Process_Flag lets the next CheckStartTutoiale call run once more in the new
        // step.
        TutorialManager.instance.m_Process_Flag = false;
        // Clearing m_Complete_Bool re-arms CheckComplete_NpcKill, CheckComplete_SkillButton and
        // CheckComplete_Button for the new step.
        TutorialManager.instance.m_Complete_Bool = false;
        this.m_Complete_AniBool = false;
        this.m_TutorialStart_time = 0;
    }

    /// <summary>
    /// Runs each frame but acts only on floor 9 while a timer started by CheckComplete_Button is
    /// pending, reading the first player entry each time.
    /// </summary>
    public void Update()
    {
        if (PlayerManager.instance.playerInfoList[0].m_CurFloor == 9 && m_TutorialStart_time > 0)
        {
            float EndTime = Time.time - m_TutorialStart_time;
            // Fires once the elapsed time is strictly above 5 seconds: a timer started at
            // Time.time 100.0 fires on the first frame after 105.0. The inner step is advanced
            // first, for example from 1 to 2 or from 3 to 4, so SetChangeStep_9Floor opens the
            // next talk.
            if (EndTime > 5)
            {
                TutorialManager.instance.m_FoorStepInStep++;
                SetChangeStep_9Floor(TutorialManager.instance.m_TutoriaStep);
                // Zeroing the start time keeps the timer from firing again on the next frame;
                // VariableInit inside SetChangeStep_9Floor has already zeroed it as well.
                m_TutorialStart_time = 0;
            }
        }
    }

    /// <summary>
    /// Floor 1 beginner sequence, chosen by m_TutoriaStep rather than the inner step: 0 first talk
    /// with skills locked, 1 a kill target of 9, 2 the skill button step, 3 a kill target of 15, 4
    /// close the talk and resume. The step 0 talk callback sets 1, the kill talk at step 1 sets 2,
    /// CheckComplete_SkillButton sets 3, and the kill talk at step 3 sets 4. Any other value, such
    /// as the 5 CheckComplete_SkillButton can set, reaches default and changes nothing beyond
    /// VariableInit.
    /// </summary>
    public void SetChangeStep_1Floor(int StepIndex)
    {// 초심자 튜토리얼

        VariableInit();

        switch (StepIndex)
        {
            case 0:
                SetTutoiale_1Floor_Lavel_0();
                break;
            case 1:
                // The step type is set before the kill target so other code reading
                // m_TutorialStepType sees NPCKILL as soon as the pause is released inside
                // SetTutoiale_1Floor_NpcKill.
                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.NPCKILL;
                SetTutoiale_1Floor_NpcKill(StepIndex);
                break;
            case 2:
                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.SKILLBUTTON;
                SetTutoiale_1Floor_SkillButton(0);
                break;
            case 3:
                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.NPCKILL;
                SetTutoiale_1Floor_NpcKill(StepIndex);
                break;
            case 4:
                // Final step: removes the talk opened after the second kill target, clears
                // m_TutorialFlag_Proc and calls SetInGameProc_Pause(false), returning control to
                // normal play.
                SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                TutorialManager.instance.m_TutorialFlag_Proc = false;
                TutorialManager.instance.SetInGameProc_Pause(false);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Only step 0 exists; the inner step walks from 0 to 8: three kills, the inventory menu
    /// button, an upgrade button, a talk, the defence tab, an upgrade button again, the set-effect
    /// background, a paused talk, then release. CheckComplete_Button(2) advances inner steps 1, 2,
    /// 4, 5 and 6, and the talk callback in SetTalkEvEnt advances 0, 3 and 7.
    /// </summary>
    public void SetChangeStep_2Floor(int StepIndex)
    {// 도전자 튜토리얼

        VariableInit();

        switch (StepIndex)
        {

            case 0:
                if (TutorialManager.instance.m_FoorStepInStep == 0)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.NPCKILL;
                    SetTutoiale_1Floor_NpcKill(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 1)
                {
                    // Inner step 1 sets no step type here; the talk callback set UIBUTTON just
                    // before calling, and VariableInit does not reset the type.
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    SetTutorial_1Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 2)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutorial_1Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 3)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    SetTutoiale_1Floor_Talk(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 4)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutorial_1Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 5 || TutorialManager.instance.m_FoorStepInStep == 6)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutorial_1Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 7)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    // The last talk pauses the game again, since the earlier button steps ran with
                    // the pause cleared by the kill step.
                    TutorialManager.instance.m_TutorialFlag_Proc = true;
                    TutorialManager.instance.SetInGameProc_Pause(true);
                    SetTutoiale_1Floor_Talk(StepIndex);
                }
                else
                {
                    // Any inner step above 7 ends the floor: the callback moves 7 to 8 and this
                    // branch closes the talk and clears the pause state.
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialFlag_Proc = false;
                    TutorialManager.instance.SetInGameProc_Pause(false);
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Inner steps: 0 talk, 1 the boss button, 2 talk, 3 release. Inner steps 0 and 2 only record
    /// the TALK type and open no talk in this method; the floor 3 branch of the SetTalkEvEnt
    /// callback moves 0 to 1 and 2 to 3, and CheckComplete_Button(3) moves 1 to 2.
    /// </summary>
    public void SetChangeStep_3Floor(int StepIndex)
    {// 고대 도전자 튜토리얼

        VariableInit();
        switch (StepIndex)
        {
            case 0:
                if (TutorialManager.instance.m_FoorStepInStep == 0)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 1)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutorial_1Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 2)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 3)
                {
                    // Release step: closes the talk and clears both pause-related flags on
                    // TutorialManager.instance.
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialFlag_Proc = false;
                    TutorialManager.instance.SetInGameProc_Pause(false);
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Inner steps: 0 paused talk, 1 skill menu button, 2 talk, 3 skill level-up button, 4 talk, 5
    /// release. Talks go through SetTalkEvEnt with StepIndex 0, so for a first-run player their
    /// keys are 50, 52 and 54; their callback advances 0, 2 and 4 by one, and
    /// CheckComplete_Button(5) advances 1 and 3.
    /// </summary>
    public void SetChangeStep_5Floor(int StepIndex)
    {// 사투장 튜토리얼

        VariableInit();
        switch (StepIndex)
        {
            case 0:
                if (TutorialManager.instance.m_FoorStepInStep == 0)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    TutorialManager.instance.m_TutorialFlag_Proc = true;
                    TutorialManager.instance.SetInGameProc_Pause(true);
                    SetTalkEvEnt(StepIndex);

                }
                else if (TutorialManager.instance.m_FoorStepInStep == 1)
                {
                    // The talk that led here is removed before the highlight is built, so the talk
                    // UI does not sit over the button being pointed at.
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutorial_1Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 2)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    SetTalkEvEnt(StepIndex);

                }
                else if (TutorialManager.instance.m_FoorStepInStep == 3)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutorial_1Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 4)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    SetTalkEvEnt(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 5)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialFlag_Proc = false;
                    TutorialManager.instance.SetInGameProc_Pause(false);
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Inner steps: 0 paused talk, 1 pet menu button, 2 summon equip button, 3 back button of the
    /// summon info, 4 talk, 5 release. The talk callback moves 0 to 1 and 4 to 5,
    /// CheckComplete_Button(7) moves 1, 2 and 3 on by one, and steps 2 and 3 share a branch because
    /// SetTutoiale_7Floor_Button reads the inner step itself.
    /// </summary>
    public void SetChangeStep_7Floor(int StepIndex)
    {// 정령 튜토리얼

        VariableInit();
        switch (StepIndex)
        {
            case 0:
                if (TutorialManager.instance.m_FoorStepInStep == 0)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    TutorialManager.instance.m_TutorialFlag_Proc = true;
                    TutorialManager.instance.SetInGameProc_Pause(true);
                    SetTalkEvEnt(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 1)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutoiale_7Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 2 || TutorialManager.instance.m_FoorStepInStep == 3)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutoiale_7Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 4)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    SetTalkEvEnt(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 5)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialFlag_Proc = false;
                    TutorialManager.instance.SetInGameProc_Pause(false);
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Inner steps: 0 paused talk, 1 potion button at index 1, 2 paused talk, 3 potion button at
    /// index 2, 4 paused talk, 5 release. Button steps do not advance at once:
    /// CheckComplete_Button(9) records Time.time, and Update moves the inner step on and calls back
    /// here five seconds later.
    /// </summary>
    public void SetChangeStep_9Floor(int StepIndex)
    {// 도전의 탑 튜토리얼

        VariableInit();
        switch (StepIndex)
        {
            case 0:
                if (TutorialManager.instance.m_FoorStepInStep == 0)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    TutorialManager.instance.m_TutorialFlag_Proc = true;
                    TutorialManager.instance.SetInGameProc_Pause(true);
                    SetTutoiale_1Floor_Talk(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 1)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutoiale_9Floor_Button(StepIndex);
                    // Here the talk is removed after the button is prepared; both happen within
                    // this call, so the order has no visible effect between frames.
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);

                }
                else if (TutorialManager.instance.m_FoorStepInStep == 2)
                {
                    // CheckComplete_Button(9) destroys the temporary UIPanel but does not hide
                    // m_Tuto_uiPanel, so it is hidden here when the following talk begins.
                    if (TutorialManager.instance.m_Tuto_uiPanel.activeSelf == true)
                    {
                        TutorialManager.instance.m_Tuto_uiPanel.SetActive(false);
                    }
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    TutorialManager.instance.m_TutorialFlag_Proc = true;
                    TutorialManager.instance.SetInGameProc_Pause(true);
                    SetTutoiale_1Floor_Talk(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 3)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutoiale_9Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 4)
                {
                    // Same clean-up as inner step 2 for the cover panel left shown after the
                    // second potion button.
                    if (TutorialManager.instance.m_Tuto_uiPanel.activeSelf == true)
                    {
                        TutorialManager.instance.m_Tuto_uiPanel.SetActive(false);
                    }
                    TutorialManager.instance.m_TutorialFlag_Proc = true;
                    TutorialManager.instance.SetInGameProc_Pause(true);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    SetTalkEvEnt(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 5)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialFlag_Proc = false;
                    TutorialManager.instance.SetInGameProc_Pause(false);
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Inner steps: 0 paused talk, 1 shop menu button with the shop opened in its MAGIC_ITEM state,
    /// 2 talk, 3 the shop tab at index 2, 4 talk, 5 release. The talk callback moves 0, 2 and 4 on,
    /// and CheckComplete_Button(10) moves 1 and 3 on.
    /// </summary>
    public void SetChangeStep_10Floor(int StepIndex)
    {// 명장의 상점 튜토리얼

        VariableInit();
        switch (StepIndex)
        {
            case 0:
                if (TutorialManager.instance.m_FoorStepInStep == 0)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    TutorialManager.instance.m_TutorialFlag_Proc = true;
                    TutorialManager.instance.SetInGameProc_Pause(true);
                    SetTalkEvEnt(StepIndex);

                }
                else if (TutorialManager.instance.m_FoorStepInStep == 1)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutoiale_10Floor_Button(StepIndex);
                    // The shop is shown right after the highlight is placed, so inner step 3 can
                    // later point at one of its tabs.
                    InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.MAGIC_ITEM);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 2)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    SetTalkEvEnt(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 3)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutoiale_10Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 4)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    SetTalkEvEnt(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 5)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialFlag_Proc = false;
                    TutorialManager.instance.SetInGameProc_Pause(false);
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Inner steps: 0 paused talk with the current time scale saved, 1 rebirth menu button, 2
    /// rebirth start button in the rebirth window, 3 restore the time scale and release. The floor
    /// 16 talk callback and CheckComplete_Button(16) both call this method, so this sequence runs
    /// on floor 16; the button steps 1 and 2 are advanced by CheckComplete_Button.
    /// </summary>
    public void SetChangeStep_31Floor(int StepIndex)
    {// 환생의 서 튜토리얼

        VariableInit();

        switch (StepIndex)
        {
            case 0:
                if (TutorialManager.instance.m_FoorStepInStep == 0)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    // The time scale is stored before the pause calls so that inner step 3 can put
                    // the same value back through SetPauseTimeScale(false).
                    SetPauseTimeScale(true);
                    TutorialManager.instance.m_TutorialFlag_Proc = true;
                    TutorialManager.instance.SetInGameProc_Pause(true);
                    SetTutoiale_1Floor_Talk(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 1)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutoiale_31Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 2)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutoiale_31Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 3)
                {
                    // Restores the value saved at inner step 0; skipping step 0 would leave
                    // whatever m_PrevTimeScale held before.
                    SetPauseTimeScale(false);
                    TutorialManager.instance.m_TutorialFlag_Proc = false;
                    TutorialManager.instance.SetInGameProc_Pause(false);
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Sequence for a player with m_MaxRebirthTimes of 1 on floor 1: 0 paused talk with the time
    /// scale saved, 1 shop menu button, 2 talk, 3 buy button of the first stat item, 4 talk, 5
    /// network pause and a skip-tutorial message. Talk keys come from the 320 branch of
    /// SetTalkEvEnt, for example 320 + 0 + 2 = 322 at inner step 2; talks advance 0, 2 and 4, and
    /// CheckComplete_Button(1) advances 1 and 3.
    /// </summary>
    public void SetChangeStep_1_1Floor(int StepIndex)
    {// 초심자 (환생) 튜토리얼
        VariableInit();
        switch (StepIndex)
        {
            case 0:
                if (TutorialManager.instance.m_FoorStepInStep == 0)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    SetPauseTimeScale(true);
                    TutorialManager.instance.m_TutorialFlag_Proc = true;
                    TutorialManager.instance.SetInGameProc_Pause(true);
                    SetTutoiale_1Floor_Talk(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 1)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutoiale_1_1Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 2)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    SetTutoiale_1Floor_Talk(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 3)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutoiale_1_1Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 4)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    SetTutoiale_1Floor_Talk(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 5)
                {
                    // This sequence ends by calling NetworkPause(true) and sending
                    // SendSkipTutorial(true) rather than clearing the pause flags here.
                    InGameManager.instance.NetworkPause(true);
                    NetworkManager.instance.networkSender.SendSkipTutorial(true);
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Three inner steps: 0 paused talk, 1 point at the PVP request button while another talk is
    /// open, 2 hide the effect, close the talk, set the step type to eNONE and release.
    /// </summary>
    public void SetChangeStep_1_29Floor(int StepIndex)
    {// 초심자 (환생 및 PVP) 튜토리얼    // 1 - 30층 
        VariableInit();

        switch (StepIndex)
        {
            case 0:
                if (TutorialManager.instance.m_FoorStepInStep == 0)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    TutorialManager.instance.m_TutorialFlag_Proc = true;
                    TutorialManager.instance.SetInGameProc_Pause(true);
                    SetTutoiale_1Floor_Talk(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 1)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    // The step type stays TALK although a button is pointed at, because this step
                    // waits for the talk opened on the next line rather than for a button press.
                    SetTutoiale_1_29Floor_Button(StepIndex);
                    SetTutoiale_1Floor_Talk(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 2)
                {
                    // The effect placed at inner step 1 is hidden here, as this sequence adds no
                    // UIPanel for CheckComplete_Button to clean up.
                    if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
                    {
                        TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
                    }
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
                    TutorialManager.instance.m_TutorialFlag_Proc = false;
                    TutorialManager.instance.SetInGameProc_Pause(false);

                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Inner steps: 0 paused talk, 1 the show toggle button of the menu, 2 the CHARACTER_SELECT
    /// menu entry, 3 talk, 4 network pause and a skip-tutorial message. Both button steps shift the
    /// effect 75 units right of the target.
    /// </summary>
    public void SetChangeStep_2_3Floor(int StepIndex)
    {// 초심자 (PVP) 튜토리얼      // 31 - E층
        VariableInit();
        switch (StepIndex)
        {
            case 0:
                if (TutorialManager.instance.m_FoorStepInStep == 0)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    TutorialManager.instance.m_TutorialFlag_Proc = true;
                    TutorialManager.instance.SetInGameProc_Pause(true);
                    SetTutoiale_1Floor_Talk(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 1)
                {
                    SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutoiale_2_3Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 2)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                    SetTutoiale_2_3Floor_Button(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 3)
                {
                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
                    SetTutoiale_1Floor_Talk(StepIndex);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 4)
                {
                    // Ends like the rebirth sequence on floor 1: a network pause followed by
                    // SendSkipTutorial(true).
                    InGameManager.instance.NetworkPause(true);
                    NetworkManager.instance.networkSender.SendSkipTutorial(true);
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// With true it only stores Time.timeScale in TutorialManager.instance.m_PrevTimeScale; with
    /// false it writes that stored value back. Calls pair a save with a later restore: if the scale
    /// was 1.0 when saved, 1.0 is written back even if the scale changed in between, and a restore
    /// with no earlier save writes whatever m_PrevTimeScale already held.
    /// </summary>
    public void SetPauseTimeScale(bool Pause)
    {
        if (Pause == true)
        {
            TutorialManager.instance.m_PrevTimeScale = Time.timeScale;

        }
        else
        {
            Time.timeScale = TutorialManager.instance.m_PrevTimeScale;
        }
    }
    /// <summary>
    /// Opens the Talk UI component, feeds it the talk group found under a number built from the
    /// player's floor, StepIndex and the inner step, and hands it a callback that re-enters the
    /// SetChangeStep method for the current floor after moving the counters on.
    /// </summary>
    public void SetTalkEvEnt(int StepIndex)
    {
        UI_Talk talk = (UI_Talk)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Talk);
        int talkNumber = 0;

        // First-run players (m_MaxRebirthTimes 0) use floor * 10 + StepIndex + inner step: floor 1
        // step 3 inner 0 gives 13, floor 2 step 0 inner 3 gives 23, floor 9 inner 4 gives 94.
        // Players with one rebirth, or anyone on floor 1, use 320 + StepIndex + inner step, for
        // example 320 + 0 + 4 = 324. In any other case talkNumber keeps 0 and 0 is used as the
        // key.
        if (PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0)
            talkNumber = PlayerManager.instance.playerInfoList[0].m_CurFloor * 10 + StepIndex + TutorialManager.instance.m_FoorStepInStep;
        else if (PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 1 || PlayerManager.instance.playerInfoList[0].m_CurFloor == 1)
            talkNumber = 320 + StepIndex + TutorialManager.instance.m_FoorStepInStep;

        // The sum is cast to UInt32, so it is expected to be non-negative. The lambda keeps
        // StepIndex from this call but reads the floor, the rebirth count and the inner step when
        // it runs, so the branch taken depends on the state at callback time.
        talk.Init(TalkManager.instance.DicTalkDatasByGroupIndex[(UInt32)talkNumber], () =>
            {
                // The callback dispatches on the current floor; floors without a case here, such
                // as 4, 6 or 8, do nothing when their talk ends.
                switch (PlayerManager.instance.playerInfoList[0].m_CurFloor)
                {
                    case 1:
                        // For first-run players on floor 1, StepIndex is the m_TutoriaStep passed
                        // in and picks the next top-level step: 0 to 1, 1 to 2, 3 to 4. StepIndex
                        // 2 has no branch because step 2 is left through
                        // CheckComplete_SkillButton.
                        if (PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0)
                        {
                            if (StepIndex == 0)
                            {
                                TutorialManager.instance.m_TutoriaStep = 1;
                                SetChangeStep_1Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                            else if (StepIndex == 1)
                            {
                                TutorialManager.instance.m_TutoriaStep = 2;
                                SetChangeStep_1Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                            else if (StepIndex == 3)
                            {
                                TutorialManager.instance.m_TutoriaStep = 4;
                                SetChangeStep_1Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                        }
                        else if (PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 1)
                        {
                            if (StepIndex == 0)
                            {
                                if (TutorialManager.instance.m_FoorStepInStep == 0 || TutorialManager.instance.m_FoorStepInStep == 2)
                                {
                                    TutorialManager.instance.m_FoorStepInStep++;
                                    SetChangeStep_1_1Floor(TutorialManager.instance.m_TutoriaStep);
                                }
                                else if (TutorialManager.instance.m_FoorStepInStep == 4)
                                {
                                    TutorialManager.instance.m_FoorStepInStep++;
                                    TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
                                    SetChangeStep_1_1Floor(TutorialManager.instance.m_TutoriaStep);
                                }
                            }
                        }
                        break;
                    // Floor 2 talks end at inner steps 0, 3 and 7. Each hides the effect first,
                    // then 0 goes to 1 (written as a direct assignment, the same as an increment
                    // from 0), 3 goes to 4 with UIBUTTON, and 7 goes to 8 with eNONE, which the
                    // else branch of SetChangeStep_2Floor treats as the end.
                    case 2:
                        if (StepIndex == 0)
                        {
                            if (TutorialManager.instance.m_FoorStepInStep == 0)
                            {
                                if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
                                {
                                    TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
                                }
                                TutorialManager.instance.m_FoorStepInStep = 1;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                                SetChangeStep_2Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                            else if (TutorialManager.instance.m_FoorStepInStep == 3)
                            {
                                if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
                                {
                                    TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
                                }
                                TutorialManager.instance.m_FoorStepInStep++;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                                SetChangeStep_2Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                            else if (TutorialManager.instance.m_FoorStepInStep == 7)
                            {
                                if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
                                {
                                    TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
                                }
                                TutorialManager.instance.m_FoorStepInStep++;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
                                SetChangeStep_2Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                        }
                        break;
                    // Floor 3 moves 0 to 1 with UIBUTTON for the boss button and 2 to 3 with eNONE
                    // for the release step.
                    case 3:
                        if (StepIndex == 0)
                        {
                            if (TutorialManager.instance.m_FoorStepInStep == 0)
                            {
                                TutorialManager.instance.m_FoorStepInStep++;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                                SetChangeStep_3Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                            else if (TutorialManager.instance.m_FoorStepInStep == 2)
                            {
                                TutorialManager.instance.m_FoorStepInStep++;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
                                SetChangeStep_3Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                        }
                        break;
                    // Floor 5 talks at inner steps 0 and 2 lead to button steps 1 and 3 with
                    // UIBUTTON; the talk at 4 leads to release with eNONE.
                    case 5:
                        if (StepIndex == 0)
                        {
                            if (TutorialManager.instance.m_FoorStepInStep == 0)
                            {
                                TutorialManager.instance.m_FoorStepInStep += 1;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                                SetChangeStep_5Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                            else if (TutorialManager.instance.m_FoorStepInStep == 2)
                            {
                                TutorialManager.instance.m_FoorStepInStep += 1;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                                SetChangeStep_5Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                            else if (TutorialManager.instance.m_FoorStepInStep == 4)
                            {
                                TutorialManager.instance.m_FoorStepInStep++;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
                                SetChangeStep_5Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                        }
                        break;
                    case 7:

                        // Floor 7 advances only from inner steps 0 and 4; steps 1 to 3 are button
                        // steps moved on by CheckComplete_Button(7).
                        if (StepIndex == 0)
                        {
                            if (TutorialManager.instance.m_FoorStepInStep == 0)
                            {
                                TutorialManager.instance.m_FoorStepInStep++;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                                SetChangeStep_7Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                            else if (TutorialManager.instance.m_FoorStepInStep == 4) // 완료
                            {
                                TutorialManager.instance.m_FoorStepInStep++;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
                                SetChangeStep_7Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                        }
                        break;
                    case 9:
                        // Floor 9 sets no type for inner steps 0 and 2 because
                        // SetChangeStep_9Floor sets UIBUTTON itself in branches 1 and 3.
                        if (StepIndex == 0)
                        {
                            if (TutorialManager.instance.m_FoorStepInStep == 0 || TutorialManager.instance.m_FoorStepInStep == 2)
                            {
                                TutorialManager.instance.m_FoorStepInStep++;
                                SetChangeStep_9Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                            else if (TutorialManager.instance.m_FoorStepInStep == 4)
                            {
                                TutorialManager.instance.m_FoorStepInStep++;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
                                SetChangeStep_9Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                        }
                        break;
                    case 10:

                        // Floor 10 talks at inner steps 0 and 2 lead to the two shop button steps;
                        // 4 leads to release.
                        if (StepIndex == 0)
                        {
                            if (TutorialManager.instance.m_FoorStepInStep == 0 || TutorialManager.instance.m_FoorStepInStep == 2)
                            {
                                TutorialManager.instance.m_FoorStepInStep++;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.UIBUTTON;
                                SetChangeStep_10Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                            else if (TutorialManager.instance.m_FoorStepInStep == 4)
                            {
                                TutorialManager.instance.m_FoorStepInStep++;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
                                SetChangeStep_10Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                        }
                        break;
                    case 16:
                        // Floor 16 drives SetChangeStep_31Floor. That method opens a talk only at
                        // inner step 0, so moving 0 to 1 reaches the rebirth menu button step.
                        if (StepIndex == 0)
                        {
                            if (TutorialManager.instance.m_FoorStepInStep == 0 || TutorialManager.instance.m_FoorStepInStep == 2)
                            {
                                TutorialManager.instance.m_FoorStepInStep++;
                                SetChangeStep_31Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                            else if (TutorialManager.instance.m_FoorStepInStep == 4)
                            {
                                TutorialManager.instance.m_FoorStepInStep++;
                                TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.eNONE;
                                SetChangeStep_31Floor(TutorialManager.instance.m_TutoriaStep);
                            }
                        }
                        break;
                    default:
                        break;
                }
            });
    }
    /// <summary>
    /// Entry of the floor 1 beginner tutorial: sets m_Process_Flag so the start checks stay idle
    /// during the talk, pauses, opens the first talk (key 10 for a first-run player at step 0 with
    /// inner step 0) and locks the skill buttons. VariableInit clears m_Process_Flag again when
    /// step 2 begins.
    /// </summary>
    public void SetTutoiale_1Floor_Lavel_0()
    {
        TutorialManager.instance.m_Process_Flag = true;
        TutorialManager.instance.m_TutorialFlag_Proc = true;
        TutorialManager.instance.SetInGameProc_Pause(true);
        SetTalkEvEnt(TutorialManager.instance.m_TutoriaStep);

        // Skill Button 버튼들은 모두 terminate 처리
        for (int i = 0; i < skillbutton.Length; i++)
        {
            // All four skill buttons are shown as locked and blocked here; the start-check methods
            // later unlock only the first two.
            skillbutton[i].m_goLock.SetActive(true);
            skillbutton[i].SetBlock(true);
        }
    }
    /// <summary>
    /// Opens the talk for the current top-level step by passing m_TutoriaStep to SetTalkEvEnt as
    /// StepIndex; the key and the callback branch both use that value.
    /// </summary>
    public void SetTutoiale_1Floor_Talk(int idx)
    {
        SetTalkEvEnt(TutorialManager.instance.m_TutoriaStep);
    }
    /// <summary>
    /// Sets the kill target for the current floor and step, then releases the pause so the player
    /// can fight. Floor 1 step 1 also closes the talk that introduced it and uses 9; floor 1 step 3
    /// and floor 2 step 3 use 15; floor 2 step 0 uses 3 only while the inner step is 0.
    /// </summary>
    public void SetTutoiale_1Floor_NpcKill(int idx)
    {
        switch (PlayerManager.instance.playerInfoList[0].m_CurFloor)
        {
            case 1:
                switch (idx)
                {
                    case 1:
                        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
                        this.m_CompleteFlag_Number = 9;
                        break;
                    case 3:
                        this.m_CompleteFlag_Number = FLOOR1_STEP3_NPCKILL_COUNT;
                        break;
                }
                break;
            case 2:
                switch (idx)
                {
                    case 0:
                        if (TutorialManager.instance.m_FoorStepInStep == 0)
                        {
                            this.m_CompleteFlag_Number = FLOOR2_STEP0_NPCKILL_COUNT;
                        }
                        break;
                    case 3:
                        this.m_CompleteFlag_Number = FLOOR1_STEP3_NPCKILL_COUNT;
                        break;
                }
                break;
        }
        // The pause is released on every path, including a floor or step with no case above, which
        // leaves the target at the 0 VariableInit set; CheckComplete_NpcKill then sees a count of
        // 0 as already meeting it.
        TutorialManager.instance.m_TutorialFlag_Proc = false;
        TutorialManager.instance.SetInGameProc_Pause(false);

    }
    /// <summary>
    /// Step 2 of floor 1: closes the talk, shows the in-game button bar and keeps the four skill
    /// buttons locked while unpausing. VariableInit has just cleared m_Process_Flag, so the next
    /// CheckStartTutoiale_1Floor_SkillButton call unlocks two buttons and points at the first.
    /// </summary>
    public void SetTutoiale_1Floor_SkillButton(int buttonIdx)
    {
        // Skill 튜토리얼 talk이벤트 삭제, 스킬버튼세팅
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
        InGameManager.instance.m_uiIngameButtons.gameObject.SetActive(true);

        // 나머지 버튼 비활성화
        for (int i = 0; i < 4; i++)
        {
            skillbutton[i].m_goLock.SetActive(true);
            skillbutton[i].SetBlock(true);
        }
        TutorialManager.instance.m_TutorialFlag_Proc = false;
        TutorialManager.instance.SetInGameProc_Pause(false);
    }
    /// <summary>
    /// One-shot guard: acts only while m_Process_Flag is false and then sets it, so repeated calls
    /// within a step do nothing until VariableInit clears the flag on the next step change. It
    /// unlocks skill buttons 0 and 1, places the effect on button 0 and calls
    /// SetInGameProc_Pause(true).
    /// </summary>
    public void CheckStartTutoiale_1Floor_SkillButton()
    {
        if (TutorialManager.instance.m_Process_Flag == false)
        {

            for (int i = 0; i < 2; i++)
            {
                // 그 중 인게임에서 사용가능한 버튼만 재활성화 (초반 기본만들어진데이터 의 경우 파이어볼,파워베슬 두종류만 재사용 가능)
                skillbutton[i].m_goLock.SetActive(false);
                skillbutton[i].SetBlock(false);
            }

            // The effect is reparented before its localPosition is set because the copied position
            // is in the parent's space; it lands on button 0 only once both share that parent.
            TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = skillbutton[0].transform.parent;
            TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = skillbutton[0].transform.localPosition;
            TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);



            TutorialManager.instance.m_TutorialFlag_Proc = true;
            TutorialManager.instance.SetInGameProc_Pause(true);
            TutorialManager.instance.m_Process_Flag = true;
        }
    }
    /// <summary>
    /// Builds the highlight for button steps on floors 2, 3 and 5. Pattern: hide the target, add a
    /// UIPanel with depth 98 and keep it in m_TutoPanel, show m_Tuto_uiPanel, move
    /// m_Tuto_Effect_Obj to the target's parent and local position, and show the target again.
    /// CheckComplete_Button later destroys m_TutoPanel and hides m_Tuto_uiPanel; floors without a
    /// case here do nothing.
    /// </summary>
    public void SetTutorial_1Floor_Button(int idx)
    {
        switch (PlayerManager.instance.playerInfoList[0].m_CurFloor)
        {
            case 2:
                UnityEngine.Transform tr;
                if (TutorialManager.instance.m_FoorStepInStep == 1)// 인벤 메뉴 버튼 제어
                {
                    InGameManager.instance.m_uiIngameMenu.gameObject.SetActive(true);
                    // The inventory button is off while its UIPanel is added and comes back
                    // through SetIngameMenu, which shows only the inventory button of the five it
                    // controls.
                    InGameManager.instance.m_uiIngameMenu.btInven.gameObject.SetActive(false);
                    // 인벤토리 버튼 임시 Panel UI 적용
                    TutorialManager.instance.m_TutoPanel = InGameManager.instance.m_uiIngameMenu.btInven.gameObject.AddComponent<UIPanel>();
                    // Depth 98 orders this panel above panels of lower depth, lifting the button
                    // over the other UI while the tutorial covers the rest.
                    TutorialManager.instance.m_TutoPanel.depth = 98;
                    this.SetIngameMenu(true, false, false, false, false, false);

                    TutorialManager.instance.m_Tuto_uiPanel.SetActive(true);
                    tr = InGameManager.instance.m_uiIngameMenu.btInven.transform;

                    TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = tr.parent;
                    TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = tr.localPosition;
                    if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
                    {
                        TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
                    }

                }
                else if (TutorialManager.instance.m_FoorStepInStep == 2 || TutorialManager.instance.m_FoorStepInStep == 5)// 무기 또는 방어구  메뉴버튼 제어
                {
                    // Uses the first slot whose item is non-null, records it in m_buttons_idx and
                    // highlights that slot's upgrade button; the return stops after that slot.
                    // With no item in any slot nothing is highlighted and m_Tuto_uiPanel stays as
                    // it was.
                    for (int i = 0; i < TutorialManager.instance.m_uiInventoryitems.contents.Count; i++)
                    {
                        if (TutorialManager.instance.m_uiInventoryitems.contents[i].item != null)
                        {
                            this.m_buttons_idx = i;
                            TutorialManager.instance.m_uiInventoryitems.contents[i].m_btUpgrade.gameObject.SetActive(false);
                            // 인벤토리 강화버튼 임시 Panel UI 적용
                            TutorialManager.instance.m_TutoPanel = TutorialManager.instance.m_uiInventoryitems.contents[i].m_btUpgrade.gameObject.AddComponent<UIPanel>();
                            TutorialManager.instance.m_TutoPanel.depth = 98;

                            TutorialManager.instance.m_Tuto_uiPanel.SetActive(true);
                            tr = TutorialManager.instance.m_uiInventoryitems.contents[i].m_btUpgrade.gameObject.transform;

                            // 강화 버튼 Tuto UI Effect 조정
                            TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = tr.parent;
                            TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = tr.localPosition;
                            TutorialManager.instance.m_uiInventoryitems.contents[i].m_btUpgrade.gameObject.SetActive(true);
                            if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
                            {
                                TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
                            }

                            return;

                        }


                    }


                }
                else if (TutorialManager.instance.m_FoorStepInStep == 4)// 방어구 버튼 제어
                {
                    // The UIPanel goes on the parent of m_goBlock_Defence, and the effect is
                    // placed at that parent's own local position inside its parent.
                    TutorialManager.instance.m_uiInventoryitems.m_goBlock_Defence.transform.parent.gameObject.SetActive(false);
                    // 인벤토리 방어구 버튼 임시 Panel UI 적용
                    TutorialManager.instance.m_TutoPanel = TutorialManager.instance.m_uiInventoryitems.m_goBlock_Defence.transform.parent.gameObject.AddComponent<UIPanel>();
                    TutorialManager.instance.m_TutoPanel.depth = 98;

                    TutorialManager.instance.m_Tuto_uiPanel.SetActive(true);
                    tr = TutorialManager.instance.m_TutoPanel.gameObject.transform;
                    // 강화 버튼 Tuto UI Effect 조정
                    TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = tr.parent;
                    TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = tr.localPosition;
                    if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
                    {
                        TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
                    }
                    TutorialManager.instance.m_uiInventoryitems.m_goBlock_Defence.transform.parent.gameObject.SetActive(true);
                }
                else if (TutorialManager.instance.m_FoorStepInStep == 6)// 셋트 효과 설명
                {
                    // The .gameObject access needs a child named Sp_BgBack under the inventory
                    // object; the panel goes on that background while the effect is aligned to
                    // Sp_Background.
                    GameObject spbg = TutorialManager.instance.m_uiInventoryitems.transform.Find("Sp_BgBack").gameObject;
                    spbg.SetActive(false);

                    TutorialManager.instance.m_Tuto_uiPanel.SetActive(true);

                    TutorialManager.instance.m_TutoPanel = spbg.AddComponent<UIPanel>();
                    TutorialManager.instance.m_TutoPanel.depth = 98;

                    spbg.SetActive(true);
                    tr = TutorialManager.instance.m_uiInventoryitems.transform.Find("Sp_Background").transform;
                    TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = tr.parent;
                    // Vector3 is a struct, so NewPos is a copy and changing its x does not move
                    // Sp_Background. The effect sits 200 units left of it: an x of 50 becomes
                    // -150.
                    UnityEngine.Vector3 NewPos = new Vector3(0, 0, 0);
                    NewPos = tr.localPosition;
                    NewPos.x = tr.localPosition.x - 200;
                    TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = NewPos;
                    if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
                    {
                        TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
                    }
                }
                break;

            case 3:
                if (TutorialManager.instance.m_FoorStepInStep == 1) // 보스버튼 제어
                {
                    // The boss button is turned off around AddComponent and on again at the end,
                    // the same off-then-on pattern SetGameObj_Button uses.
                    InGameManager.instance.m_uiInGameInfo.SetBossButtonActive(false);

                    TutorialManager.instance.m_TutoPanel = InGameManager.instance.m_uiInGameInfo.m_spBoss.gameObject.AddComponent<UIPanel>();
                    TutorialManager.instance.m_TutoPanel.depth = 98;

                    TutorialManager.instance.m_Tuto_uiPanel.SetActive(true);
                    tr = InGameManager.instance.m_uiInGameInfo.m_spBoss.transform;
                    TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = tr.parent;
                    TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = tr.localPosition;
                    if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
                    {
                        TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
                    }
                    InGameManager.instance.m_uiInGameInfo.SetBossButtonActive(true);
                }
                break;
            case 5:
                if (TutorialManager.instance.m_FoorStepInStep == 1) // 스킬 메뉴버튼 제어
                {
                    InGameManager.instance.m_uiIngameMenu.btSkill.gameObject.SetActive(false);
                    // 보유 스킬버튼 임시 Panel UI 적용
                    TutorialManager.instance.m_TutoPanel = InGameManager.instance.m_uiIngameMenu.btSkill.gameObject.AddComponent<UIPanel>();
                    TutorialManager.instance.m_TutoPanel.depth = 98;

                    this.SetIngameMenu(true, true, false, false, false, false);
                }
                // This is a second if, not an else if; the shared tail below reads the m_TutoPanel
                // set by whichever of inner steps 1 and 3 ran.
                if (TutorialManager.instance.m_FoorStepInStep == 3)// 스킬 레벨업 메뉴버튼 제어
                {
                    // The level-up button of the first skill property (index 0) is the one
                    // highlighted.
                    InGameManager.instance.m_uiSkill.m_properties[0].btPlus.gameObject.SetActive(false);
                    // 스킬 레벨업버튼 임시 Panel UI 적용
                    TutorialManager.instance.m_TutoPanel = InGameManager.instance.m_uiSkill.m_properties[0].btPlus.gameObject.AddComponent<UIPanel>();
                    TutorialManager.instance.m_TutoPanel.depth = 98;
                    InGameManager.instance.m_uiSkill.m_properties[0].btPlus.gameObject.SetActive(true);
                }
                // Shared tail for floor 5: shows the cover panel and moves the effect onto the
                // panel just added.
                TutorialManager.instance.m_Tuto_uiPanel.SetActive(true);

                tr = TutorialManager.instance.m_TutoPanel.transform;
                TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = tr.parent;
                TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = tr.localPosition;
                if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
                {
                    TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
                }
                break;

            default:
                break;
        }

    }
    /// <summary>
    /// Highlights, by inner step, the pet menu button (1), the summon equip button (2) or the
    /// summon info back button (3), each through SetGameObj_Button.
    /// </summary>
    public void SetTutoiale_7Floor_Button(int idx)
    {
        if (TutorialManager.instance.m_FoorStepInStep == 1)// 펫 메뉴버튼 제어
        {

            SetGameObj_Button(InGameManager.instance.m_uiIngameMenu.btPet.gameObject);

        }
        else if (TutorialManager.instance.m_FoorStepInStep == 2)// 장착/해지 버튼 메뉴버튼 제어
        {
            SetGameObj_Button(InGameManager.instance.m_uiSummon.m_SummonInfo.m_btSummonEquip.gameObject);

        }
        else if (TutorialManager.instance.m_FoorStepInStep == 3)// 펫 윈도우 x버튼 메뉴버튼 제어
        {
            UnityEngine.Transform tr;
            tr = InGameManager.instance.m_uiSummon.m_SummonInfo.m_backButton.transform;
            SetGameObj_Button(tr.gameObject);
            UnityEngine.Vector3 Posit = new Vector3(0, 0, 0);
            Posit = tr.localPosition;
            // The effect's local position is set to the back button's own local position under the
            // parent SetGameObj_Button gave it.
            TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = Posit;
        }
    }
    /// <summary>
    /// Potion steps: inner step 1 activates the potion bar and targets button 1, inner step 3
    /// targets button 2. Only the active-effect animation at the same index is turned on and played
    /// and the others are turned off, so the animation and the highlight mark the same button.
    /// </summary>
    public void SetTutoiale_9Floor_Button(int idx)
    {
        if (TutorialManager.instance.m_FoorStepInStep == 1)// 즉시채우기 중 체력 버튼 메뉴버튼 제어
        {
            InGameManager.instance.m_uiPotionButtons.SetActive(true);

            for (int i = 0; i < InGameManager.instance.m_uiPotionButtons.m_ActiveEffectAnims.Length; i++)
            {
                // Active 이펙트가 붙어있는 btn2 버튼만 동작하도록 처리
                if (i == 1)
                {
                    InGameManager.instance.m_uiPotionButtons.m_ActiveEffectAnims[i].gameObject.SetActive(true);
                    InGameManager.instance.m_uiPotionButtons.m_ActiveEffectAnims[i].Play();
                }
                else
                    InGameManager.instance.m_uiPotionButtons.m_ActiveEffectAnims[i].gameObject.SetActive(false);
            }
            SetGameObj_Button(InGameManager.instance.m_uiPotionButtons.m_uiButtons[1].gameObject);

        }
        else if (TutorialManager.instance.m_FoorStepInStep == 3)// 즉시채우기 중 마나 버튼 메뉴버튼 제어
        {
            for (int i = 0; i < InGameManager.instance.m_uiPotionButtons.m_ActiveEffectAnims.Length; i++)
            {
                // Active 이펙트가 붙어있는 btn3 버튼만 동작하도록 처리
                if (i == 2)
                {
                    InGameManager.instance.m_uiPotionButtons.m_ActiveEffectAnims[i].gameObject.SetActive(true);
                    InGameManager.instance.m_uiPotionButtons.m_ActiveEffectAnims[i].Play();
                }
                else
                    InGameManager.instance.m_uiPotionButtons.m_ActiveEffectAnims[i].gameObject.SetActive(false);
            }
            SetGameObj_Button(InGameManager.instance.m_uiPotionButtons.m_uiButtons[2].gameObject);

        }
    }
    /// <summary>
    /// Shop steps: inner step 1 targets the shop menu button, inner step 3 the tab at index 2,
    /// which needs m_btTabs to hold at least three entries.
    /// </summary>
    public void SetTutoiale_10Floor_Button(int idx)
    {
        if (TutorialManager.instance.m_FoorStepInStep == 1)// 상점 메뉴버튼 제어
        {
            SetGameObj_Button(InGameManager.instance.m_uiIngameMenu.btShop.gameObject);
        }
        else if (TutorialManager.instance.m_FoorStepInStep == 3)// 상점 메뉴버튼 제어
        {
            SetGameObj_Button(InGameManager.instance.m_uiShop.m_btTabs[2].gameObject);
        }
    }
    /// <summary>
    /// Rebirth steps: inner step 1 targets the rebirth menu button, inner step 2 the start button
    /// inside the rebirth window.
    /// </summary>
    public void SetTutoiale_31Floor_Button(int idx)
    {
        if (TutorialManager.instance.m_FoorStepInStep == 1)// 환생 메뉴 제어
        {
            SetGameObj_Button(InGameManager.instance.m_uiIngameMenu.btRebirth.gameObject);
        }
        else if (TutorialManager.instance.m_FoorStepInStep == 2)// 환생창 안에서 환생 시작 
        {
            SetGameObj_Button(InGameManager.instance.m_uiRebirth.btRebirth.gameObject);
        }
    }
    /// <summary>
    /// Shop steps for the one-rebirth floor 1 sequence: inner step 1 targets the shop menu button,
    /// inner step 3 a stat item buy button.
    /// </summary>
    public void SetTutoiale_1_1Floor_Button(int idx)
    {
        if (TutorialManager.instance.m_FoorStepInStep == 1)// 상점 메뉴버튼 제어
        {
            SetGameObj_Button(InGameManager.instance.m_uiIngameMenu.btShop.gameObject);
        }
        else if (TutorialManager.instance.m_FoorStepInStep == 3)// 상점 메뉴버튼 제어
        {
            // The first stat item's buy button. The stat item list must have at least one entry.
            SetGameObj_Button(InGameManager.instance.m_uiShop.m_ShopContents[UI_Shop.eSTATE.STAT_ITEM][0].m_btBuy.gameObject);
        }
    }
    /// <summary>
    /// Unlike SetGameObj_Button, this adds no UIPanel and leaves m_Tuto_uiPanel and the effect's
    /// scale as they are; it only shows the PVP request button and moves the effect onto it.
    /// </summary>
    public void SetTutoiale_1_29Floor_Button(int idx)
    {
        if (TutorialManager.instance.m_FoorStepInStep == 1)// pvp 버튼 제어
        {
            InGameManager.instance.m_uiIngameMenu.m_btPvpReq.gameObject.SetActive(true);
            UnityEngine.Transform tr;
            tr = InGameManager.instance.m_uiIngameMenu.m_btPvpReq.transform;
            TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = tr.parent;
            TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = tr.localPosition;
            if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
            {
                TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
            }
        }
    }
    /// <summary>
    /// After SetGameObj_Button places the effect on the target, its x is pushed 75 units right of
    /// the target's local x, for example 120 becomes 195, with y and z taken from the target.
    /// </summary>
    public void SetTutoiale_2_3Floor_Button(int idx)
    {
        if (TutorialManager.instance.m_FoorStepInStep == 1)// 포인터숨김 버튼 좌 이동 제어
        {
            SetGameObj_Button(InGameManager.instance.m_uiMenu.m_btShow.gameObject);
            UnityEngine.Transform tr;
            tr = InGameManager.instance.m_uiMenu.m_btShow.transform;
            UnityEngine.Vector3 Posit = new Vector3(0, 0, 0);
            Posit = tr.localPosition;
            Posit.x = tr.localPosition.x + 75;
            TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = Posit;
        }
        else if (TutorialManager.instance.m_FoorStepInStep == 2)// 보직메뉴 선택
        {
            // The menu entry is looked up in m_uiMenuContents by the CHARACTER_SELECT key, so that
            // entry must exist in the collection.
            SetGameObj_Button(InGameManager.instance.m_uiMenu.m_uiMenuContents[UI_Menu.eSTATE.CHARACTER_SELECT].gameObject);
            UnityEngine.Transform tr;
            tr = InGameManager.instance.m_uiMenu.m_uiMenuContents[UI_Menu.eSTATE.CHARACTER_SELECT].transform;
            UnityEngine.Vector3 Posit = new Vector3(0, 0, 0);
            Posit = tr.localPosition;
            Posit.x = tr.localPosition.x + 75;
            TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = Posit;
        }

    }

    /// <summary>
    /// Shared highlight builder. The target is off while the UIPanel is added and on again right
    /// after, so it re-enables with the new panel attached, at depth 98 above panels of lower
    /// depth. The effect moves under the target's parent at the target's local position, and its
    /// local scale is reset to 1 because assigning transform.parent keeps world scale and would
    /// leave a scale adjusted to the old parent. m_TutoPanel keeps only the latest panel, the one
    /// CheckComplete_Button destroys.
    /// </summary>
    public void SetGameObj_Button(GameObject go)
    {
        go.SetActive(false);

        TutorialManager.instance.m_TutoPanel = go.AddComponent<UIPanel>();
        TutorialManager.instance.m_TutoPanel.depth = 98;

        TutorialManager.instance.m_TutoPanel.gameObject.SetActive(true);

        TutorialManager.instance.m_Tuto_uiPanel.SetActive(true);
        UnityEngine.Transform tr;
        tr = TutorialManager.instance.m_TutoPanel.transform;
        TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = tr.parent;
        TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = tr.localPosition;
        TutorialManager.instance.m_Tuto_Effect_Obj.transform.localScale = new Vector3(1, 1, 1);
        if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
        {
            TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
        }
    }
    /// <summary>
    /// Performs the same unlock of buttons 0 and 1, effect placement and pause as
    /// CheckStartTutoiale_1Floor_SkillButton under the same m_Process_Flag guard, so whichever of
    /// the two runs first in a step makes the other do nothing.
    /// </summary>
    public void CheckStartTutoiale_1Floor_Button()
    {
        if (TutorialManager.instance.m_Process_Flag == false)
        {
            // 나머지 버튼 재활성화
            for (int i = 0; i < 2; i++)
            {
                skillbutton[i].m_goLock.SetActive(false);
                skillbutton[i].SetBlock(false);
            }
            TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = skillbutton[0].transform.parent;
            TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = skillbutton[0].transform.localPosition;
            TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);

            TutorialManager.instance.m_TutorialFlag_Proc = true;
            TutorialManager.instance.SetInGameProc_Pause(true);
            TutorialManager.instance.m_Process_Flag = true;
        }
    }
    /// <summary>
    /// Completes a kill target once: m_Complete_Bool blocks later calls until VariableInit clears
    /// it on the next step change. When the count reaches the target, for example 9 of 9 on floor 1
    /// step 1, it pauses and opens the talk whose callback moves to the next step.
    /// </summary>
    public void CheckComplete_NpcKill()
    {
        if (TutorialManager.instance.m_Complete_Bool == true)
            return;

        // The comparison is >=, so extra kills beyond the target still complete the step; a target
        // of 0 is met by a count of 0.
        if (m_CompleteFlag_Count >= m_CompleteFlag_Number)
        {
            TutorialManager.instance.m_Complete_Bool = true;
            TutorialManager.instance.m_TutorialFlag_Proc = true;
            TutorialManager.instance.SetInGameProc_Pause(true);

            switch (PlayerManager.instance.playerInfoList[0].m_CurFloor)
            {
                case 1:
                    SetTalkEvEnt(TutorialManager.instance.m_TutoriaStep);
                    break;
                case 2:

                    if (TutorialManager.instance.m_FoorStepInStep == 0)
                    {
                        UnityEngine.Transform tr;
                        // Find looks up the path Bt_Gold/Sp_Icon under the top info object, and
                        // the .transform access needs it to exist. The effect points at that icon
                        // while the floor 2 talk plays.
                        tr = InGameManager.instance.m_uiInGameTopInfo.transform.Find("Bt_Gold/Sp_Icon").transform;
                        TutorialManager.instance.m_Tuto_Effect_Obj.transform.parent = tr.parent;
                        TutorialManager.instance.m_Tuto_Effect_Obj.transform.localPosition = tr.localPosition;
                        if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == false)
                        {
                            TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(true);
                        }
                        SetTalkEvEnt(TutorialManager.instance.m_TutoriaStep);
                    }
                    break;
                default:
                    break;
            }


        }
    }

    /// <summary>
    /// Runs only while m_CompleteTutoria and m_Complete_Bool are both false. It hides the effect,
    /// unpauses and moves floor 1 from step 2 to the second kill target at step 3; from any other
    /// step it sets 5, which SetChangeStep_1Floor does not handle.
    /// </summary>
    public void CheckComplete_SkillButton()
    {
        if (TutorialManager.instance.m_CompleteTutoria == false && TutorialManager.instance.m_Complete_Bool == false)
        {
            // m_Complete_Bool is set before the step change, and the VariableInit inside
            // SetChangeStep_1Floor clears it again for the new step.
            TutorialManager.instance.m_Complete_Bool = true;
            this.m_Complete_AniBool = false;
            TutorialManager.instance.m_TutorialFlag_Proc = false;
            TutorialManager.instance.SetInGameProc_Pause(false);
            if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
            {
                TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
            }

            if (TutorialManager.instance.m_TutoriaStep == 2)
            {
                TutorialManager.instance.m_TutoriaStep = 3;
                SetChangeStep_1Floor(TutorialManager.instance.m_TutoriaStep);
            }
            else
            {
                TutorialManager.instance.m_TutoriaStep = 5;
                SetChangeStep_1Floor(TutorialManager.instance.m_TutoriaStep);
            }
        }
    }
    /// <summary>
    /// Ends a button step for the given floor: hides the effect, hides m_Tuto_uiPanel, destroys the
    /// UIPanel added by the step builder and clears m_TutoPanel, then advances the inner step and
    /// re-enters that floor's SetChangeStep method. Floor 9 starts the Update timer instead of
    /// advancing, CurFloor 16 drives the SetChangeStep_31Floor sequence, and floors without a case
    /// do nothing.
    /// </summary>
    public void CheckComplete_Button(int CurFloor)
    {
        if (TutorialManager.instance.m_CompleteTutoria == false && TutorialManager.instance.m_Complete_Bool == false)
        {
            TutorialManager.instance.m_Complete_Bool = false;

            switch (CurFloor)
            {
                case 1:
                    // Only the one-rebirth sequence advances here on floor 1; the first-run floor
                    // 1 steps finish through the kill and skill button checks instead.
                    if (PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 1)
                    {
                        if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
                        {
                            TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
                        }
                        TutorialManager.instance.m_Tuto_uiPanel.SetActive(false);
                        // Object.Destroy removes only the UIPanel component, not the button's
                        // GameObject, and Unity performs the removal after the current update.
                        UnityEngine.Object.Destroy(TutorialManager.instance.m_TutoPanel);
                        TutorialManager.instance.m_TutoPanel = null;
                        TutorialManager.instance.m_FoorStepInStep++;
                        SetChangeStep_1_1Floor(TutorialManager.instance.m_TutoriaStep);
                    }
                    break;
                case 2:
                    // The effect is hidden here only when m_TutoriaStep is 0, which is the only
                    // step SetChangeStep_2Floor handles.
                    if (TutorialManager.instance.m_TutoriaStep == 0)
                    {
                        if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
                        {
                            TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
                        }
                    }

                    // Inner steps 1, 2, 4 and 5 are the steps that added a panel; step 6 tears
                    // down the same way in its own branch. The inner step is incremented after
                    // this in every case of floor 2.
                    if (TutorialManager.instance.m_FoorStepInStep == 1 || TutorialManager.instance.m_FoorStepInStep == 2 || TutorialManager.instance.m_FoorStepInStep == 4 || TutorialManager.instance.m_FoorStepInStep == 5)
                    {
                        TutorialManager.instance.m_Tuto_uiPanel.SetActive(false);
                        UnityEngine.Object.Destroy(TutorialManager.instance.m_TutoPanel);
                        TutorialManager.instance.m_TutoPanel = null;
                    }
                    else if (TutorialManager.instance.m_FoorStepInStep == 6)
                    {
                        TutorialManager.instance.m_Tuto_uiPanel.SetActive(false);
                        UnityEngine.Object.Destroy(TutorialManager.instance.m_TutoPanel);
                        TutorialManager.instance.m_TutoPanel = null;
                    }

                    TutorialManager.instance.m_FoorStepInStep++;
                    SetChangeStep_2Floor(TutorialManager.instance.m_TutoriaStep);
                    break;
                case 3:
                    if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
                    {
                        TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
                    }
                    // At inner step 1 the boss button step also unpauses before moving on to inner
                    // step 2.
                    if (TutorialManager.instance.m_FoorStepInStep == 1)
                    {
                        TutorialManager.instance.m_Tuto_uiPanel.SetActive(false);
                        UnityEngine.Object.Destroy(TutorialManager.instance.m_TutoPanel);
                        TutorialManager.instance.m_TutoPanel = null;
                        TutorialManager.instance.SetInGameProc_Pause(false);
                        TutorialManager.instance.m_TutorialFlag_Proc = false;
                    }
                    TutorialManager.instance.m_FoorStepInStep++;
                    SetChangeStep_3Floor(TutorialManager.instance.m_TutoriaStep);
                    break;
                case 5:
                    if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
                    {
                        TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
                    }

                    // Floor 5 button steps are inner steps 1 and 3; their panel is destroyed
                    // before the talk that follows each.
                    if (TutorialManager.instance.m_FoorStepInStep == 1 || TutorialManager.instance.m_FoorStepInStep == 3)
                    {
                        TutorialManager.instance.m_Tuto_uiPanel.SetActive(false);
                        UnityEngine.Object.Destroy(TutorialManager.instance.m_TutoPanel);
                        TutorialManager.instance.m_TutoPanel = null;
                    }

                    TutorialManager.instance.m_FoorStepInStep++;
                    SetChangeStep_5Floor(TutorialManager.instance.m_TutoriaStep);

                    break;
                case 7:
                    if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
                    {
                        TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
                    }
                    // Floor 7 button steps 1 to 3 each added a panel through SetGameObj_Button, so
                    // each is torn down before the step advances.
                    if (TutorialManager.instance.m_FoorStepInStep == 1 || TutorialManager.instance.m_FoorStepInStep == 2 || TutorialManager.instance.m_FoorStepInStep == 3)
                    {
                        TutorialManager.instance.m_Tuto_uiPanel.SetActive(false);
                        UnityEngine.Object.Destroy(TutorialManager.instance.m_TutoPanel);
                        TutorialManager.instance.m_TutoPanel = null;
                    }
                    TutorialManager.instance.m_FoorStepInStep++;
                    SetChangeStep_7Floor(TutorialManager.instance.m_TutoriaStep);
                    break;

                case 9:
                    if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
                    {
                        TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
                    }

                    // Floor 9 destroys the panel but leaves m_Tuto_uiPanel shown;
                    // SetChangeStep_9Floor hides it when the next talk starts.
                    UnityEngine.Object.Destroy(TutorialManager.instance.m_TutoPanel);
                    TutorialManager.instance.m_TutoPanel = null;
                    // Both branches unpause and start the five-second timer; the inner step is not
                    // advanced here, Update does that when the timer fires.
                    if (TutorialManager.instance.m_FoorStepInStep == 1)
                    {
                        TutorialManager.instance.SetInGameProc_Pause(false);
                        TutorialManager.instance.m_TutorialFlag_Proc = false;
                        m_TutorialStart_time = Time.time;
                    }
                    else
                    {
                        TutorialManager.instance.SetInGameProc_Pause(false);
                        TutorialManager.instance.m_TutorialFlag_Proc = false;
                        m_TutorialStart_time = Time.time;
                    }
                    break;

                case 10:
                    if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
                    {
                        TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
                    }

                    // Floor 10 tears down both shop button steps the same way and advances right
                    // away, with no timer.
                    TutorialManager.instance.m_Tuto_uiPanel.SetActive(false);
                    UnityEngine.Object.Destroy(TutorialManager.instance.m_TutoPanel);
                    TutorialManager.instance.m_TutoPanel = null;

                    TutorialManager.instance.m_FoorStepInStep++;
                    SetChangeStep_10Floor(TutorialManager.instance.m_TutoriaStep);
                    break;
                case 16:  // 16층 환생의서
                    if (TutorialManager.instance.m_Tuto_Effect_Obj.activeSelf == true)
                    {
                        TutorialManager.instance.m_Tuto_Effect_Obj.SetActive(false);
                    }
                    // The rebirth steps destroy the panel before hiding the cover panel; the order
                    // matters little since both run in the same call.
                    UnityEngine.Object.Destroy(TutorialManager.instance.m_TutoPanel);
                    TutorialManager.instance.m_TutoPanel = null;

                    TutorialManager.instance.m_Tuto_uiPanel.SetActive(false);

                    TutorialManager.instance.m_FoorStepInStep++;
                    SetChangeStep_31Floor(TutorialManager.instance.m_TutoriaStep);
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Shows or hides the inventory, skill, pet, shop and rebirth menu buttons from the first five
    /// flags; floor 2 passes only the inventory flag as true, floor 5 the inventory and skill
    /// flags.
    /// </summary>
    public void SetIngameMenu(bool BT_Inven, bool BT_Skill, bool BT_Pet, bool BT_Shop, bool BT_Rebirth, bool BT_Pvp)
    {
        InGameManager.instance.m_uiIngameMenu.btInven.gameObject.SetActive(BT_Inven);
        InGameManager.instance.m_uiIngameMenu.btSkill.gameObject.SetActive(BT_Skill);
        InGameManager.instance.m_uiIngameMenu.btPet.gameObject.SetActive(BT_Pet);
        InGameManager.instance.m_uiIngameMenu.btShop.gameObject.SetActive(BT_Shop);
        InGameManager.instance.m_uiIngameMenu.btRebirth.gameObject.SetActive(BT_Rebirth);

    }
}
