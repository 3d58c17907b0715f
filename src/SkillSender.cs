using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Deals a character's skill: finds who the skill reaches (one target, or everyone in its area and
/// angle, on the side the skill aims at), rolls each hit through DamageManager with the two
/// characters' DamageCalculationData, puts the skill's other affects on them as buffs and lets the
/// target take the hit. With p_bCollectOnly the targets and their damage are only gathered (online,
/// the client reports them and the server's broadcast hits the targets).
/// </summary>
public class SkillSender : MonoBehaviour
{
	List<CharacterBase> m_TargetsInRange = new List<CharacterBase>();
	List<CharacterBase> m_ExceptionTargets = new List<CharacterBase>();

	/// <summary>
	/// The targets the last DoSkill reached.
	/// </summary>
	public List<CharacterBase> GetTargetsInRange()
	{
		return m_TargetsInRange;
	}

	/// <summary>
	/// A target the next hits leave out (a penetrating shot does not hit the same one twice).
	/// </summary>
	public void AddExceptionTarget(CharacterBase p_Target)
	{
		if (p_Target != null && m_ExceptionTargets.Contains(p_Target) == false)
		{
			m_ExceptionTargets.Add(p_Target);
		}
	}

	public void ClearExceptionTarget()
	{
		m_ExceptionTargets.Clear();
	}

	/// <summary>
	/// Every living character on the battle field that p_Src treats as hostile (its enemies) or
	/// friendly (its side, itself included).
	/// </summary>
	public List<CharacterBase> GetAllTargets(CharacterBase p_Src, eTargetState p_eTargetState)
	{
		List<CharacterBase> targets = new List<CharacterBase>();
		List<CharacterBase> candidates = new List<CharacterBase>();

		List<PlayerInfo> players = PlayerManager.instance.m_PlayerInfo;
		for (int i = 0; players != null && i < players.Count; ++i)
		{
			if (players[i].playerCharBase != null)
			{
				candidates.Add(players[i].playerCharBase);
			}
		}
		candidates.AddRange(NpcManager.instance.m_PlayerSummonObjs);
		candidates.AddRange(NpcManager.instance.GetNpcTargetsBySpwaned());

		for (int i = 0; i < candidates.Count; ++i)
		{
			CharacterBase candidate = candidates[i];
			if (candidate == null || candidate.gameObject.activeInHierarchy == false || candidate.m_CharState == CHAR_STATE.DEATH || targets.Contains(candidate))
			{
				continue;
			}
			if (IsTargetSide(p_Src, candidate, p_eTargetState))
			{
				targets.Add(candidate);
			}
		}
		return targets;
	}

	static bool IsTargetSide(CharacterBase p_Src, CharacterBase p_Dest, eTargetState p_eTargetState)
	{
		switch (p_eTargetState)
		{
			case eTargetState.eHOSTILE:		return CharacterBase.IsEnemy(p_Src, p_Dest);
			case eTargetState.eFRIENDLY:	return CharacterBase.IsEnemy(p_Src, p_Dest) == false;
			case eTargetState.eANY:			return true;
		}
		return false;
	}

	/// <summary>
	/// Deals the skill aimed at p_goTarget (or, with no target, in front of the caster).
	/// </summary>
	public void DoSkill(CharacterBase p_Src, GameObject p_goTarget, SkillDataInfo.SkillInfo p_SkillInfo, int p_iHitIndex, bool p_bCollectOnly)
	{
		Vector3 v3Center = p_Src.m_MyObj.position;
		CharacterBase target = p_goTarget != null ? p_goTarget.GetComponent<CharacterBase>() : null;
		m_TargetsInRange = FindTargets(p_Src, target, v3Center, p_SkillInfo, true);
		Deal(p_Src, m_TargetsInRange, p_SkillInfo, p_iHitIndex, p_bCollectOnly);
	}

