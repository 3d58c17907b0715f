using UnityEngine;
using ObteVex;

/// <summary>
/// The beginner's tutorial on the tower's floors. Holds the progress (the step on floor 1,
/// m_TutoriaStep, and the step within a floor's sequence, m_FoorStepInStep), the kind of the step
/// shown (m_TutorialStepType) and its flags, the highlight effect and overlay of the tutorial
/// screen (UI_Tutorial_1Floor), and the progress the server keeps. A floor's sequence starts when
/// the floor is played; the screens report the player's actions through Check_CompleteTutorial.
/// </summary>
public class TutorialManager : BaseManager
{
	/// <summary>
	/// Named steps of the floor-2 sequence: the step that waits for the defence tab.
	/// </summary>
	public static class eTutorialStep
	{
		public const int _10강화하기터치 = 4;
		public const int _11경로진행중지팝업 = 4;
	}

	private static TutorialManager m_Instance = null;

	public static TutorialManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(TutorialManager).Name).AddComponent<TutorialManager>();
				}
				else
				{
					m_Instance = new TutorialManager();
				}
			}
			return m_Instance;
		}
	}

	// The floor whose sequence the tutorial screen runs (0: none), and the kills counted at its
	// last look.
	private int m_nTutorialFloor;
	private long m_lLastKillCount;

	public eTUTORIALSTEP_TYPE m_TutorialType;
	public int m_TutoriaStep;
	public int m_FoorStepInStep;
	public eTUTORIAL_STEP m_TutorialStepType;

	public bool m_CompleteTutoria;
	public bool m_TutoriaStart;
	/// <summary>
	/// A tutorial talk or highlight holds the game.
	/// </summary>
	public bool m_TutorialFlag_Proc;
	/// <summary>
	/// The step's setup ran; cleared when the next step starts.
	/// </summary>
	public bool m_Process_Flag;
	/// <summary>
	/// The step was completed; cleared when the next step starts.
	/// </summary>
	public bool m_Complete_Bool;
	public float m_PrevTimeScale = 1.0f;

	public UI_Tutorial_1Floor m_tutorial_1;
	public GameObject m_Tuto_Effect_Obj;
	public GameObject m_Tuto_uiPanel;
	/// <summary>
	/// The panel that lifts the highlighted button over the overlay; destroyed when it is pressed.
	/// </summary>
	public UIPanel m_TutoPanel;

	public UI_InventoryItems m_uiInventoryitems
	{
		get { return SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InventoryItems) as UI_InventoryItems; }
	}

	/// <summary>
	/// Holds (true) or frees the battle while a tutorial talk or highlight is up; time runs on.
	/// </summary>
	public void SetInGameProc_Pause(bool bPause)
	{
		InGameManager.instance.m_bPauseAll = bPause;
	}

	/// <summary>
	/// The player did what the step shown asks for: a kill, a skill, the highlighted button, or
	/// the moment for the step's talk.
	/// </summary>
	public void Check_CompleteTutorial(int nCurFloor)
	{
		if (m_CompleteTutoria || m_tutorial_1 == null)
			return;

		switch (m_TutorialStepType)
		{
			case eTUTORIAL_STEP.NPCKILL:
				m_tutorial_1.m_CompleteFlag_Count++;
				m_tutorial_1.CheckComplete_NpcKill();
				break;
			case eTUTORIAL_STEP.SKILLBUTTON:
				m_tutorial_1.CheckComplete_SkillButton();
				break;
			case eTUTORIAL_STEP.UIBUTTON:
				m_tutorial_1.CheckComplete_Button(nCurFloor);
				break;
			case eTUTORIAL_STEP.TALK:
				m_TutorialFlag_Proc = true;
				SetInGameProc_Pause(true);
				m_tutorial_1.SetTalkEvEnt(m_TutoriaStep);
				break;
		}
	}

	public void SetMyTutorialByServer(int nTutorialType, int nTutorialStep, bool bComplete)
	{
		m_TutorialType = (eTUTORIALSTEP_TYPE)nTutorialType;
		m_TutoriaStep = nTutorialStep;
		m_CompleteTutoria = bComplete;
	}

	public void SetSkipMyTutorial(bool bSkip)
	{
		m_CompleteTutoria = bSkip;
	}

	/// <summary>
	/// Every tutorial is done: the tutorial screen, its talk and its hold on the game go.
	/// </summary>
	public void SetAllTutoialComplete()
	{
		m_CompleteTutoria = true;
		EndFloorTutorial();
	}

	private void EndFloorTutorial()
	{
		if (m_tutorial_1 != null)
		{
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Tutorial_1Floor);
			// The skill buttons that the sequence locked (SetBlock and the lock sprite) open again.
			for (int i = 0; PlayerManager.instance.m_inGameButtons != null && i < PlayerManager.instance.m_inGameButtons.m_ButtonGroup.Skills.Length; i++)
			{
				UI_InGameButton skillButton = PlayerManager.instance.m_inGameButtons.m_ButtonGroup.Skills[i].GetComponent<UI_InGameButton>();
				skillButton.m_goLock.SetActive(false);
				skillButton.SetBlock(false);
			}
		}
		if (m_TutoPanel != null)
			Destroy(m_TutoPanel);
		if (m_Tuto_Effect_Obj != null)
			Destroy(m_Tuto_Effect_Obj);

		if (m_TutorialFlag_Proc)
			SetInGameProc_Pause(false);

		m_tutorial_1 = null;
		m_TutoPanel = null;
		m_Tuto_Effect_Obj = null;
		m_Tuto_uiPanel = null;
		m_TutoriaStart = false;
		m_TutorialFlag_Proc = false;
		m_TutorialStepType = eTUTORIAL_STEP.eNONE;
		m_nTutorialFloor = 0;
	}

	/// <summary>
	/// Starts the sequence of the floor being played, ends it when the floor is left, counts the
	/// kills of a kill step, and opens a skill step's skills.
	/// </summary>
	private void Update()
	{
		if (m_CompleteTutoria || MainManager.instance == null || MainManager.instance.currentFlow != eMAIN_FLOW.eINGAME ||
			SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_CHAPTER ||
			PlayerManager.instance.playerInfoList.Count == 0)
		{
			if (m_tutorial_1 != null)
				EndFloorTutorial();
			// Back on the floor later, its sequence starts again.
			m_nTutorialFloor = 0;
			return;
		}

		PlayerInfo playerInfo = PlayerManager.instance.playerInfoList[0];
		if (m_tutorial_1 != null && playerInfo.m_CurFloor != m_nTutorialFloor)
			EndFloorTutorial();
		// Floor 1's sequence is over once its closing talk has brought it to its last step.
		if (m_tutorial_1 != null && playerInfo.m_MaxRebirthTimes == 0 && playerInfo.m_CurFloor == 1 && m_TutoriaStep >= UI_Tutorial_1Floor.FLOOR1_STEP_COUNT)
			EndFloorTutorial();

		if (m_tutorial_1 == null)
		{
			if (InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY && m_nTutorialFloor != playerInfo.m_CurFloor)
				StartFloorTutorial(playerInfo);
			return;
		}

		if (m_TutorialStepType == eTUTORIAL_STEP.NPCKILL)
		{
			while (m_lLastKillCount < playerInfo.m_KillMonsterCount && m_tutorial_1 != null && m_TutorialStepType == eTUTORIAL_STEP.NPCKILL)
			{
				m_lLastKillCount++;
				Check_CompleteTutorial(playerInfo.m_CurFloor);
			}
		}
		else if (m_TutorialStepType == eTUTORIAL_STEP.SKILLBUTTON)
		{
			m_tutorial_1.CheckStartTutoiale_1Floor_SkillButton();
		}
		m_lLastKillCount = playerInfo.m_KillMonsterCount;
	}

	/// <summary>
	/// The floors with a sequence: 1, 2, 3, 5, 7, 9, 10 and 16 (the rebirth book) before the first
	/// rebirth, floor 1 after it. Floor 1 goes on from the step the server kept. A talk step's
	/// talk is the group of its floor and steps (UI_Tutorial_1Floor.SetTalkEvEnt).
	/// </summary>
	private void StartFloorTutorial(PlayerInfo playerInfo)
	{
		int nFloor = playerInfo.m_CurFloor;
		int nStep = m_TutoriaStep;
		m_nTutorialFloor = nFloor;

		if (playerInfo.m_MaxRebirthTimes == 0)
		{
			switch (nFloor)
			{
				case 1:
					if (m_TutoriaStep >= UI_Tutorial_1Floor.FLOOR1_STEP_COUNT)
						return;
					break;
				case 2: case 3: case 5: case 7: case 9: case 10: case 16:
					nStep = 0;
					break;
				default:
					return;
			}
		}
		else if (playerInfo.m_MaxRebirthTimes == 1 && nFloor == 1)
		{
			nStep = 0;
		}
		else
		{
			return;
		}

		// A sequence opens with its floor's talk (group floor * 10 + step, 320 after the rebirth);
		// a floor whose talk the table lacks has none and keeps the step the player reached.
		uint unTalkGroup = playerInfo.m_MaxRebirthTimes == 0 ? (uint)(nFloor * 10 + nStep) : 320u;
		if (TalkManager.instance.DicTalkDatasByGroupIndex.ContainsKey(unTalkGroup) == false)
			return;
		m_TutoriaStep = nStep;

		m_tutorial_1 = (UI_Tutorial_1Floor)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Tutorial_1Floor);
		m_Tuto_Effect_Obj = m_tutorial_1.transform.Find("FX_Tutorial").gameObject;
		m_Tuto_Effect_Obj.SetActive(false);
		m_Tuto_uiPanel = m_tutorial_1.transform.Find("UI_Panel").gameObject;
		m_Tuto_uiPanel.SetActive(false);
		m_TutoriaStart = true;
		m_lLastKillCount = playerInfo.m_KillMonsterCount;

		if (playerInfo.m_MaxRebirthTimes == 1)
		{
			m_tutorial_1.SetChangeStep_1_1Floor(m_TutoriaStep);
			return;
		}

		switch (nFloor)
		{
			case 1: m_tutorial_1.SetChangeStep_1Floor(m_TutoriaStep); break;
			case 2: m_tutorial_1.SetChangeStep_2Floor(m_TutoriaStep); break;
			case 3: m_tutorial_1.SetChangeStep_3Floor(m_TutoriaStep); break;
			case 5: m_tutorial_1.SetChangeStep_5Floor(m_TutoriaStep); break;
			case 7: m_tutorial_1.SetChangeStep_7Floor(m_TutoriaStep); break;
			case 9: m_tutorial_1.SetChangeStep_9Floor(m_TutoriaStep); break;
			case 10: m_tutorial_1.SetChangeStep_10Floor(m_TutoriaStep); break;
			case 16: m_tutorial_1.SetChangeStep_31Floor(m_TutoriaStep); break;
		}
	}
}
