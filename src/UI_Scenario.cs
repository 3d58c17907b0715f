using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scenario (story) list: one row a scenario, and for the one picked its story and the step it
/// is at. A new scenario starts with its opening talk and is then opened on the server; an open
/// one is played (its stage's lobby opens); a cleared one gives its reward after its closing talk.
/// </summary>
public class UI_Scenario : BaseScene
{
	UIGrid			m_Grid;
	GameObject		m_goContentOriginal;
	UILabel			m_lbTitle;
	UILabel			m_lbStory;
	UIButton		m_btOk;
	UILabel			m_lbOk;
	UI_QuestContent	m_QuestContent;

	List<UI_QuestBook_Content>	m_Contents = new List<UI_QuestBook_Content>();
	ScenarioData				m_SelectedScenario;

	void Awake()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
		UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

		// The list has been seen: the lobby's mark goes off.
		QuestManager.instance.SetScenarioNewMark(false);

		m_QuestContent = gameObject.AddComponent<UI_QuestContent>();

		m_lbTitle = transform.Find("Sp_Right/UI_MissionInfo/Lb_Title").GetComponent<UILabel>();
		m_lbStory = transform.Find("Sp_Right/UI_MissionInfo/Lb_Story").GetComponent<UILabel>();
		m_btOk = transform.Find("Sp_Right/Bt_Ok").GetComponent<UIButton>();
		m_lbOk = transform.Find("Sp_Right/Bt_Ok/Label").GetComponent<UILabel>();
		EventDelegate.Set(m_btOk.onClick, ClickOk);

		m_Grid = transform.Find("UI_List/Grid").GetComponent<UIGrid>();
		// The row in the prefab is only a pattern: it stays hidden and each scenario gets a copy.
		m_goContentOriginal = m_Grid.transform.Find("UI_Content").gameObject;
		m_goContentOriginal.SetActive(false);

		List<ScenarioData> scenarios = CDataManager.ScenarioDatas;
		int nLastIndex = PlayerPrefs.GetInt("LastQuestIndex", -1);
		UI_QuestBook_Content selectContent = null;

		for (int i = 0; i < scenarios.Count; ++i)
		{
			GameObject goContent = Instantiate(m_goContentOriginal) as GameObject;
			goContent.name = "UI_Content" + i;
			goContent.transform.parent = m_Grid.transform;
			goContent.transform.localScale = Vector3.one;
			goContent.SetActive(true);

			UI_QuestBook_Content content = goContent.AddComponent<UI_QuestBook_Content>();
			content.Init(scenarios[i], delegate() { ClickContent(content); });
			m_Contents.Add(content);

			// The scenario picked last time is picked again, else the first.
			if (selectContent == null || scenarios[i].ScenarioIndex == nLastIndex)
			{
				selectContent = content;
			}
		}
		m_Grid.Reposition();

		if (selectContent != null)
		{
			ClickContent(selectContent);
		}
		else
		{
			SetScenarioInfo(null);
		}
	}

	void ClickContent(UI_QuestBook_Content p_Content)
	{
		for (int i = 0; i < m_Contents.Count; ++i)
		{
			if (m_Contents[i] != p_Content)
			{
				m_Contents[i].SetSelected(false);
			}
		}
		// Selected last, so the scenario stored as the last one picked is this one.
		p_Content.SetSelected(true);

		SetScenarioInfo(p_Content.ScenarioData);
	}

	void SetScenarioInfo(ScenarioData p_Scenario)
	{
		m_SelectedScenario = p_Scenario;

		if (p_Scenario == null)
		{
			m_lbTitle.text = string.Empty;
			m_lbStory.text = string.Empty;
			m_btOk.isEnabled = false;
			return;
		}

		m_lbTitle.text = p_Scenario.ScenarioName;
		m_lbStory.text = p_Scenario.ScenarioInfo;
		m_btOk.isEnabled = p_Scenario.State != ScenarioData.eSCENARIO_STATE.REWARDED;

		switch (p_Scenario.State)
		{
			case ScenarioData.eSCENARIO_STATE.NOT_OPEN:
				m_lbOk.text = "수락";
				break;
			case ScenarioData.eSCENARIO_STATE.OPEN:
				m_lbOk.text = "시작";
				break;
			case ScenarioData.eSCENARIO_STATE.CLEARED:
				m_lbOk.text = CDataManager.m_LocalText["get_reward"];
				break;
			case ScenarioData.eSCENARIO_STATE.REWARDED:
				m_lbOk.text = "완료";
				break;
		}
	}

	void ClickOk()
	{
		if (m_SelectedScenario == null)
			return;

		switch (m_SelectedScenario.State)
		{
			case ScenarioData.eSCENARIO_STATE.NOT_OPEN:
			case ScenarioData.eSCENARIO_STATE.CLEARED:
				// The talk plays first; its end sends the open or reward request.
				m_QuestContent.Init(m_SelectedScenario);
				break;
			case ScenarioData.eSCENARIO_STATE.OPEN:
				PlayScenario(m_SelectedScenario);
				break;
		}
	}

	/// <summary>
	/// The scenario's stage opens in the stage lobby; going back returns here, then to the lobby.
	/// The scenario dungeon plays QuestManager's current quest (the first whose reward is not
	/// taken), so a later one waits until the rewards before it are taken.
	/// </summary>
	void PlayScenario(ScenarioData p_Scenario)
	{
		if (p_Scenario != QuestManager.instance.CurrentQuest)
		{
			PopupManager.instance.ShowPopupOneButton("이전 시나리오의 보상을 먼저 받아주세요.", CDataManager.m_LocalText["ok"], null, false);
			return;
		}

		MapData mapData;
		if (MapManager.instance.DicMapDatasByStageIndex.TryGetValue(p_Scenario.ScenarioStage, out mapData) == false)
			return;

		MapManager.instance.LastPlayMapData = mapData;
		// 시나리오 던전으로 입장 (ReceiveEnterDungeon이 모드로 쓴다)
		SceneManager.instance.SetSelectedGameMode(SceneManager.eGAMEMODE.eMODE_SCENARIO);

		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.StageNewLobby);
		Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();
		stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		stack.Push(SceneManager.eSCENE_STATE.Scenario);
		SceneManager.instance.ResetSceneStack(stack);
	}
}