	/// <summary>
	/// Deals the skill around a point of the field (an area skill cast on a place).
	/// </summary>
	public void DoSkill(CharacterBase p_Src, Vector3 p_v3Position, SkillDataInfo.SkillInfo p_SkillInfo, int p_iHitIndex, bool p_bCollectOnly)
	{
		m_TargetsInRange = FindTargets(p_Src, null, p_v3Position, p_SkillInfo, false);
		Deal(p_Src, m_TargetsInRange, p_SkillInfo, p_iHitIndex, p_bCollectOnly);
	}

	/// <summary>
	/// Deals the skill on targets already found (those a projectile met).
	/// </summary>
	public void DoSkill(CharacterBase p_Src, List<CharacterBase> p_Targets, SkillDataInfo.SkillInfo p_SkillInfo, bool p_bCollectOnly)
	{
		m_TargetsInRange = new List<CharacterBase>();
		for (int i = 0; p_Targets != null && i < p_Targets.Count; ++i)
		{
			if (p_Targets[i] != null && p_Targets[i].m_CharState != CHAR_STATE.DEATH && m_ExceptionTargets.Contains(p_Targets[i]) == false)
			{
				m_TargetsInRange.Add(p_Targets[i]);
			}
		}
		Deal(p_Src, m_TargetsInRange, p_SkillInfo, 0, p_bCollectOnly);
	}

	/// <summary>
	/// Who the skill reaches. A self skill reaches the caster only. An area skill reaches everyone
	/// of its side within area_Size (edge to edge) of the centre and, from the caster, within
	/// area_Angle of its facing. A single-target skill reaches the given target when it is in range
	/// (skill_Dist), else the nearest one in range.
	/// </summary>
	List<CharacterBase> FindTargets(CharacterBase p_Src, CharacterBase p_Target, Vector3 p_v3Center, SkillDataInfo.SkillInfo p_SkillInfo, bool p_bFromCaster)
	{
		List<CharacterBase> result = new List<CharacterBase>();
		if (p_SkillInfo.target_Type == eTargetType.eSELF)
		{
			result.Add(p_Src);
			return result;
		}

		eTargetState eState = p_SkillInfo.target_State == eTargetState.eNONE ? eTargetState.eHOSTILE : p_SkillInfo.target_State;
		List<CharacterBase> candidates = GetAllTargets(p_Src, eState);
		for (int i = candidates.Count - 1; i >= 0; --i)
		{
			if (m_ExceptionTargets.Contains(candidates[i]))
			{
				candidates.RemoveAt(i);
			}
		}

		if (p_SkillInfo.target_Type == eTargetType.eAREA)
		{
			float fRange = p_SkillInfo.area_Size > 0 ? p_SkillInfo.area_Size : p_SkillInfo.skill_Dist;
			for (int i = 0; i < candidates.Count; ++i)
			{
				if (IsInRange(p_Src, candidates[i], p_v3Center, fRange) &&
					(p_bFromCaster == false || IsInAngle(p_Src, candidates[i], p_SkillInfo.area_Angle)))
				{
					result.Add(candidates[i]);
				}
			}
			return result;
		}

		float fDist = p_SkillInfo.skill_Dist;
		if (p_Target != null && candidates.Contains(p_Target) && IsInRange(p_Src, p_Target, p_v3Center, fDist))
		{
			result.Add(p_Target);
			return result;
		}

		CharacterBase nearest = null;
		float fNearest = float.MaxValue;
		for (int i = 0; i < candidates.Count; ++i)
		{
			if (IsInRange(p_Src, candidates[i], p_v3Center, fDist) == false || (p_bFromCaster && IsInAngle(p_Src, candidates[i], p_SkillInfo.area_Angle) == false))
			{
				continue;
			}
			float fLength = FlatDistance(p_v3Center, candidates[i].m_MyObj.position);
			if (fLength < fNearest)
			{
				fNearest = fLength;
				nearest = candidates[i];
			}
		}
		if (nearest != null)
		{
			result.Add(nearest);
		}
		return result;
	}

