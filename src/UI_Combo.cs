using UnityEngine;

/// <summary>
/// The hero's combo count during a fight: shown from two hits on, with a pop on every new hit;
/// hidden when the combo breaks.
/// </summary>
public class UI_Combo : BaseUIComponent
{
	GameObject	m_goCombo;
	UILabel		m_lbCount;
	TweenScale	m_TweenScale;
	int			m_nShownCount = -1;

	void Awake()
	{
		m_goCombo = transform.FindChild("UI_Combo").gameObject;
		m_lbCount = m_goCombo.transform.FindChild("Lb_Count").GetComponent<UILabel>();
		m_TweenScale = UI_Menu.GetTweener<TweenScale>(m_goCombo.transform);
		m_goCombo.SetActive(false);
	}

	void Update()
	{
		PlayerInfo playerInfo = PlayerManager.instance.playerInfoList.Count > 0 ? PlayerManager.instance.playerInfoList[0] : null;
		int nCount = (playerInfo != null && playerInfo.playerCharBase != null) ? playerInfo.playerCharBase.m_ComboCount : 0;

		if (nCount == m_nShownCount)
			return;

		m_nShownCount = nCount;
		if (nCount < 2)
		{
			m_goCombo.SetActive(false);
			return;
		}

		m_goCombo.SetActive(true);
		m_lbCount.text = nCount.ToString();
		UI_Menu.PlayTweenScale(m_TweenScale, new Vector3(1.5f, 1.5f, 1f), Vector3.one);
	}
}
