using UnityEngine;

/// <summary>
/// The time triggers of a boss (NpcAI_TimeTrigerInfo rows of its trigger id): once the boss has
/// fought for a row's time, it uses the row's skill ahead of anything else (a fury). A TURN row
/// fires again every time that much time has passed; a row whose end condition holds (hit points
/// at or below a percent, or a time) stops firing.
/// </summary>
public class NpcAI_TimeTrigerController
{
	NpcAI m_NpcAI;
	NpcAI_TimeTrigerInfo.TimeTriger_TableData[] m_Datas;
	float m_fBattleTime;
	int[] m_FireCounts;

	public NpcAI_TimeTrigerController(NpcAI p_NpcAI, NpcAI_TimeTrigerInfo.TimeTriger_TableData[] p_Datas)
	{
		m_NpcAI = p_NpcAI;
		m_Datas = p_Datas ?? new NpcAI_TimeTrigerInfo.TimeTriger_TableData[0];
		m_FireCounts = new int[m_Datas.Length];
	}

	public float BattleTime { get { return m_fBattleTime; } }

	public void Clear()
	{
		m_fBattleTime = 0;
		m_FireCounts = new int[m_Datas.Length];
	}

	public void UpdatePatern()
	{
		m_fBattleTime += Time.deltaTime;
		for (int i = 0; i < m_Datas.Length; ++i)
		{
			NpcAI_TimeTrigerInfo.TimeTriger_TableData row = m_Datas[i];
			if (row.TriggerTime <= 0 || IsEnded(row))
			{
				continue;
			}
			int iDue = row.EventType == TTDT_EVENT_TYPE.eTTDT_ENDEVENT_TYPE_TURN ? (int)(m_fBattleTime / row.TriggerTime) : (m_fBattleTime >= row.TriggerTime ? 1 : 0);
			if (iDue > m_FireCounts[i])
			{
				m_FireCounts[i] = iDue;
				m_NpcAI.SetFuryState(row.SkillCode);
			}
		}
	}

	bool IsEnded(NpcAI_TimeTrigerInfo.TimeTriger_TableData p_Row)
	{
		switch (p_Row.EndCondition)
		{
			case TTDT_END_CONDITION.eTTDT_ENDCONDITION_TIME:
				return m_fBattleTime >= p_Row.EndValue;

			case TTDT_END_CONDITION.eTTDT_ENDCONDITION_HP:
				{
					DamageCalculationData data = m_NpcAI.GetCharacterBase().damageCalculationData;
					return data.fMAX_HIT_POINT > 0 && data.fCURRENT_HIT_POINT / data.fMAX_HIT_POINT * 100.0 <= p_Row.EndValue;
				}
		}
		return false;
	}
}
