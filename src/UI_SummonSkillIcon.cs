/*
 * Sets up one skill icon. InitSkillIcon caches the icon's own GameObject, and Set_btSkillIconInit
 * then uses that object to store the skill data and show the named sprite, so InitSkillIcon has to
 * run first.
 */
using UnityEngine;

public class UI_SummonSkillIcon : BaseUIComponent {

	public int m_skillCode;
	public string m_skillIconName;
	public string m_skillExplanation;

	public UIButton bt_SkillIconBack;
	public UISprite sp_SkillIcon;
    public GameObject go_SkillIcon;


    public void InitSkillIcon()
    {
        go_SkillIcon = transform.gameObject;
    }

	public void Set_btSkillIconInit(int skillIndex,string skillIconName,string skillExplanation)
	{
		m_skillCode = skillIndex;
		m_skillIconName = skillIconName;
		m_skillExplanation = skillExplanation;

        bt_SkillIconBack = go_SkillIcon.gameObject.GetComponent<UIButton>();
        // The icon needs a child named "Sp_SkillIcon" that carries a UISprite.
        sp_SkillIcon = go_SkillIcon.transform.Find("Sp_SkillIcon").GetComponent<UISprite>();
        sp_SkillIcon.spriteName = m_skillIconName;
	}
}