	static float FlatDistance(Vector3 p_A, Vector3 p_B)
	{
		Vector3 v = p_A - p_B;
		v.y = 0;
		return v.magnitude;
	}

	static bool IsInRange(CharacterBase p_Src, CharacterBase p_Dest, Vector3 p_v3Center, float p_fRange)
	{
		float fReach = p_fRange + p_Dest.GetRadius();
		if (p_Dest != p_Src)
		{
			fReach += p_Src.GetRadius();
		}
		return FlatDistance(p_v3Center, p_Dest.m_MyObj.position) <= fReach;
	}

	/// <summary>
	/// An angle of 0 or 360 and more is all around.
	/// </summary>
	static bool IsInAngle(CharacterBase p_Src, CharacterBase p_Dest, int p_iAngle)
	{
		if (p_iAngle <= 0 || p_iAngle >= 360 || p_Src == p_Dest)
		{
			return true;
		}
		Vector3 v3Dir = p_Dest.m_MyObj.position - p_Src.m_MyObj.position;
		v3Dir.y = 0;
		if (v3Dir.sqrMagnitude < 0.0001f)
		{
			return true;
		}
		Vector3 v3Forward = p_Src.m_MyObj.forward;
		v3Forward.y = 0;
		return Vector3.Angle(v3Forward, v3Dir) <= p_iAngle * 0.5f;
	}

	/// <summary>
	/// Each damage affect of the skill (physical damage ratio or add) is one roll: a miss shows
	/// "miss", a hit adds DamageManager's damage. The skill's other affects go on the target as
	/// buffs. Then the target takes the hit.
	/// </summary>
	void Deal(CharacterBase p_Src, List<CharacterBase> p_Targets, SkillDataInfo.SkillInfo p_SkillInfo, int p_iHitIndex, bool p_bCollectOnly)
	{
		for (int i = 0; i < p_Targets.Count; ++i)
		{
			CharacterBase target = p_Targets[i];
			target.m_HitSkillNetData.Clear();

			double dDamage = 0;
			bool bCritical = false;
			bool bMiss = false;
			bool bDamageSkill = false;

			for (int iAffect = 0; iAffect < p_SkillInfo.system_Affect_Code.Count; ++iAffect)
			{
				eAffectCode eCode = p_SkillInfo.system_Affect_Code[iAffect];
				if (eCode == eAffectCode.ePHYSICAL_DAMAGE_RATIO || eCode == eAffectCode.ePHYSICAL_DAMAGE_ADD)
				{
					bDamageSkill = true;
					if (DamageManager.instance.AccuracyValid(p_Src.damageCalculationData, target.damageCalculationData, p_SkillInfo, iAffect) == false)
					{
						bMiss = true;
						continue;
					}
					bool bCri = false;
					dDamage += DamageManager.instance.DamageProcess(p_Src.damageCalculationData, target.damageCalculationData, p_SkillInfo, iAffect, ref bCri, (byte)p_Src.m_CharacterType, (byte)target.m_CharacterType);
					bCritical |= bCri;
				}
				else if (target.m_BuffController != null && p_bCollectOnly == false)
				{
					BuffData buff = BuffController.CreateBuffFactory(p_Src, target.m_BuffController, p_SkillInfo, iAffect);
					if (buff != null)
					{
						target.m_BuffController.AddBuff(buff);
					}
				}
			}

			if (bDamageSkill && dDamage <= 0 && bMiss)
			{
				if (target.m_damageUI != null)
				{
					target.m_damageUI.ShowEvasionUi(DamageUI.eDamage_UI_State.eMiss);
				}
				continue;
			}

			target.m_HitSkillNetData.m_iDamage = (long)dDamage;
			target.m_HitSkillNetData.m_bCritical = bCritical;
			// Online the damage goes to the server, whose broadcast hits the target.
			if (p_bCollectOnly == false)
			{
				target.GetHitSkill(p_Src, p_SkillInfo, p_iHitIndex);
			}
		}
	}
}
