using UnityEngine;

/// <summary>
/// The hero's panel under the stick: name, level and health bar, kept up to date every frame.
/// </summary>
public class UI_InGameCharacterInfo : BaseUIComponent
{
	CharacterBase	m_Hero;
	UILabel			m_lbName;
	UILabel			m_lbLevel;
	UISlider		m_slHP;
	UILabel			m_lbHP;
	double			m_dbShownHP = -1;
	long			m_lShownLevel = -1;

	void Awake()
	{
		m_lbName = transform.FindChild("Lb_Name").GetComponent<UILabel>();
		m_lbLevel = transform.FindChild("Lb_Level").GetComponent<UILabel>();
		m_slHP = transform.FindChild("Sl_HP").GetComponent<UISlider>();
		m_lbHP = transform.FindChild("Sl_HP/Lb_HP").GetComponent<UILabel>();
	}

	public void Init(CharacterBase p_Hero)
	{
		m_Hero = p_Hero;
		m_dbShownHP = -1;
		m_lShownLevel = -1;
		// The hero's buff row: a slot for each buff shown at once.
		transform.FindChild("UI_Buff").GetComponent<UI_Buff>().Init(p_Hero, BuffController.m_iMaxVisibleBuff);

		PlayerInfo playerInfo = (p_Hero.m_CharAi != null) ? p_Hero.m_CharAi.GetPlayProp() : null;
		if (playerInfo != null)
		{
			m_lbName.text = playerInfo.strName;
			m_lbLevel.text = CDataManager.m_LocalText["level_short"] + " " + playerInfo.level;
		}
	}

	void Update()
	{
		if (m_Hero == null)
			return;

		// The level label changes only when the level does.
		PlayerInfo playerInfo = (m_Hero.m_CharAi != null) ? m_Hero.m_CharAi.GetPlayProp() : null;
		if (playerInfo != null && playerInfo.level != m_lShownLevel)
		{
			m_lShownLevel = playerInfo.level;
			m_lbLevel.text = CDataManager.m_LocalText["level_short"] + " " + playerInfo.level;
		}

		double dbMax = m_Hero.damageCalculationData.fMAX_HIT_POINT;
		double dbCur = m_Hero.damageCalculationData.fCURRENT_HIT_POINT;

		// The bar changes only when the health does.
		if (dbCur == m_dbShownHP)
			return;

		m_dbShownHP = dbCur;
		m_slHP.value = (dbMax > 0) ? (float)(dbCur / dbMax) : 0f;
		m_lbHP.text = string.Format("{0} / {1}", UI_Menu.NumToUnitStr(dbCur), UI_Menu.NumToUnitStr(dbMax));
	}
}
