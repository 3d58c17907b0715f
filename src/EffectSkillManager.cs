using UnityEngine;
using System.Collections.Generic;
using SkillDataInfo;

/// <summary>
/// Plays a character's effects: a skill's body, projectile and hit effects, buff effects and the
/// spawn effect. Effect objects come from EffectResourcesManager; an effect attached to a bone
/// follows the character. Effects that are not looping are put away when their time is up.
/// </summary>
public class EffectSkillManager : MonoBehaviour
{
	// 수명이 정해지지 않은 이펙트의 재생 시간
	public const float DEFAULT_EFFECT_TIME = 2.0f;
	public const string SPAWN_EFFECT_NAME = "FX_Spawn";

	// 재생 중인 이펙트
	public List<EffectObjInfo> m_PlayingEffObjs = new List<EffectObjInfo>();
	// 이펙트 오브젝트별 이펙트 ID
	Dictionary<GameObject, uint> m_EffectIDs = new Dictionary<GameObject, uint>();

	/// <summary>
	/// Plays the body effects of the skill the character is using.
	/// </summary>
	public void FX_Play(CharacterBase p_Char)
	{
		SkillInfo skillInfo = GetCurrentSkill(p_Char);
		if (skillInfo == null || skillInfo.effBodyInfo == null)
		{
			return;
		}
		for (int i = 0; i < skillInfo.effBodyInfo.Count; ++i)
		{
			FX_BUFF(p_Char, skillInfo.effBodyInfo[i], -1f, skillInfo.effBodyInfo[i].nOrphan == 0, false);
		}
	}

	/// <summary>
	/// Shows the projectile of hit p_iHitIndex of the current skill leaving the character.
	/// </summary>
	public void FX_PlayProjectile(CharacterBase p_Char, int p_iHitIndex)
	{
		SkillInfo skillInfo = GetCurrentSkill(p_Char);
		if (skillInfo == null || skillInfo.effProjectTileInfo == null || p_iHitIndex < 0 || p_iHitIndex >= skillInfo.effProjectTileInfo.Count)
		{
			return;
		}
		FX_BUFF(p_Char, skillInfo.effProjectTileInfo[p_iHitIndex], -1f, false, false);
	}

	/// <summary>
	/// An animation event's effect: "effect id" or "effect id,bone name".
	/// </summary>
	public void EffectPlayStart(CharacterBase p_Char, string p_strParams)
	{
		if (string.IsNullOrEmpty(p_strParams))
		{
			return;
		}
		string[] parser = p_strParams.Split(',');
		int iEffectID;
		if (int.TryParse(parser[0].Trim(), out iEffectID) == false)
		{
			return;
		}
		EffectResInfo effectResInfo = SkillDataManager.instance.GetEffectResInfoByEffID(iEffectID);
		if (effectResInfo == null)
		{
			return;
		}
		Transform bone = parser.Length > 1 ? p_Char.GetCharEffectBone(parser[1].Trim()) : p_Char.GetCharEffectBone(effectResInfo.strTargetPosition);
		FXEffectPlay(p_Char, effectResInfo, bone);
	}

	/// <summary>
	/// The effect a character shows when it appears.
	/// </summary>
	public void SetEffSPAWN(CharacterBase p_Char)
	{
		GameObject effect = EffectResourcesManager.instance.GetEffectObject(SPAWN_EFFECT_NAME);
		if (effect == null)
		{
			return;
		}
		effect.transform.position = p_Char.m_MyObj.position;
		effect.SetActive(true);
		AddPlaying(effect, 0, false, DEFAULT_EFFECT_TIME);
	}

	/// <summary>
	/// Plays effect p_iEffectID of the effect table on the character.
	/// </summary>
	public void FX_BUFF(CharacterBase p_Char, int p_iEffectID, float p_fLifeTime, bool p_bAttach)
	{
		EffectResInfo effectResInfo = SkillDataManager.instance.GetEffectResInfoByEffID(p_iEffectID);
		if (effectResInfo != null)
		{
			FX_BUFF(p_Char, effectResInfo, p_fLifeTime, p_bAttach, false);
		}
	}

	/// <summary>
	/// Plays a looping effect attached to the character (a potion's aura) until StopPlayingEffect.
	/// </summary>
	public void FX_BUFF(CharacterBase p_Char, EffectResInfo p_EffectResInfo)
	{
		FX_BUFF(p_Char, p_EffectResInfo, -1f, true, true);
	}

