using UnityEngine;

/// <summary>
/// One skill button of the battle HUD: the icon of the skill in its slot; a tap makes the hero use
/// it now when its cool-down is over. The tutorial locks it (the lock sprite and SetBlock).
/// </summary>
public class UI_InGameButton : MonoBehaviour
{
	public GameObject	m_goLock;

	UIButton		m_Button;
	UISprite		m_spIcon;
	GameObject		m_goCoolTime;
	GameObject		m_goChangeEffect;

	CharacterBase	m_Hero;
	int				m_nSkillCode;
	bool			m_bBlock;

	void Awake()
	{
		m_Button = GetComponent<UIButton>();
		EventDelegate.Set(m_Button.onClick, ClickSkill);

		m_spIcon = transform.FindChild("Sp_Icon").GetComponent<UISprite>();
		m_goLock = transform.FindChild("Sp_Lock").gameObject;
		m_goCoolTime = transform.FindChild("Sp_CoolTime").gameObject;
		m_goChangeEffect = transform.FindChild("UI_FX_Change").gameObject;

		m_goLock.SetActive(false);
		m_goCoolTime.SetActive(false);
		m_goChangeEffect.SetActive(false);
	}

	void Update()
	{
		AutoAI ai = GetAI();
		m_goCoolTime.SetActive(ai != null && m_nSkillCode != 0 && ai.IsSkillReady(m_nSkillCode) == false);
	}

	/// <summary>
	/// Puts a skill of the hero in the button; code 0 is an empty slot. p_bShowEffect plays the
	/// button's effect when the skill differs from the one before.
	/// </summary>
	public void Set(CharacterBase p_Hero, int p_nSkillCode, bool p_bShowEffect)
	{
		bool bChanged = m_nSkillCode != p_nSkillCode;
		m_Hero = p_Hero;
		m_nSkillCode = p_nSkillCode;

		CAttackInfo attackInfo = (p_Hero != null && p_nSkillCode != 0) ? p_Hero.GetAttackInfo(p_nSkillCode) : null;
		if (attackInfo == null)
		{
			m_nSkillCode = 0;
			m_spIcon.gameObject.SetActive(false);
		}
		else
		{
			m_spIcon.gameObject.SetActive(true);
			m_spIcon.atlas = ResourceManager.instance.GetAtlas(attackInfo.skillinfo.strAtlasName + "_FOR_INGAME_A");
			m_spIcon.spriteName = attackInfo.skillinfo.strSpriteName;
		}

		if (p_bShowEffect && bChanged)
		{
			m_goChangeEffect.SetActive(false);
			m_goChangeEffect.SetActive(true);
		}
	}

	/// <summary>
	/// A blocked button ignores taps.
	/// </summary>
	public void SetBlock(bool p_bBlock)
	{
		m_bBlock = p_bBlock;
	}

	AutoAI GetAI()
	{
		if (m_Hero == null)
			return null;
		return m_Hero.m_CharAi as AutoAI;
	}

	void ClickSkill()
	{
		if (m_bBlock || m_nSkillCode == 0)
			return;

		// The tutorial's skill step is done by a touch on a skill button.
		if (TutorialManager.instance.m_TutorialStepType == eTUTORIAL_STEP.SKILLBUTTON)
			TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);

		AutoAI ai = GetAI();
		if (ai == null || ai.IsSkillReady(m_nSkillCode) == false)
			return;

		if (ai.UseSkillNow(m_nSkillCode))
		{
			ai.StartSkillCoolTime(m_nSkillCode);
		}
	}
}
