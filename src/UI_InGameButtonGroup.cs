using UnityEngine;

/// <summary>
/// The four skill buttons of the battle HUD, in the order of the hero's skill slots.
/// </summary>
public class UI_InGameButtonGroup : MonoBehaviour
{
	public GameObject[] Skills = new GameObject[4];

	void Awake()
	{
		for (int i = 0; i < Skills.Length; ++i)
		{
			Skills[i] = transform.FindChild("Bt_Skill" + i).gameObject;
			Skills[i].AddComponent<UI_InGameButton>();
		}
	}

	/// <summary>
	/// Puts the hero's equipped skills in the buttons, slot i in button i. p_bShowEffect marks the
	/// buttons whose skill changed (the slots were reordered in the skill menu).
	/// </summary>
	public void SetSkill(CharacterBase p_Hero, bool p_bShowEffect)
	{
		PlayerInfo playerInfo = (p_Hero != null && p_Hero.m_CharAi != null) ? p_Hero.m_CharAi.GetPlayProp() : null;

		for (int i = 0; i < Skills.Length; ++i)
		{
			int nSkillCode = 0;
			if (playerInfo != null && playerInfo.curSkillSlots != null && i < playerInfo.curSkillSlots.Length)
			{
				nSkillCode = (int)playerInfo.curSkillSlots[i];
			}
			Skills[i].GetComponent<UI_InGameButton>().Set(p_Hero, nSkillCode, p_bShowEffect);
		}
	}
}
