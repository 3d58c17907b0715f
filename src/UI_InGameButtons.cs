using UnityEngine;

/// <summary>
/// The battle HUD's buttons at the bottom right: the hero's skill buttons and the auto skill
/// switch. PlayerManager joins them to the hero once it is made.
/// </summary>
public class UI_InGameButtons : BaseUIComponent
{
	public UI_InGameButtonGroup	m_ButtonGroup;
	public UI_AutoSkillButton	m_uiAutoSkillButton;

	void Awake()
	{
		m_ButtonGroup = transform.FindChild("UI_ButtonGroup").gameObject.AddComponent<UI_InGameButtonGroup>();
		m_uiAutoSkillButton = transform.FindChild("Bt_AutoSkill").gameObject.AddComponent<UI_AutoSkillButton>();
	}

	public void Init(GameObject p_goPlayer)
	{
		m_ButtonGroup.SetSkill(p_goPlayer.GetComponent<CharacterBase>(), false);
	}
}
