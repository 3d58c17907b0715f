using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs a boss's attack pattern (NpcAI_PatternInfo rows of its pattern id) while it fights. The
/// pattern has pages; a page's rows are played in turn (TURN) or picked by rate (PROBABILITY): a
/// skill, a move to the target, or a change of page. A page ends by its end condition (time in
/// it, or the boss's hit points falling to a percent) and the next page starts. Pattern actions
/// run at pattern grade, above the NPC's basic AI.
/// </summary>
public class NpcAI_PatternController
{
	NpcAI m_NpcAI;
	NpcAI_PatternInfo.Pattern_TableData[] m_Datas;
	NpcActionController m_ExtraController;

	int m_iPage;
	int m_iNode;
	float m_fPageTime;
	List<NpcAI_PatternInfo.Pattern_TableData> m_PageRows = new List<NpcAI_PatternInfo.Pattern_TableData>();
	HashSet<NpcAI_PatternInfo.Pattern_TableData> m_DoneOnce = new HashSet<NpcAI_PatternInfo.Pattern_TableData>();

	public NpcAI_PatternController(NpcAI p_NpcAI, NpcAI_PatternInfo.Pattern_TableData[] p_Datas, NpcActionController p_ExtraController)
	{
		m_NpcAI = p_NpcAI;
		m_Datas = p_Datas ?? new NpcAI_PatternInfo.Pattern_TableData[0];
		m_ExtraController = p_ExtraController;
		Clear();
	}

	public int CurPage { get { return m_iPage; } }
	public int CurNode { get { return m_iNode; } }

	NpcActionController Controller
	{
		get { return m_ExtraController != null ? m_ExtraController : m_NpcAI.GetAIController(); }
	}

	/// <summary>
	/// Back to the first page, nothing played yet.
	/// </summary>
	public void Clear()
	{
		m_DoneOnce.Clear();
		int iFirstPage = int.MaxValue;
		for (int i = 0; i < m_Datas.Length; ++i)
		{
			iFirstPage = Mathf.Min(iFirstPage, m_Datas[i].Page);
		}
		SetPage(iFirstPage == int.MaxValue ? 0 : iFirstPage);
	}

	void SetPage(int p_iPage)
	{
		m_iPage = p_iPage;
		m_iNode = 0;
		m_fPageTime = 0;
		m_PageRows.Clear();
		for (int i = 0; i < m_Datas.Length; ++i)
		{
			if (m_Datas[i].Page == p_iPage)
			{
				m_PageRows.Add(m_Datas[i]);
			}
		}
	}

	/// <summary>
	/// Continues on another page (the server hands the pattern over to this client).
	/// </summary>
	public void JumpToPage(long p_lPage)
	{
		SetPage((int)p_lPage);
	}

	/// <summary>
	/// Continues from that row of the page (the node the server gives).
	/// </summary>
	public void JumptoAction(long p_lNode)
	{
		if (m_PageRows.Count > 0 && p_lNode >= 0)
		{
			m_iNode = (int)(p_lNode % m_PageRows.Count);
		}
	}

	/// <summary>
	/// Whether a hit may interrupt the boss: not while a pattern action that can't be cancelled runs.
	/// </summary>
	public bool IsCancelAble()
	{
		NpcActionController controller = Controller;
		if (controller.GetCountActionGrade(NpcAction.eNpcActionGrade.ePATTERN) == 0)
		{
			return true;
		}
		return controller.IsCurActionCancelAble();
	}

	public void UpdatePatern()
	{
		if (m_PageRows.Count == 0)
		{
			return;
		}
		m_fPageTime += Time.deltaTime;

		if (Controller.GetCountActionGrade(NpcAction.eNpcActionGrade.ePATTERN) > 0)
		{
			return;
		}

		if (IsPageEnd())
		{
			SetPage(NextPage());
			return;
		}

		NpcAI_PatternInfo.Pattern_TableData row = PickRow();
		if (row != null)
		{
			PlayRow(row);
		}
	}

