using UnityEngine;

/// <summary>
/// One tower of the gold dungeon in its information panel: the tower's health bar, and a broken
/// mark once it is destroyed.
/// </summary>
public class UI_GoldTower : MonoBehaviour
{
	CharacterBase	m_Tower;
	UISlider		m_slHP;
	GameObject		m_goBroken;
	double			m_dbShownHP = -1;

	void Awake()
	{
		m_slHP = transform.FindChild("Sl_HP").GetComponent<UISlider>();
		m_goBroken = transform.FindChild("Sp_Broken").gameObject;
		m_goBroken.SetActive(false);
	}

	public void Setting(CharacterBase p_Tower)
	{
		m_Tower = p_Tower;
		m_dbShownHP = -1;
		m_goBroken.SetActive(false);
	}

	void Update()
	{
		if (m_Tower == null)
			return;

		double dbCur = m_Tower.damageCalculationData.fCURRENT_HIT_POINT;
		if (dbCur == m_dbShownHP)
			return;

		m_dbShownHP = dbCur;
		double dbMax = m_Tower.damageCalculationData.fMAX_HIT_POINT;
		m_slHP.value = (dbMax > 0) ? (float)(dbCur / dbMax) : 0f;
		m_goBroken.SetActive(m_Tower.m_CharState == CHAR_STATE.DEATH);
	}
}