	/// <summary>
	/// Plays the effect on the character: attached to its effect bone (it follows), or left where
	/// the bone is. A life time of 0 or less means the effect's own time; a looping effect plays
	/// until it is stopped.
	/// </summary>
	public void FX_BUFF(CharacterBase p_Char, EffectResInfo p_EffectResInfo, float p_fLifeTime, bool p_bAttach, bool p_bLoop)
	{
		if (p_Char == null || p_EffectResInfo == null)
		{
			return;
		}
		GameObject effect = EffectResourcesManager.instance.GetEffectObject(p_EffectResInfo.strEffectName);
		if (effect == null)
		{
			return;
		}

		Transform bone = p_Char.GetCharEffectBone(p_EffectResInfo.strTargetPosition);
		if (p_bAttach)
		{
			effect.transform.parent = bone;
			effect.transform.localPosition = Vector3.zero;
		}
		else
		{
			effect.transform.position = bone.position;
			effect.transform.rotation = bone.rotation;
		}
		effect.SetActive(true);
		AddPlaying(effect, p_EffectResInfo.unEffectID, p_bLoop, p_fLifeTime > 0 ? p_fLifeTime : DEFAULT_EFFECT_TIME);
	}

	/// <summary>
	/// Plays the effect at a bone (a boss cut-scene effect).
	/// </summary>
	public void FXEffectPlay(CharacterBase p_Char, EffectResInfo p_EffectResInfo, Transform p_Bone)
	{
		if (p_EffectResInfo == null)
		{
			return;
		}
		GameObject effect = EffectResourcesManager.instance.GetEffectObject(p_EffectResInfo.strEffectName);
		if (effect == null)
		{
			return;
		}
		Transform bone = p_Bone != null ? p_Bone : p_Char.m_MyObj;
		effect.transform.position = bone.position;
		effect.transform.rotation = bone.rotation;
		effect.SetActive(true);
		AddPlaying(effect, p_EffectResInfo.unEffectID, false, DEFAULT_EFFECT_TIME);
	}

	void AddPlaying(GameObject p_Effect, uint p_unEffectID, bool p_bLoop, float p_fLifeTime)
	{
		EffectObjInfo info = new EffectObjInfo();
		info.m_EffPrefab = p_Effect;
		info.m_EffPS = p_Effect.GetComponentInChildren<ParticleSystem>();
		info.m_bLooping = p_bLoop;
		info.m_bIsPlaying = true;
		info.m_fPlayTime = 0;
		info.m_fLifeTime = p_fLifeTime;
		m_PlayingEffObjs.Add(info);
		m_EffectIDs[p_Effect] = p_unEffectID;
	}

	public bool IsPlayingSameEffect(int p_iEffectID)
	{
		for (int i = 0; i < m_PlayingEffObjs.Count; ++i)
		{
			uint unID;
			if (m_PlayingEffObjs[i].m_EffPrefab != null && m_EffectIDs.TryGetValue(m_PlayingEffObjs[i].m_EffPrefab, out unID) && unID == (uint)p_iEffectID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Puts away every playing effect of that id.
	/// </summary>
	public void StopPlayingEffect(int p_iEffectID)
	{
		for (int i = m_PlayingEffObjs.Count - 1; i >= 0; --i)
		{
			uint unID;
			GameObject effect = m_PlayingEffObjs[i].m_EffPrefab;
			if (effect == null || (m_EffectIDs.TryGetValue(effect, out unID) && unID == (uint)p_iEffectID))
			{
				StopAt(i);
			}
		}
	}

	/// <summary>
	/// Puts away every effect the character plays.
	/// </summary>
	public void StopAllEffect()
	{
		for (int i = m_PlayingEffObjs.Count - 1; i >= 0; --i)
		{
			StopAt(i);
		}
	}

	void StopAt(int p_iIndex)
	{
		EffectObjInfo info = m_PlayingEffObjs[p_iIndex];
		m_PlayingEffObjs.RemoveAt(p_iIndex);
		info.m_bIsPlaying = false;
		if (info.m_EffPrefab != null)
		{
			m_EffectIDs.Remove(info.m_EffPrefab);
			EffectResourcesManager.instance.ReleaseEffectObject(info.m_EffPrefab);
		}
	}

	static SkillInfo GetCurrentSkill(CharacterBase p_Char)
	{
		if (p_Char == null)
		{
			return null;
		}
		CAttackInfo attackInfo;
		if (p_Char.m_AttackInfos.TryGetValue(p_Char.m_currSkillIndex, out attackInfo) && attackInfo != null)
		{
			return attackInfo.skillinfo;
		}
		return null;
	}

	void Update()
	{
		for (int i = m_PlayingEffObjs.Count - 1; i >= 0; --i)
		{
			EffectObjInfo info = m_PlayingEffObjs[i];
			if (info.m_EffPrefab == null)
			{
				m_PlayingEffObjs.RemoveAt(i);
				continue;
			}
			info.m_fPlayTime += Time.deltaTime;
			if (info.m_bLooping == false && info.m_fPlayTime >= info.m_fLifeTime)
			{
				StopAt(i);
			}
		}
	}

	void OnDisable()
	{
		StopAllEffect();
	}
}
