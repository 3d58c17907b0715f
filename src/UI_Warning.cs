/*
 * While the first player's character is alive, shows the warning effect when hit points fall below
 * a fifth of max and hides it at a fifth or more. Otherwise it leaves the effect as it is.
 */
using UnityEngine;

public class UI_Warning : BaseUIComponent 
{
	Transform	m_Effect;
	CharacterBase	m_Player;
	
	void Start()
	{
		m_Effect = gameObject.transform.Find("Sp_Impact");
		m_Player = null;
	}
	
	void Update()
	{
		if (m_Player == null)
		{
			// Looks the player up each frame until one exists; the frame that finds it does no
			// health check.
			m_Player = PlayerManager.instance.m_PlayerInfo[0].playerCharBase;
		}
		else
		{
			if (m_Player.m_CharState == CHAR_STATE.LIVE && m_Effect != null)
			{
				if (m_Effect.gameObject.activeSelf)
				{
					if (m_Player.damageCalculationData.fCURRENT_HIT_POINT / m_Player.damageCalculationData.fMAX_HIT_POINT >=(float)(0.05 * 4))
					{
						m_Effect.gameObject.SetActive(false);
					}
				}
				else
				{
					if (m_Player.damageCalculationData.fCURRENT_HIT_POINT / m_Player.damageCalculationData.fMAX_HIT_POINT < (float)(0.05 * 4))
					{
						m_Effect.gameObject.SetActive(true);
					}
				}
			}
		}
	}
}
