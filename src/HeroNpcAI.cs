/*
 * Drives a summoned hero each frame. It follows the first player, picks the hostile nearest to
 * itself within FIGHT_RANGE of that player, closes to skill reach and queues an attack, with a
 * random cool time between attacks. Decisions are made only when the action controller's queue is
 * empty, while the queued move and attack actions are run by the controller on every frame.
 * SetCharacter_HeroNpc must be called first; until then Update does nothing. The AI overrides
 * route the controller's movement and range queries to this object's NavMeshAgent and
 * CharacterBase.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The AI of a summoned hero (a player's pet): it follows the player, and fights the enemy nearest
/// to it with its linked skills while it is set to work. It rests where it is when stopped.
/// </summary>
public class HeroNpcAI : AI
{
	// 플레이어에게서 이 거리보다 멀어지면 따라간다
	public const float FOLLOW_DISTANCE = 3.0f;
	// 플레이어 주변의 적만 상대한다
	public const float FIGHT_RANGE = 12.0f;

	[System.NonSerialized] public NpcInfo.NpcProp m_NpcProp;
	public PlayerNpcInfo.PlayerNpcProp m_PlayerNpcProp = new PlayerNpcInfo.PlayerNpcProp();
	[System.NonSerialized] public NpcActionController m_ActionController;

	CharacterBase m_CharBaseScr;
	NavMeshAgent m_NavMeshAgent;
	NpcAI.eNpcState m_eState = NpcAI.eNpcState.ePEACE;
	bool m_bWork = true;
	/// <summary>
	/// Seconds until the next attack may be queued; it counts down in Update and is set after each
	/// attack.
	/// </summary>
	float m_fCoolTime;

	void Awake()
	{
		m_ActionController = new NpcActionController(this);
		m_ActionController.Init();
	}

	/// <summary>
	/// Joins the AI to the hero and its table data (speeds from the NPC row).
	/// </summary>
	public void SetCharacter_HeroNpc(NpcInfo.NpcProp p_Prop)
	{
		m_NpcProp = p_Prop;
		m_PlayerNpcProp.Att_Speed = p_Prop.Att_Speed;
		m_PlayerNpcProp.Run_Speed = p_Prop.Run_Speed;
		m_CharBaseScr = GetComponent<CharacterBase>();
		m_NavMeshAgent = GetComponent<NavMeshAgent>();
		if (m_NavMeshAgent == null)
		{
			// A hero without an agent gets one here. The acceleration of 1000 makes speed changes
			// near-instant, and the original avoidance priority is saved for
			// RollBackNavMeshavoidancePriority.
			m_NavMeshAgent = gameObject.AddComponent<NavMeshAgent>();
		}
		m_NavMeshAgent.radius = m_CharBaseScr.GetRadius();
		m_NavMeshAgent.acceleration = 1000f;
		m_OriginalNavMeshavoidancePriority = m_NavMeshAgent.avoidancePriority;
		if (p_Prop.link_SkillCode != null && p_Prop.link_SkillCode.Count > 0)
		{
			// The first linked skill becomes the skill used for every attack.
			m_CharBaseScr.m_currSkillIndex = p_Prop.link_SkillCode[0];
		}
		m_eMoveType = eMoveType.eRUN;
		m_eState = NpcAI.eNpcState.ePEACE;
	}

	/// <summary>
	/// Lets the hero fight (or stops it where it stands).
	/// </summary>
	public void SetWork(bool p_bWork)
	{
		m_bWork = p_bWork;
		if (p_bWork == false)
		{
			m_ActionController.RemoveAllAction();
			if (m_CharBaseScr != null)
			{
				m_CharBaseScr.attackTarget = null;
			}
			// eNONE marks a stopped hero; turning work back on moves it to ePEACE only from eNONE,
			// so an eDIE state is not overwritten.
			m_eState = NpcAI.eNpcState.eNONE;
		}
		else if (m_eState == NpcAI.eNpcState.eNONE)
		{
			m_eState = NpcAI.eNpcState.ePEACE;
		}
	}

	public NpcAI.eNpcState GetNpcState()
	{
		return m_eState;
	}

	public void SetDieState(DIE_TYPE p_eDieType)
	{
		m_ActionController.RemoveAllAction();
		m_eState = NpcAI.eNpcState.eDIE;
		if (m_NavMeshAgent != null && m_NavMeshAgent.enabled)
		{
			// ResetPath is called only on an enabled agent, since Unity allows path calls only on
			// an active agent.
			m_NavMeshAgent.ResetPath();
		}
	}

	public void SetMoveState(Vector3 p_v3Goal)
	{
		NpcAction moveAction = m_Ai_ActionPool.ObjectNew();
		moveAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.MOVE, new float[] { p_v3Goal.x, p_v3Goal.y, p_v3Goal.z }, (int)NpcAction.eBasicMoveAction.eMOVE, new float[] { 0 }, true, null);
		// If the controller does not take the move action, it goes back to the pool so the pooled
		// object is not lost.
		if (m_ActionController.ChangeActionOrSkip(moveAction))
		{
			m_eState = NpcAI.eNpcState.eMOVE;
		}
		else
		{
			m_Ai_ActionPool.ObjectDelete(moveAction);
		}
	}

	void Update()
	{
		if (m_CharBaseScr == null || InGameManager.instance.DontMoveEveryOne())
		{
			return;
		}
		if (m_fCoolTime > 0)
		{
			m_fCoolTime -= Time.deltaTime;
		}
		// New decisions are made only for a living, working hero, and only offline or on the host.
		// The queued actions still update on every frame below.
		if (m_CharBaseScr.m_CharState != CHAR_STATE.DEATH && m_bWork && (InGameManager.instance.m_bOffLine || InGameManager.instance.m_bHostPlay))
		{
			UpdateBasicAction();
		}
		m_ActionController.UpdateActions();
	}

	/// <summary>
	/// When idle: follows the player when it is far, else attacks the nearest enemy around the
	/// player, running to it first when out of reach.
	/// </summary>
	void UpdateBasicAction()
	{
		if (m_ActionController.GetActionCount() > 0)
		{
			return;
		}

		CharacterBase player = GetPlayer();
		// FindEnemy measures range from the player, and from the hero itself when no player
		// exists.
		CharacterBase target = FindEnemy(player);
		m_CharBaseScr.SetAttackTarget(target, false);

		if (target == null)
		{
			if (player != null && FlatDistance(player.m_MyObj.position, m_CharBaseScr.m_MyObj.position) > FOLLOW_DISTANCE)
			{
				// The goal is one unit behind the player along the player's facing. A player 5
				// units away on the ground plane is followed, and one 2 units away is not.
				SetMoveState(player.m_MyObj.position - player.m_MyObj.forward);
			}
			else
			{
				m_eState = NpcAI.eNpcState.ePEACE;
			}
			return;
		}

		int iSkillCode = m_CharBaseScr.m_currSkillIndex;
		CAttackInfo attackInfo = iSkillCode != 0 ? m_CharBaseScr.GetAttackInfo(iSkillCode) : null;
		if (attackInfo == null)
		{
			return;
		}

		// With skill_Dist 2 and radii of 0.5 each, the reach is 3, and the move request stops at
		// 2.4, which is 0.8 of the reach, so the hero ends inside its range.
		float fReach = attackInfo.skillinfo.skill_Dist + m_CharBaseScr.GetRadius() + target.GetRadius();
		if (FlatDistance(target.m_MyObj.position, m_CharBaseScr.m_MyObj.position) > fReach)
		{
			Vector3 v3Goal = target.m_MyObj.position;
			NpcAction moveAction = m_Ai_ActionPool.ObjectNew();
			moveAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.MOVE, new float[] { v3Goal.x, v3Goal.y, v3Goal.z }, (int)NpcAction.eBasicMoveAction.eMOVEREQUEST, new float[] { fReach * 0.8f }, true, null);
			m_ActionController.AddAction(moveAction);
			m_eState = NpcAI.eNpcState.eATTACK_READY_TRACE;
			return;
		}

		if (m_fCoolTime > 0)
		{
			return;
		}
		NpcAction attackAction = m_Ai_ActionPool.ObjectNew();
		attackAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.NORAML, new float[] { iSkillCode }, (int)NpcAction.eBasicAttackAction.eATTACK, new float[1], false, null);
		m_ActionController.AddAction(attackAction);
		m_eState = NpcAI.eNpcState.eATTACK;
		// The cool time is a random value between the two table values. Without two entries none
		// is set, so the next idle frame may attack again.
		if (m_NpcProp.Att_CoolTime != null && m_NpcProp.Att_CoolTime.Length > 1)
		{
			m_fCoolTime = UnityEngine.Random.Range(m_NpcProp.Att_CoolTime[0], m_NpcProp.Att_CoolTime[1]);
		}
	}

	static CharacterBase GetPlayer()
	{
		if (PlayerManager.instance.m_PlayerInfo == null || PlayerManager.instance.m_PlayerInfo.Count == 0)
		{
			return null;
		}
		return PlayerManager.instance.m_PlayerInfo[0].playerCharBase;
	}

	CharacterBase FindEnemy(CharacterBase p_Player)
	{
		Vector3 v3Center = p_Player != null ? p_Player.m_MyObj.position : m_CharBaseScr.m_MyObj.position;
		List<CharacterBase> enemies = m_CharBaseScr.m_skSender.GetAllTargets(m_CharBaseScr, eTargetState.eHOSTILE);
		CharacterBase nearest = null;
		float fNearest = float.MaxValue;
		// Enemies farther than 12 from the center are skipped; among the rest, the one nearest the
		// hero wins.
		for (int i = 0; i < enemies.Count; ++i)
		{
			if (FlatDistance(v3Center, enemies[i].m_MyObj.position) > FIGHT_RANGE)
			{
				continue;
			}
			float fLength = FlatDistance(m_CharBaseScr.m_MyObj.position, enemies[i].m_MyObj.position);
			if (fLength < fNearest)
			{
				fNearest = fLength;
				nearest = enemies[i];
			}
		}
		return nearest;
	}

	static float FlatDistance(Vector3 p_A, Vector3 p_B)
	{
		// Height is ignored: points (0,0,0) and (3,5,4) are 5 apart.
		Vector3 v = p_A - p_B;
		v.y = 0;
		return v.magnitude;
	}

	#region AI
	public override CharacterBase GetCharacterBase() { return m_CharBaseScr; }
	public override NpcActionController GetAIController() { return m_ActionController; }

	public override bool GetAvailableRange(float range)
	{
		if (m_CharBaseScr.attackTarget == null)
		{
			return false;
		}
		// The target is in range when the ground distance is at most range plus both radii.
		return FlatDistance(m_CharBaseScr.attackTarget.m_MyObj.position, m_CharBaseScr.m_MyObj.position) <= range + m_CharBaseScr.GetRadius() + m_CharBaseScr.attackTarget.GetRadius();
	}

	public override void SetNavMeshAgent(bool bTurnOn)
	{
		// When turned on with no target, or when turned off, the agent is enabled and its path is
		// cleared.
		if (bTurnOn && m_CharBaseScr.attackTarget != null)
		{
			SetNavMeshAgent(true, m_CharBaseScr.attackTarget.m_MyObj.position);
		}
		else if (m_NavMeshAgent != null)
		{
			if (m_NavMeshAgent.enabled == false)
			{
				m_NavMeshAgent.enabled = true;
			}
			m_NavMeshAgent.ResetPath();
		}
	}

	public override void SetNavMeshAgent(bool bTurnOn, Vector3 DestPosition)
	{
		if (m_NavMeshAgent.enabled == false)
		{
			m_NavMeshAgent.enabled = true;
		}
		if (bTurnOn)
		{
			SetNavMeshAgentSpeed();
			m_NavMeshAgent.SetDestination(DestPosition);
		}
		else
		{
			m_NavMeshAgent.ResetPath();
		}
	}

	public override void SetNavMeshAgentSpeed()
	{
		m_NavMeshAgent.speed = m_CharBaseScr.damageCalculationData.fMOVE_SPEED + m_fCorrectionSpeed;
	}

	public override void SetNavMeshobstacleAvoidanceType(UnityEngine.ObstacleAvoidanceType p_eType) { m_NavMeshAgent.obstacleAvoidanceType = p_eType; }
	public override void SetNavMeshavoidancePriority(int p_iPriority) { m_NavMeshAgent.avoidancePriority = p_iPriority; }
	public override void RollBackNavMeshavoidancePriority() { m_NavMeshAgent.avoidancePriority = m_OriginalNavMeshavoidancePriority; }
	public override void SampleNavMesh(out NavMeshHit hit) { NavMesh.SamplePosition(m_CharBaseScr.m_MyObj.position, out hit, 10.0f, 255); }
	public override bool RayCastNavMesh(Vector3 p_TargetPos, out NavMeshHit hit) { return m_NavMeshAgent.Raycast(p_TargetPos, out hit); }
	public override void GetNavMeshPath(Vector3 p_TargetPos, ref NavMeshPath p_Paths) { }
	public override Vector3 GetNavMeshAgentDest() { return m_NavMeshAgent.destination; }
	public override float GetNavMeshAgentSpeed() { return m_NavMeshAgent.speed; }
	public override void FreezeRotate(bool p_bOn) { m_NavMeshAgent.updateRotation = !p_bOn; }

	public override bool HasPath()
	{
		// A pending path or a disabled agent counts as still having a path. Within stopping
		// distance, the agent counts as having one only while it still has a path and is moving.
		if (m_NavMeshAgent.pathPending || m_NavMeshAgent.enabled == false)
		{
			return true;
		}
		if (m_NavMeshAgent.remainingDistance <= m_NavMeshAgent.stoppingDistance)
		{
			return m_NavMeshAgent.hasPath && m_NavMeshAgent.velocity.sqrMagnitude > 0f;
		}
		return true;
	}

	public override void NavMeshAgentMove(Vector3 p_Offset) { m_NavMeshAgent.Move(p_Offset); }
	public override NavMeshPathStatus NavPathState() { return m_NavMeshAgent.path.status; }

	public override List<CharacterBase> FindTarget(eTargetState p_TargetState, eCharacter[] p_TargetClass, int p_AggroRank)
	{
		// The class and aggro rank arguments are not used; every target in the given state is
		// returned.
		return m_CharBaseScr.m_skSender.GetAllTargets(m_CharBaseScr, p_TargetState);
	}

	public override void SetAniEnd(MOTION_STATE eMotionState) { m_eEndMotionState = eMotionState; }
	public override NpcInfo.NpcProp GetNpcProp() { return m_NpcProp; }
	public override PlayerInfo GetPlayProp() { return null; }
	public override PlayerNpcInfo.PlayerNpcProp GetPlayerNpcProp() { return m_PlayerNpcProp; }
	public override bool IsBattle() { return m_CharBaseScr != null && m_CharBaseScr.attackTarget != null; }
	public override bool GetCollisionDetection() { return m_NavMeshAgent != null && m_NavMeshAgent.enabled; }
	#endregion

	protected override void Destroy()
	{
		End();
		m_ActionController = null;
		SafeRelease(m_NpcProp);
		SafeRelease(m_CharBaseScr);
		SafeRelease(m_NavMeshAgent);
	}
}
