/*
 * Each frame Update ticks the skill cool-downs, lines up the local hero's auto state with the
 * per-mode auto button, advances eAutoProcessState and then runs the queued NpcActions. In ePlay,
 * UpdateAutoPlay makes one decision each time the action queue is empty: it finds the nearest
 * hostile, picks a ready skill or the next combo attack, and queues either a move toward the
 * target or the attack. Server calls and skill buttons queue or replace actions through the same
 * NpcActionController, so they share one queue with the auto decisions. SetCharacter_Auto must run
 * before any of this does work.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The AI of a player's hero. In auto play it finds the nearest enemy, runs to it, attacks with
/// the stance's normal combo and, with auto skill on, uses its equipped skills when their
/// cool-down is over. Out of auto play it only runs the actions that the controls or the server
/// give it. Remote players are moved by the server's moves (SetMoveState, SetAttackReadyCompleteState).
/// </summary>
public class AutoAI : AI
{
	/// <summary>
	/// eNone: no auto play; eReady: starts when the hero can act; ePlay: playing; eEnding: stops
	/// once the running action ends; eDISABLE: the player controls the hero.
	/// </summary>
	public enum eAutoProcessState
	{
		eNone = 0,
		eReady,
		ePlay,
		eEnding,
		eDISABLE,
	}

	/// <summary>
	/// Records what the AI last started, for GetAutoState. It is written by the auto decisions, the
	/// server-driven setters and the death check in Update.
	/// </summary>
	public enum eAutoState
	{
		eIDLE,
		eTRACE,
		eATTACK,
		eSKILL,
		eMOVE,
		eREVIVAL,
		eDIE,
	}

	// 자동 전투 중 적을 찾는 거리(테이블 값이 없을 때)
	public const float DEFAULT_SEARCH_RANGE = 1000f;

	/// <summary>
	/// Built in Awake. Update calls UpdateActions at the end of every frame in every auto state, so
	/// actions queued earlier in the frame run in that same frame.
	/// </summary>
	[System.NonSerialized] public NpcActionController m_ActionController;
	/// <summary>
	/// Set to NORMAL on each auto normal attack. SetAniEnd sets it back to NONE when a combo motion
	/// ends with at most one action left.
	/// </summary>
	public eATTACKCOMBO_TREE m_AtkComboTree = eATTACKCOMBO_TREE.NONE;

	PlayerInfo m_PlayerInfo;
	CharacterBase m_CharBaseScr;
	NavMeshAgent m_NavMeshAgent;
	eAutoState m_eAutoState = eAutoState.eIDLE;
	/// <summary>
	/// Grows by one per auto normal attack and is read modulo the stance's attack list.
	/// SetCharacter_Auto resets it to 0, and so does GetNormalAttack on a zero slot.
	/// </summary>
	int m_iComboIndex;
	/// <summary>
	/// Maps a skill code to its remaining cool-down in seconds. A key being present is what makes a
	/// skill not ready, and UpdateCoolTimes removes the key once the time runs out.
	/// </summary>
	Dictionary<int, float> m_SkillCoolTimes = new Dictionary<int, float>();

	void Awake()
	{
		// Until SetCharacter_Auto sets m_CharBaseScr, Update returns at once, so only the
		// controller and the state exist after Awake.
		m_ActionController = new NpcActionController(this);
		m_ActionController.Init();
		m_eAutoPlayState = eAutoProcessState.eNone;
	}

	/// <summary>
	/// Joins the AI to its hero and the player's data.
	/// </summary>
	public void SetCharacter_Auto(PlayerInfo p_PlayerInfo)
	{
		m_PlayerInfo = p_PlayerInfo;
		m_CharBaseScr = GetComponent<CharacterBase>();
		m_NavMeshAgent = GetComponent<NavMeshAgent>();
		if (m_NavMeshAgent == null)
		{
			// Adds an agent when the prefab has none, so every later m_NavMeshAgent use can assume
			// it exists.
			m_NavMeshAgent = gameObject.AddComponent<NavMeshAgent>();
		}
		m_NavMeshAgent.radius = m_CharBaseScr.GetRadius();
		m_NavMeshAgent.stoppingDistance = 0.1f;
		// The very high acceleration and turn speed make the hero start and face its path almost
		// at once.
		m_NavMeshAgent.acceleration = 1000f;
		m_NavMeshAgent.angularSpeed = 720f;
		// Saved so that RollBackNavMeshavoidancePriority can undo SetNavMeshavoidancePriority.
		m_OriginalNavMeshavoidancePriority = m_NavMeshAgent.avoidancePriority;
		m_eMoveType = eMoveType.eRUN;
		m_iComboIndex = 0;
		m_SkillCoolTimes.Clear();
	}

	#region auto play
	public override AutoAI.eAutoProcessState GetAutoPlayState()
	{
		return m_eAutoPlayState;
	}

	public override void SetAutoPlayState(eAutoProcessState p_eState)
	{
		m_eAutoPlayState = p_eState;
		// Only eNone and eDISABLE clear the decision state; eReady, ePlay and eEnding keep the
		// last m_eAutoState.
		if (p_eState == eAutoProcessState.eNone || p_eState == eAutoProcessState.eDISABLE)
		{
			m_eAutoState = eAutoState.eIDLE;
		}
	}

	/// <summary>
	/// Stops the auto play: the running action ends when it may be cut off, and the hero stands.
	/// </summary>
	public override void StopAutoPlay()
	{
		// Only ePlay turns into eNone. An eReady state is left as is, so Update may still move it
		// to ePlay.
		if (m_eAutoPlayState == eAutoProcessState.ePlay)
		{
			m_eAutoPlayState = eAutoProcessState.eNone;
		}
		// A non-cancellable action keeps running to its end. No new decision follows it, because
		// the state is no longer ePlay.
		if (m_ActionController.IsCurActionCancelAble())
		{
			m_ActionController.RemoveAllAction();
		}
		if (m_NavMeshAgent != null && m_NavMeshAgent.enabled)
		{
			m_NavMeshAgent.ResetPath();
		}
		m_eAutoState = eAutoState.eIDLE;
	}

	public override bool CheckMontionStateChange()
	{
		if (m_CharBaseScr == null || m_CharBaseScr.m_CharState == CHAR_STATE.DEATH)
		{
			return false;
		}
		// True when nothing is queued, or when the running action may be cut off.
		return m_ActionController.GetActionCount() == 0 || m_ActionController.IsCurActionCancelAble();
	}

	public eAutoState GetAutoState()
	{
		return m_eAutoState;
	}
	#endregion

	void Update()
	{
		// Returning here also freezes cool-downs and action updates while everyone is held still.
		if (m_CharBaseScr == null || InGameManager.instance.DontMoveEveryOne())
		{
			return;
		}

		// Runs before the death check, so cool-downs keep counting down while the hero is dead.
		UpdateCoolTimes();

		if (m_CharBaseScr.m_CharState == CHAR_STATE.DEATH)
		{
			m_eAutoState = eAutoState.eDIE;
			// Returning skips UpdateActions, so no queued action advances while the hero is dead.
			return;
		}

		FollowAutoButton();

		switch (m_eAutoPlayState)
		{
			case eAutoProcessState.eReady:
				// Auto play begins only once the hero can change its motion and the match is in
				// ePLAY. The first decision comes on the next frame.
				if (CheckMontionStateChange() && InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY)
				{
					m_eAutoPlayState = eAutoProcessState.ePlay;
				}
				break;
			case eAutoProcessState.ePlay:
				if (InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY)
				{
					UpdateAutoPlay();
				}
				break;
			case eAutoProcessState.eEnding:
				// eEnding lasts until the queue is empty, so the last auto action finishes before
				// the state drops to eNone.
				if (m_ActionController.GetActionCount() == 0)
				{
					m_eAutoPlayState = eAutoProcessState.eNone;
					m_eAutoState = eAutoState.eIDLE;
				}
				break;
		}

		m_ActionController.UpdateActions();
	}

	/// <summary>
	/// The auto battle button (PlayerManager.SetCheckAuto: a flag for each game mode) switches the
	/// local hero's auto play on and off, but in PvP (its countdown starts it); the other heroes are
	/// driven by their modes.
	/// </summary>
	void FollowAutoButton()
	{
		SceneManager.eGAMEMODE eMode = SceneManager.instance.GetCurGameMode();
		bool[] autoInMode = PlayerManager.instance.m_bCheckAutoInMpde;
		// Returns when there are no flags, when the mode index lies past the array, in PvP, or for
		// any hero but the local one.
		if (autoInMode == null || (int)eMode >= autoInMode.Length || eMode == SceneManager.eGAMEMODE.eMODE_PVP || IsLocalHero() == false)
		{
			return;
		}

		if (autoInMode[(int)eMode])
		{
			// A flag that is on only wakes eNone. eDISABLE and the running states stay as they
			// are.
			if (m_eAutoPlayState == eAutoProcessState.eNone)
			{
				m_eAutoPlayState = eAutoProcessState.eReady;
			}
		}
		else if (PlayerManager.instance.m_bAutoPlay == false && (m_eAutoPlayState == eAutoProcessState.eReady || m_eAutoPlayState == eAutoProcessState.ePlay))
		{
			// Reached when this mode's flag is off and the global m_bAutoPlay is off too. eEnding
			// and eDISABLE are not touched here.
			m_eAutoPlayState = eAutoProcessState.eNone;
			StopAutoPlay();
		}
	}

	bool IsLocalHero()
	{
		List<PlayerInfo> players = PlayerManager.instance.m_PlayerInfo;
		// The local hero is the one whose character sits in the player list at MYPLAYER_INDEX.
		return players != null && players.Count > 0 && players[PlayerManager.MYPLAYER_INDEX].playerCharBase == m_CharBaseScr;
	}

	void UpdateCoolTimes()
	{
		if (m_SkillCoolTimes.Count == 0)
		{
			return;
		}
		// The keys are copied first because entries are removed or rewritten inside the loop. For
		// example, 2.0 s left with a 0.5 s frame becomes 1.5 s, while 0.3 s left is removed.
		List<int> keys = new List<int>(m_SkillCoolTimes.Keys);
		for (int i = 0; i < keys.Count; ++i)
		{
			float fRemain = m_SkillCoolTimes[keys[i]] - Time.deltaTime;
			if (fRemain <= 0)
			{
				m_SkillCoolTimes.Remove(keys[i]);
			}
			else
			{
				m_SkillCoolTimes[keys[i]] = fRemain;
			}
		}
	}

	/// <summary>
	/// One decision of the auto play, made when no action runs: pick the nearest enemy, then use a
	/// ready skill (auto skill on) or the next normal attack, or run to it first.
	/// </summary>
	void UpdateAutoPlay()
	{
		// One decision per empty queue, so each move or attack ends before the next one is chosen.
		if (m_ActionController.GetActionCount() > 0)
		{
			return;
		}

		CharacterBase target = FindNearestEnemy();
		// Set even when null, which clears the old target when no enemy is in range.
		m_CharBaseScr.SetAttackTarget(target, false);
		if (target == null)
		{
			m_eAutoState = eAutoState.eIDLE;
			return;
		}

		// A ready skill comes first when auto skill is on; otherwise the next combo attack is
		// used. A code of 0 means nothing can be used this frame.
		int iSkillCode = PlayerManager.instance.m_bAutoPlay_SKill ? GetReadySkill() : 0;
		bool bSkill = iSkillCode != 0;
		if (bSkill == false)
		{
			iSkillCode = GetNormalAttack();
		}
		if (iSkillCode == 0)
		{
			return;
		}

		CAttackInfo attackInfo = m_CharBaseScr.GetAttackInfo(iSkillCode);
		if (attackInfo == null)
		{
			return;
		}

		float fRange = attackInfo.skillinfo.skill_Dist;
		if (IsInRange(target, fRange) == false)
		{
			// Out of reach, the hero runs toward the target instead. The stop distance is max(0.1,
			// range*0.8) plus both radii: range 2 with radii 0.5 and 1 gives 1.6+1.5=3.1. That is
			// inside the 3.5 reach, so the next decision attacks.
			Vector3 v3Goal = target.m_MyObj.position;
			NpcAction moveAction = m_Ai_ActionPool.ObjectNew();
			moveAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.MOVE, new float[] { v3Goal.x, v3Goal.y, v3Goal.z }, (int)NpcAction.eBasicMoveAction.eMOVEREQUEST,
				new float[] { Mathf.Max(0.1f, fRange * 0.8f) + m_CharBaseScr.GetRadius() + target.GetRadius() }, true, null);
			m_ActionController.AddAction(moveAction);
			m_eAutoState = eAutoState.eTRACE;
			return;
		}

		// The hero turns toward the target before the attack is queued.
		m_CharBaseScr.LookAtY(target.m_MyObj.position);
		NpcAction attackAction = m_Ai_ActionPool.ObjectNew();
		attackAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)(bSkill ? NpcAction.eBasicActionType.SKILL : NpcAction.eBasicActionType.NORAML), new float[] { iSkillCode },
			(int)NpcAction.eBasicAttackAction.eATTACK, new float[1], false, null);
		m_ActionController.AddAction(attackAction);

		if (bSkill)
		{
			// The cool-down starts when the skill is queued, not when it hits.
			m_SkillCoolTimes[iSkillCode] = attackInfo.skillinfo.coolTime;
			m_eAutoState = eAutoState.eSKILL;
		}
		else
		{
			m_AtkComboTree = eATTACKCOMBO_TREE.NORMAL;
			// Only normal attacks advance the combo; skills leave the combo index where it is.
			++m_iComboIndex;
			m_eAutoState = eAutoState.eATTACK;
		}
	}

	bool IsInRange(CharacterBase p_Target, float p_fRange)
	{
		// Reach counts both radii, for example 2+0.5+1=3.5. Squared distances are compared and
		// height is ignored.
		float fReach = p_fRange + m_CharBaseScr.GetRadius() + p_Target.GetRadius();
		Vector3 v = p_Target.m_MyObj.position - m_CharBaseScr.m_MyObj.position;
		v.y = 0;
		return v.sqrMagnitude <= fReach * fReach;
	}

	CharacterBase FindNearestEnemy()
	{
		// Uses the player's autoTarget_Area when it is positive, and DEFAULT_SEARCH_RANGE
		// otherwise.
		float fSearch = DEFAULT_SEARCH_RANGE;
		if (m_PlayerInfo != null && m_PlayerInfo.playerDataInfo != null && m_PlayerInfo.playerDataInfo.autoTarget_Area > 0)
		{
			fSearch = m_PlayerInfo.playerDataInfo.autoTarget_Area;
		}

		List<CharacterBase> enemies = m_CharBaseScr.m_skSender.GetAllTargets(m_CharBaseScr, eTargetState.eHOSTILE);
		CharacterBase nearest = null;
		// Starting from the squared search radius keeps only enemies inside it. Because the test
		// is <=, a later enemy at the same distance wins.
		float fNearest = fSearch * fSearch;
		for (int i = 0; i < enemies.Count; ++i)
		{
			NpcAI npcAI = enemies[i].m_CharAi as NpcAI;
			// NPCs marked non-battle are never picked. Targets without an NpcAI, such as players,
			// are always kept.
			if (npcAI != null && npcAI.m_NpcProp != null && npcAI.m_NpcProp.Battle_Type == eNPC_BATTLE_TYPE.eNON_BATTLE)
			{
				continue;
			}
			Vector3 v = enemies[i].m_MyObj.position - m_CharBaseScr.m_MyObj.position;
			v.y = 0;
			if (v.sqrMagnitude <= fNearest)
			{
				fNearest = v.sqrMagnitude;
				nearest = enemies[i];
			}
		}
		return nearest;
	}

	/// <summary>
	/// The next attack of the stance's normal combo.
	/// </summary>
	int GetNormalAttack()
	{
		PlayerStanceInfo stance = GetStance();
		if (stance == null || stance.m_nNormalAttackID == null || stance.m_nNormalAttackID.Length == 0)
		{
			return 0;
		}
		// The index wraps around the list: 3 attacks and index 4 gives slot 1. A zero slot
		// restarts the combo from slot 0.
		int iCode = stance.m_nNormalAttackID[m_iComboIndex % stance.m_nNormalAttackID.Length];
		if (iCode == 0)
		{
			m_iComboIndex = 0;
			iCode = stance.m_nNormalAttackID[0];
		}
		return iCode;
	}

	/// <summary>
	/// An equipped skill whose cool-down is over, 0 when none is.
	/// </summary>
	int GetReadySkill()
	{
		if (m_PlayerInfo == null || m_PlayerInfo.curSkillSlots == null)
		{
			return 0;
		}
		// Slots are tried in order, and the first one that is set, not cooling down and of active
		// type is used.
		for (int i = 0; i < m_PlayerInfo.curSkillSlots.Length; ++i)
		{
			int iCode = (int)m_PlayerInfo.curSkillSlots[i];
			if (iCode == 0 || m_SkillCoolTimes.ContainsKey(iCode))
			{
				continue;
			}
			CAttackInfo attackInfo = m_CharBaseScr.GetAttackInfo(iCode);
			if (attackInfo != null && attackInfo.skillinfo.skill_Type == eSkillActiveType.eACTIVE)
			{
				return iCode;
			}
		}
		return 0;
	}

	/// <summary>
	/// The hero's stance as an index of its class's stance list (stance types count from 1).
	/// </summary>
	public int GetStanceForIndex()
	{
		if (m_PlayerInfo == null)
		{
			return 0;
		}
		// Stance type 1 maps to index 0, and 0 or less clamps to 0.
		return Mathf.Max(0, (int)m_PlayerInfo.m_eStanceType - 1);
	}

	public PlayerStanceInfo GetStance()
	{
		if (m_PlayerInfo == null || PlayerManager.instance.m_PlayerStanceData == null)
		{
			return null;
		}
		List<PlayerStanceInfo> stances;
		// Stance lists are keyed by job type. An index past the list's end falls back to the first
		// stance.
		if (PlayerManager.instance.m_PlayerStanceData.TryGetValue((int)m_PlayerInfo.jobType, out stances) == false || stances.Count == 0)
		{
			return null;
		}
		int iStance = GetStanceForIndex();
		if (iStance >= stances.Count)
		{
			iStance = 0;
		}
		return stances[iStance];
	}

	/// <summary>
	/// Uses a skill now, ahead of the auto play's next choice (a bonus skill, a skill button).
	/// False when the hero can't act.
	/// </summary>
	public bool UseSkillNow(int p_iSkillCode)
	{
		if (m_CharBaseScr == null || m_CharBaseScr.m_CharState == CHAR_STATE.DEATH || m_CharBaseScr.GetAttackInfo(p_iSkillCode) == null)
		{
			return false;
		}
		// No cool-down is started here; callers do that with StartSkillCoolTime.
		NpcAction skillAction = m_Ai_ActionPool.ObjectNew();
		skillAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.SKILL, new float[] { p_iSkillCode }, (int)NpcAction.eBasicSkillAction.eHOLD, new float[1], false, null);
		// If the running action can't be replaced, the new action goes back to the pool and
		// nothing is queued.
		if (m_ActionController.ChangeActionOrSkip(skillAction) == false)
		{
			m_Ai_ActionPool.ObjectDelete(skillAction);
			return false;
		}
		m_eAutoState = eAutoState.eSKILL;
		return true;
	}

	/// <summary>
	/// Whether a skill can be used now (not cooling down).
	/// </summary>
	public bool IsSkillReady(int p_iSkillCode)
	{
		return m_SkillCoolTimes.ContainsKey(p_iSkillCode) == false;
	}

	/// <summary>
	/// Starts a skill's cool-down (a skill used from the skill buttons).
	/// </summary>
	public void StartSkillCoolTime(int p_iSkillCode)
	{
		CAttackInfo attackInfo = m_CharBaseScr.GetAttackInfo(p_iSkillCode);
		// A skill with no positive cool-time gets no entry, so it stays ready.
		if (attackInfo != null && attackInfo.skillinfo.coolTime > 0)
		{
			m_SkillCoolTimes[p_iSkillCode] = attackInfo.skillinfo.coolTime;
		}
	}

	#region server driven (other players)
	public void SetMoveState(Vector3 p_v3Goal)
	{
		NpcAction moveAction = m_Ai_ActionPool.ObjectNew();
		// A server move replaces the current action with eMOVE and no stop distance. If it can't
		// replace it, the move is dropped back to the pool.
		moveAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.MOVE, new float[] { p_v3Goal.x, p_v3Goal.y, p_v3Goal.z }, (int)NpcAction.eBasicMoveAction.eMOVE, new float[] { 0 }, true, null);
		if (m_ActionController.ChangeActionOrSkip(moveAction) == false)
		{
			m_Ai_ActionPool.ObjectDelete(moveAction);
		}
		else
		{
			m_eAutoState = eAutoState.eMOVE;
		}
	}

	public void SetAttackReadyCompleteState(long p_lSkillCode)
	{
		NpcAction attackAction = m_Ai_ActionPool.ObjectNew();
		attackAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.NORAML, new float[] { p_lSkillCode }, (int)NpcAction.eBasicAttackAction.eATTACK_ONLY, new float[1], false, null);
		// Unlike a move, a server attack that can't replace the current action is queued behind
		// it, so it is never dropped.
		if (m_ActionController.ChangeActionOrSkip(attackAction) == false)
		{
			m_ActionController.AddAction(attackAction);
		}
		m_eAutoState = eAutoState.eATTACK;
	}

	public void SetSkillState(long p_lSkillCode)
	{
		NpcAction skillAction = m_Ai_ActionPool.ObjectNew();
		skillAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.SKILL, new float[] { p_lSkillCode }, (int)NpcAction.eBasicSkillAction.eHOLD, new float[1], false, null);
		if (m_ActionController.ChangeActionOrSkip(skillAction) == false)
		{
			m_ActionController.AddAction(skillAction);
		}
		m_eAutoState = eAutoState.eSKILL;
	}

	public void SetRevivalState()
	{
		// All queued actions are cleared before the revival, so nothing from before death resumes.
		m_ActionController.RemoveAllAction();
		m_CharBaseScr.SetCharRevival();
		m_eAutoState = eAutoState.eREVIVAL;
	}
	#endregion

	#region AI
	public override CharacterBase GetCharacterBase() { return m_CharBaseScr; }
	public override NpcActionController GetAIController() { return m_ActionController; }

	public override bool GetAvailableRange(float range)
	{
		if (m_CharBaseScr.attackTarget == null)
		{
			return false;
		}
		return IsInRange(m_CharBaseScr.attackTarget, range);
	}

	public override void SetNavMeshAgent(bool bTurnOn)
	{
		// With a target, this paths to the target. Without one, or when turning off, the agent is
		// still enabled and only its path is cleared.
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
		// Speed is the base move speed plus the combo move bonus plus m_fCorrectionSpeed.
		m_NavMeshAgent.speed = m_CharBaseScr.damageCalculationData.fMOVE_SPEED + m_CharBaseScr.damageCalculationData.fCOMBOMOVE_SPEED + m_fCorrectionSpeed;
	}

	public override void SetNavMeshobstacleAvoidanceType(UnityEngine.ObstacleAvoidanceType p_eType) { m_NavMeshAgent.obstacleAvoidanceType = p_eType; }
	public override void SetNavMeshavoidancePriority(int p_iPriority) { m_NavMeshAgent.avoidancePriority = p_iPriority; }
	public override void RollBackNavMeshavoidancePriority() { m_NavMeshAgent.avoidancePriority = m_OriginalNavMeshavoidancePriority; }
	/// <summary>
	/// Searches up to 10 units around the hero for the nearest NavMesh point in area mask 255.
	/// </summary>
	public override void SampleNavMesh(out NavMeshHit hit) { NavMesh.SamplePosition(m_CharBaseScr.m_MyObj.position, out hit, 10.0f, 255); }
	public override bool RayCastNavMesh(Vector3 p_TargetPos, out NavMeshHit hit) { return m_NavMeshAgent.Raycast(p_TargetPos, out hit); }
	public override void GetNavMeshPath(Vector3 p_TargetPos, ref NavMeshPath p_Paths) { }
	public override Vector3 GetNavMeshAgentDest() { return m_NavMeshAgent.destination; }
	public override float GetNavMeshAgentSpeed() { return m_NavMeshAgent.speed; }
	public override void FreezeRotate(bool p_bOn) { m_NavMeshAgent.updateRotation = !p_bOn; }

	public override bool HasPath()
	{
		// While a path is still pending, or the agent is off, the hero counts as still moving.
		if (m_NavMeshAgent.pathPending || m_NavMeshAgent.enabled == false)
		{
			return true;
		}
		if (m_NavMeshAgent.remainingDistance <= m_NavMeshAgent.stoppingDistance)
		{
			// Within stopping distance, the path counts only while the agent still has one and is
			// still moving.
			return m_NavMeshAgent.hasPath && m_NavMeshAgent.velocity.sqrMagnitude > 0f;
		}
		return true;
	}

	public override void NavMeshAgentMove(Vector3 p_Offset) { m_NavMeshAgent.Move(p_Offset); }
	public override NavMeshPathStatus NavPathState() { return m_NavMeshAgent.path.status; }

	public override List<CharacterBase> FindTarget(eTargetState p_TargetState, eCharacter[] p_TargetClass, int p_AggroRank)
	{
		// The class filter and aggro rank are ignored; every target of the asked state is
		// returned.
		return m_CharBaseScr.m_skSender.GetAllTargets(m_CharBaseScr, p_TargetState);
	}

	public override void SetAniEnd(MOTION_STATE eMotionState)
	{
		m_eEndMotionState = eMotionState;
		// A combo that ends with at most one action left resets the combo tree, so the next combo
		// starts fresh.
		if (eMotionState == MOTION_STATE.eMOTION_ATTACK_COMBO && m_ActionController.GetActionCount() <= 1)
		{
			m_AtkComboTree = eATTACKCOMBO_TREE.NONE;
		}
	}

	public override NpcInfo.NpcProp GetNpcProp() { return null; }
	public override PlayerInfo GetPlayProp() { return m_PlayerInfo; }
	public override PlayerNpcInfo.PlayerNpcProp GetPlayerNpcProp() { return null; }
	public override bool IsBattle() { return m_CharBaseScr != null && m_CharBaseScr.attackTarget != null; }
	public override bool GetCollisionDetection() { return m_NavMeshAgent != null && m_NavMeshAgent.enabled; }
	#endregion

	protected override void Destroy()
	{
		// End runs before the references are dropped.
		End();
		m_ActionController = null;
		m_SkillCoolTimes.Clear();
		SafeRelease(m_PlayerInfo);
		SafeRelease(m_CharBaseScr);
		SafeRelease(m_NavMeshAgent);
	}
}
