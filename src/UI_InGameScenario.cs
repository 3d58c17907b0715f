using UnityEngine;

/// <summary>
/// The scenario panel of a scenario dungeon: the name of the scenario played and what it asks.
/// The talk event shows it again when a talk ends.
/// </summary>
public class UI_InGameScenario : BaseUIComponent
{
	UILabel	m_lbTitle;
	UILabel	m_lbInfo;

	void Awake()
	{
		m_lbTitle = transform.FindChild("Lb_Title").GetComponent<UILabel>();
		m_lbInfo = transform.FindChild("Lb_Info").GetComponent<UILabel>();
	}

	void OnEnable()
	{
		ScenarioData scenario = QuestManager.instance.CurrentQuest;
		m_lbTitle.text = (scenario != null) ? scenario.ScenarioName : string.Empty;
		m_lbInfo.text = (scenario != null) ? scenario.ScenarioInfo : string.Empty;
	}
}
