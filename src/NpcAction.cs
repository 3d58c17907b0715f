using UnityEngine;

/// <summary>
/// One thing an AI does over several frames: move to a point, attack, use a skill or play a hit
/// reaction. Actions come from the AI's pool (AI.m_Ai_ActionPool) and are run by its
/// NpcActionController, which starts, updates and ends them.
/// </summary>
public class NpcAction
{
	public delegate void OnActionEnd(NpcAction p_Action);

	// 우선 순위: 높은 등급의 Action 이 낮은 등급의 Action 을 끊는다.
	public enum eNpcActionGrade : byte
	{
		eBASE = 0,
		ePATTERN,
		eTIMETRIGER,
	}

	public enum eNpcActionState : byte
	{
		eNONE = 0,		// 아직 시작 안함
		eUPDATE,		// 진행 중
		eEND,			// 끝남
	}

	/// <summary>
	/// What InitAction's p_iActionType means. Damage reactions are queued with the value 1000.
	/// </summary>
	public enum eBasicActionType
	{
		NORAML = 0,
		MOVE = 1,
		SKILL = 2,
		DAMAGE = 1000,
	}

	public enum eBasicMoveAction : byte
	{
		eMOVE = 0,			// 지정 위치로 이동, 값[0] = 멈출 거리
		eMOVEREQUEST,		// 목표 근처까지 이동, 값[0] = 멈출 거리
		eGUARDTRACE,		// 경계 거리까지 추격, 값[1] = 경계 반경
		eGUARDMOVE,			// 타겟 주위 옆걸음/후퇴
	}

	public enum eBasicAttackAction : byte
	{
		eATTACK = 0,
		eATTACK_ONLY,
	}

	public enum eBasicSkillAction : byte
	{
		eHOLD = 0,
	}

	public enum eBasicDamageAction : byte
	{
		eDEFAULT = 0,
	}

	/// <summary>
	/// The kind of an action, as BreakCurAction asks for it.
	/// </summary>
	public enum eNPpcActionType : byte
	{
		eNONE = 0,
		eATTACK,
		eMOVE,
		eSKILL,
		eBEATTACKTED,
	}

	// 피격 반응 시간 (초)
	public const float DAMAGE_REACTION_TIME = 0.4f;
	public const float CROWD_CONTROL_REACTION_TIME = 1.0f;
	// 이동을 포기하는 시간 (초)
	public const float MOVE_TIME_LIMIT = 10.0f;
	// 목표 지점 도착 판정 거리
	public const float ARRIVE_DISTANCE = 0.2f;

	AI m_AI;
	eNpcActionGrade m_eGrade;
	int m_iActionType;
	float[] m_fValues;
	int m_iSubType;
	float[] m_fSubValues;
	bool m_bCancelAble;
	OnActionEnd m_OnActionEnd;

	eNpcActionState m_eState;
	float m_fTimer;

	public eNpcActionGrade grade { get { return m_eGrade; } }
	public eNpcActionState state { get { return m_eState; } }
	public int actionType { get { return m_iActionType; } }
	public int subType { get { return m_iSubType; } }
	public float[] values { get { return m_fValues; } }
	public float[] subValues { get { return m_fSubValues; } }
	public bool cancelAble { get { return m_bCancelAble; } }

	public void InitAction(AI p_AI, eNpcActionGrade p_eGrade, int p_iActionType, float[] p_fValues, int p_iSubType, float[] p_fSubValues, bool p_bCancelAble, OnActionEnd p_OnActionEnd)
	{
		m_AI = p_AI;
		m_eGrade = p_eGrade;
		m_iActionType = p_iActionType;
		m_fValues = p_fValues;
		m_iSubType = p_iSubType;
		m_fSubValues = p_fSubValues;
		m_bCancelAble = p_bCancelAble;
		m_OnActionEnd = p_OnActionEnd;
		m_eState = eNpcActionState.eNONE;
		m_fTimer = 0;
	}

	public eNPpcActionType GetActionType()
	{
		switch ((eBasicActionType)m_iActionType)
		{
			case eBasicActionType.NORAML:	return eNPpcActionType.eATTACK;
			case eBasicActionType.MOVE:		return eNPpcActionType.eMOVE;
			case eBasicActionType.SKILL:	return eNPpcActionType.eSKILL;
			case eBasicActionType.DAMAGE:	return eNPpcActionType.eBEATTACKTED;
		}
		return eNPpcActionType.eNONE;
	}

	public Vector3 GetTargetPosition()
	{
		return new Vector3(m_fValues[0], m_fValues[1], m_fValues[2]);
	}

