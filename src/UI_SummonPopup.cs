/*
 * Holds the skill code and explanation handed to Set_btSkillIconInit, and on that call looks up
 * the UIButton on its own GameObject.
 */
using UnityEngine;

public class UI_SummonPopup : BaseUIComponent 
{
	
	private int m_skillCode;
	private string m_skillIconName;
	private string m_skillExplanation;
	
	private UIButton bt_SkillIconBack;
	private UISprite sp_SkillIcon;
	private GameObject bt_SkillIcon;

	public void Set_btSkillIconInit(int skillIndex,string m_skillIconName,string skillExplanation)
	{
		m_skillCode = skillIndex;
		m_skillExplanation = skillExplanation;

		m_skillExplanation= skillExplanation;
        bt_SkillIconBack = this.gameObject.GetComponent<UIButton>();
	}

}