	bool IsPageEnd()
	{
		NpcAI_PatternInfo.Pattern_TableData head = m_PageRows[0];
		switch (head.EndCondition)
		{
			case PDT_END_CONDITION.ePDT_ENDCONDITION_TIME:
				return m_fPageTime >= head.EndValue;

			case PDT_END_CONDITION.ePDT_ENDCONDITION_HP:
				{
					DamageCalculationData data = m_NpcAI.GetCharacterBase().damageCalculationData;
					return data.fMAX_HIT_POINT > 0 && data.fCURRENT_HIT_POINT / data.fMAX_HIT_POINT * 100.0 <= head.EndValue;
				}
		}
		return false;
	}

	int NextPage()
	{
		int iNext = int.MaxValue;
		int iFirst = int.MaxValue;
		for (int i = 0; i < m_Datas.Length; ++i)
		{
			iFirst = Mathf.Min(iFirst, m_Datas[i].Page);
			if (m_Datas[i].Page > m_iPage)
			{
				iNext = Mathf.Min(iNext, m_Datas[i].Page);
			}
		}
		return iNext != int.MaxValue ? iNext : iFirst;
	}

	NpcAI_PatternInfo.Pattern_TableData PickRow()
	{
		List<NpcAI_PatternInfo.Pattern_TableData> rows = new List<NpcAI_PatternInfo.Pattern_TableData>();
		for (int i = 0; i < m_PageRows.Count; ++i)
		{
			if (m_PageRows[i].RepeatType == PDT_REPEAT_TYPE.ePDT_REPEAT_TYPE_ONCE && m_DoneOnce.Contains(m_PageRows[i]))
			{
				continue;
			}
			rows.Add(m_PageRows[i]);
		}
		if (rows.Count == 0)
		{
			return null;
		}

		if (m_PageRows[0].PatternType == PDT_PATTERN_TYPE.ePDT_PATTERN_TYPE_PROBABILITY)
		{
			int iTotal = 0;
			for (int i = 0; i < rows.Count; ++i)
			{
				iTotal += Mathf.Max(0, rows[i].Rate);
			}
			if (iTotal <= 0)
			{
				return rows[0];
			}
			int iRoll = Random.Range(0, iTotal);
			for (int i = 0; i < rows.Count; ++i)
			{
				iRoll -= Mathf.Max(0, rows[i].Rate);
				if (iRoll < 0)
				{
					return rows[i];
				}
			}
			return rows[rows.Count - 1];
		}

		NpcAI_PatternInfo.Pattern_TableData row = rows[m_iNode % rows.Count];
		m_iNode = (m_iNode + 1) % rows.Count;
		return row;
	}

	void PlayRow(NpcAI_PatternInfo.Pattern_TableData p_Row)
	{
		if (p_Row.RepeatType == PDT_REPEAT_TYPE.ePDT_REPEAT_TYPE_ONCE)
		{
			m_DoneOnce.Add(p_Row);
		}

		CharacterBase charBase = m_NpcAI.GetCharacterBase();
		switch (p_Row.ActionType)
		{
			case PDT_ACTION_TYPE.ePDT_ACTION_TYPE_SKILL:
				{
					NpcAction action = m_NpcAI.m_Ai_ActionPool.ObjectNew();
					action.InitAction(m_NpcAI, NpcAction.eNpcActionGrade.ePATTERN, (int)NpcAction.eBasicActionType.SKILL, new float[] { p_Row.ActionValue }, (int)NpcAction.eBasicSkillAction.eHOLD, new float[1], false, null);
					Controller.SuperCancelAction(action);
				}
				break;

			case PDT_ACTION_TYPE.ePDT_ACTION_TYPE_MOVE:
				if (charBase.attackTarget != null)
				{
					Vector3 v3Goal = charBase.attackTarget.m_MyObj.position;
					NpcAction action = m_NpcAI.m_Ai_ActionPool.ObjectNew();
					action.InitAction(m_NpcAI, NpcAction.eNpcActionGrade.ePATTERN, (int)NpcAction.eBasicActionType.MOVE, new float[] { v3Goal.x, v3Goal.y, v3Goal.z }, (int)NpcAction.eBasicMoveAction.eMOVEREQUEST, new float[] { charBase.GetRadius() + charBase.attackTarget.GetRadius() }, true, null);
					Controller.SuperCancelAction(action);
				}
				break;

			case PDT_ACTION_TYPE.ePDT_ACTION_TYPE_PAGECHANGE:
			case PDT_ACTION_TYPE.ePDT_ACTION_TYPE_CHANGE:
				SetPage(p_Row.ActionValue);
				break;
		}
	}
}