	/// <summary>
	/// Runs one frame of the action: the first call starts it. Returns false once it has ended.
	/// </summary>
	public bool Update()
	{
		if (m_eState == eNpcActionState.eEND)
		{
			return false;
		}

		CharacterBase charBase = m_AI.GetCharacterBase();
		if (charBase == null || (charBase.m_CharState == CHAR_STATE.DEATH && GetActionType() != eNPpcActionType.eBEATTACKTED))
		{
			End();
			return false;
		}

		if (m_eState == eNpcActionState.eNONE)
		{
			m_eState = eNpcActionState.eUPDATE;
			if (Start(charBase) == false)
			{
				End();
				return false;
			}
		}

		m_fTimer += Time.deltaTime;

		bool bContinue = true;
		switch (GetActionType())
		{
			case eNPpcActionType.eMOVE:			bContinue = UpdateMove(charBase); break;
			case eNPpcActionType.eATTACK:
			case eNPpcActionType.eSKILL:		bContinue = charBase.IsSkillPlaying(); break;
			case eNPpcActionType.eBEATTACKTED:	bContinue = m_fTimer < GetReactionTime(); break;
			default:							bContinue = false; break;
		}

		if (bContinue == false)
		{
			End();
		}
		return bContinue;
	}

	bool Start(CharacterBase p_CharBase)
	{
		switch (GetActionType())
		{
			case eNPpcActionType.eMOVE:
				if (m_fValues == null || m_fValues.Length < 3)
				{
					return false;
				}
				m_AI.SetNavMeshAgent(true, GetTargetPosition());
				p_CharBase.SetChangeMotionState(GetMoveMotion());
				return true;

			case eNPpcActionType.eATTACK:
			case eNPpcActionType.eSKILL:
				return p_CharBase.UseSkill((int)m_fValues[0]);

			case eNPpcActionType.eBEATTACKTED:
				p_CharBase.SetChangeMotionState(MOTION_STATE.eMOTION_BEATTACKED);
				return true;
		}
		return false;
	}

	bool UpdateMove(CharacterBase p_CharBase)
	{
		if (m_fTimer > MOVE_TIME_LIMIT)
		{
			return false;
		}

		float fStopDistance = ARRIVE_DISTANCE;
		if ((eBasicMoveAction)m_iSubType == eBasicMoveAction.eMOVE || (eBasicMoveAction)m_iSubType == eBasicMoveAction.eMOVEREQUEST)
		{
			if (m_fSubValues != null && m_fSubValues.Length > 0 && m_fSubValues[0] > fStopDistance)
			{
				fStopDistance = m_fSubValues[0];
			}
		}

		Vector3 v3Diff = GetTargetPosition() - p_CharBase.m_MyObj.position;
		v3Diff.y = 0;
		if (v3Diff.magnitude <= fStopDistance)
		{
			return false;
		}

		// 첫 프레임 이후 경로가 없으면 멈춘 것으로 본다.
		if (m_fTimer > Time.deltaTime && m_AI.HasPath() == false)
		{
			return false;
		}
		return true;
	}

	MOTION_STATE GetMoveMotion()
	{
		switch (m_AI.m_eMoveType)
		{
			case eMoveType.eWALK:	return MOTION_STATE.eMOTION_WALK;
			case eMoveType.eSIDE:	return MOTION_STATE.eMOTION_SIDE_WALK;
		}
		return MOTION_STATE.eMOTION_RUN;
	}

	float GetReactionTime()
	{
		if (m_fValues != null && m_fValues.Length > 0 && (eREACTION_TYPE)(byte)m_fValues[0] != eREACTION_TYPE.ePHYGICAL_DAMAGE)
		{
			return CROWD_CONTROL_REACTION_TIME;
		}
		return DAMAGE_REACTION_TIME;
	}

	/// <summary>
	/// Stops the action where it is (the move stops, a skill is cut off) and tells the AI.
	/// </summary>
	public void End()
	{
		if (m_eState == eNpcActionState.eEND)
		{
			return;
		}

		bool bStarted = m_eState == eNpcActionState.eUPDATE;
		m_eState = eNpcActionState.eEND;

		CharacterBase charBase = m_AI != null ? m_AI.GetCharacterBase() : null;
		if (bStarted && charBase != null)
		{
			switch (GetActionType())
			{
				case eNPpcActionType.eMOVE:
					m_AI.SetNavMeshAgent(false);
					if (charBase.m_CharState != CHAR_STATE.DEATH)
					{
						charBase.SetChangeMotionState(MOTION_STATE.eMOTION_IDLE);
					}
					m_AI.SetAniEnd(GetMoveMotion());
					break;

				case eNPpcActionType.eATTACK:
				case eNPpcActionType.eSKILL:
					charBase.StopSkill();
					break;

				case eNPpcActionType.eBEATTACKTED:
					if (charBase.m_CharState != CHAR_STATE.DEATH && charBase.m_MotionState == MOTION_STATE.eMOTION_BEATTACKED)
					{
						charBase.SetChangeMotionState(MOTION_STATE.eMOTION_IDLE);
					}
					m_AI.SetAniEnd(MOTION_STATE.eMOTION_BEATTACKED);
					break;
			}
		}

		if (m_OnActionEnd != null)
		{
			OnActionEnd onActionEnd = m_OnActionEnd;
			m_OnActionEnd = null;
			onActionEnd(this);
		}
	}
}
