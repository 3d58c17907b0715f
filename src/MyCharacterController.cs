using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The local player's hands on the hero: the attack button strings the stance's normal attacks
/// into a combo (presses made during an attack are queued), the skill buttons use the equipped
/// skills, and the D-pad takes the hero out of auto play and ends the combo. The attacks run as
/// actions of the hero's AI, so they are dealt like any other.
/// </summary>
public class MyCharacterController : MonoBehaviour
{
	// 콤보가 끊기는 시간(초)
	public const float COMBO_KEEP_TIME = 1.0f;

	public eATTACKCOMBO_TREE m_AtkComboTree = eATTACKCOMBO_TREE.NONE;
	public eAttackCombo_Key m_CurAtkComboState = eAttackCombo_Key.eAttackCombo_Normal;
	public Queue<eAttackCombo_Key> m_AtkComboQueue = new Queue<eAttackCombo_Key>();
	public bool m_bAtkComboHold;
	public bool m_bAtkComboHoldAgn;

	CharacterBase m_CharBase;
	int m_iComboIndex;
	float m_fComboTimer;
	bool m_bPressMove;

	void Awake()
	{
		m_CharBase = GetComponent<CharacterBase>();
		if (m_CharBase != null)
		{
			m_CharBase.m_charController = this;
		}
	}

	AutoAI GetAI()
	{
		return m_CharBase != null ? m_CharBase.m_CharAi as AutoAI : null;
	}

	/// <summary>
	/// The attack button: starts the combo, or queues the next attack of it.
	/// </summary>
	public void PressAttack()
	{
		if (m_CharBase == null || m_CharBase.m_CharState == CHAR_STATE.DEATH || m_bPressMove)
		{
			return;
		}
		TakeOverFromAuto();
		m_AtkComboQueue.Enqueue(m_CurAtkComboState);
		if (m_AtkComboTree == eATTACKCOMBO_TREE.NONE)
		{
			m_AtkComboTree = eATTACKCOMBO_TREE.START;
		}
	}

	/// <summary>
	/// A skill button: uses the skill of that slot when it is ready. False when it is not.
	/// </summary>
	public bool PressSkill(int p_iSlot)
	{
		AutoAI ai = GetAI();
		if (ai == null || m_CharBase.m_CharState == CHAR_STATE.DEATH)
		{
			return false;
		}
		PlayerInfo playerInfo = ai.GetPlayProp();
		if (playerInfo == null || playerInfo.curSkillSlots == null || p_iSlot < 0 || p_iSlot >= playerInfo.curSkillSlots.Length)
		{
			return false;
		}
		int iSkillCode = (int)playerInfo.curSkillSlots[p_iSlot];
		if (iSkillCode == 0 || ai.IsSkillReady(iSkillCode) == false || m_CharBase.GetAttackInfo(iSkillCode) == null)
		{
			return false;
		}

		TakeOverFromAuto();
		SetAttackCombo_End();
		NpcAction skillAction = ai.m_Ai_ActionPool.ObjectNew();
		skillAction.InitAction(ai, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.SKILL, new float[] { iSkillCode }, (int)NpcAction.eBasicSkillAction.eHOLD, new float[1], false, null);
		if (ai.m_ActionController.ChangeActionOrSkip(skillAction) == false)
		{
			ai.m_Ai_ActionPool.ObjectDelete(skillAction);
			return false;
		}
		ai.StartSkillCoolTime(iSkillCode);
		return true;
	}

	/// <summary>
	/// The D-pad was pressed or let go. A press ends the combo.
	/// </summary>
	public void PressMove(bool p_bPress)
	{
		m_bPressMove = p_bPress;
		if (p_bPress)
		{
			SetAttackCombo_End();
		}
		else if (m_CharBase != null && m_CharBase.m_CharState != CHAR_STATE.DEATH && m_CharBase.m_MotionState == MOTION_STATE.eMOTION_RUN)
		{
			m_CharBase.SetChangeMotionState(MOTION_STATE.eMOTION_IDLE);
		}
	}

	public void SetAttackCombo_End()
	{
		m_AtkComboQueue.Clear();
		m_AtkComboTree = eATTACKCOMBO_TREE.NONE;
		m_bAtkComboHold = false;
		m_bAtkComboHoldAgn = false;
		m_iComboIndex = 0;
		m_fComboTimer = 0;
	}

	void TakeOverFromAuto()
	{
		AutoAI ai = GetAI();
		if (ai != null && ai.GetAutoPlayState() == AutoAI.eAutoProcessState.ePlay)
		{
			ai.SetAutoPlayState(AutoAI.eAutoProcessState.eReady);
			ai.StopAutoPlay();
		}
	}

	void Update()
	{
		AutoAI ai = GetAI();
		if (ai == null || InGameManager.instance.DontMoveEveryOne())
		{
			return;
		}

		if (m_AtkComboTree != eATTACKCOMBO_TREE.NONE && m_AtkComboQueue.Count == 0 && m_CharBase.IsSkillPlaying() == false)
		{
			m_fComboTimer += Time.deltaTime;
			if (m_fComboTimer > COMBO_KEEP_TIME)
			{
				SetAttackCombo_End();
			}
		}

		if (m_AtkComboQueue.Count == 0 || m_bAtkComboHold || ai.m_ActionController.GetActionCount() > 0)
		{
			return;
		}

		m_CurAtkComboState = m_AtkComboQueue.Dequeue();
		int iSkillCode = GetComboAttack();
		if (iSkillCode == 0)
		{
			SetAttackCombo_End();
			return;
		}

		if (m_CharBase.attackTarget == null || m_CharBase.attackTarget.m_CharState == CHAR_STATE.DEATH)
		{
			List<CharacterBase> enemies = ai.FindTarget(eTargetState.eHOSTILE, null, 0);
			m_CharBase.SetAttackTarget(FindNearest(enemies), true);
		}

		NpcAction attackAction = ai.m_Ai_ActionPool.ObjectNew();
		attackAction.InitAction(ai, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.NORAML, new float[] { iSkillCode }, (int)NpcAction.eBasicAttackAction.eATTACK, new float[1], false, null);
		ai.m_ActionController.AddAction(attackAction);
		m_AtkComboTree = (eATTACKCOMBO_TREE)Mathf.Min((int)eATTACKCOMBO_TREE.PERFECT, (int)eATTACKCOMBO_TREE.NORMAL + (int)m_CurAtkComboState);
		++m_iComboIndex;
		m_fComboTimer = 0;
	}

	CharacterBase FindNearest(List<CharacterBase> p_Enemies)
	{
		CharacterBase nearest = null;
		float fNearest = float.MaxValue;
		for (int i = 0; p_Enemies != null && i < p_Enemies.Count; ++i)
		{
			float fLength = (p_Enemies[i].m_MyObj.position - m_CharBase.m_MyObj.position).sqrMagnitude;
			if (fLength < fNearest)
			{
				fNearest = fLength;
				nearest = p_Enemies[i];
			}
		}
		return nearest;
	}

	/// <summary>
	/// The attack of the combo step, from the stance's normal attacks.
	/// </summary>
	int GetComboAttack()
	{
		PlayerInfo playerInfo = GetAI().GetPlayProp();
		if (playerInfo == null || PlayerManager.instance.m_PlayerStanceData == null)
		{
			return 0;
		}
		List<PlayerStanceInfo> stances;
		if (PlayerManager.instance.m_PlayerStanceData.TryGetValue((int)playerInfo.jobType, out stances) == false || stances.Count == 0)
		{
			return 0;
		}
		int iStance = Mathf.Clamp((int)playerInfo.m_eStanceType - 1, 0, stances.Count - 1);
		int[] attacks = stances[iStance].m_nNormalAttackID;
		if (attacks == null || attacks.Length == 0)
		{
			return 0;
		}
		return attacks[m_iComboIndex % attacks.Length];
	}

	/// <summary>
	/// Lets go of the hero (the stage is being torn down).
	/// </summary>
	public void DestroyCharController()
	{
		SetAttackCombo_End();
		if (m_CharBase != null && m_CharBase.m_charController == this)
		{
			m_CharBase.m_charController = null;
		}
		m_CharBase = null;
	}
}
