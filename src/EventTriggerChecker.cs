using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Watches the condition of one stage trigger (an EVENT_TRIGGER row). An open trigger (ONCE) is
/// ready to run (RUN_TRIGGER) once its condition holds: at once, after a time, when NPCs or
/// groups have all died, when an NPC's hit points fall to a percent, when the hero stands in an
/// area, when a scene has ended, or when the hero died. A closed trigger waits to be opened by
/// another trigger's TriggerON.
/// </summary>
public class EventTriggerChecker
{
	public enum eSTATE
	{
		CLOSED,			// 닫힘
		WAIT,			// 열림, 조건 대기
		RUN_TRIGGER,	// 조건 충족, 실행
	}

	/// <summary>
	/// What ConditionType of the row means.
	/// </summary>
	public enum eCONDITION_TYPE : byte
	{
		NONE = 0,		// 열리면 바로
		TIME = 1,		// 열린 뒤 ConditionValue 초
		NPC_DIE = 2,	// 대상 Npc 모두 사망 (ConditionKind)
		AREA = 3,		// 영웅이 영역 안 (ConditionValue "x,y,z,반경")
		SCENE_END = 4,	// ConditionTargets 의 연출이 끝남
		NPC_HP = 5,		// 대상 Npc 체력이 ConditionValue % 이하
		HERO_DIE = 6,	// 내 영웅 사망
	}

	/// <summary>
	/// Whom an NPC_DIE or NPC_HP condition counts (ConditionKind).
	/// </summary>
	public enum eCONDITION_KIND_NPC : byte
	{
		TARGET_NPC = 1,		// ConditionTargets 는 스폰 번호
		TARGET_GROUP = 2,	// ConditionTargets 는 스폰 그룹
		ALL_ENEMY_NPC = 3,	// 등장한 적 모두
	}

	EventTriggerData m_EventData;
	List<int> m_EndSceneEvents;
	EventTriggerData.eCONDITION_STATUS m_eStatus;
	AreaChecker m_Area;
	float m_fOpenTime;

	public EventTriggerChecker(EventTriggerData p_EventData, List<int> p_EndSceneEvents)
	{
		m_EventData = p_EventData;
		m_EndSceneEvents = p_EndSceneEvents;
		m_Area = MakeArea(p_EventData);
		ResetChecker();
	}

	public EventTriggerData EventData { get { return m_EventData; } }

	/// <summary>
	/// The trigger's area (an AREA condition's circle), or null.
	/// </summary>
	public AreaChecker Area { get { return m_Area; } }

	public EventTriggerData.eCONDITION_STATUS Status { get { return m_eStatus; } }

	static AreaChecker MakeArea(EventTriggerData p_Data)
	{
		if ((eCONDITION_TYPE)p_Data.ConditionType != eCONDITION_TYPE.AREA || string.IsNullOrEmpty(p_Data.ConditionValue))
		{
			return null;
		}
		string[] values = p_Data.ConditionValue.Split(',');
		if (values.Length < 4)
		{
			return null;
		}
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
		Vector3 v3Center = new Vector3(float.Parse(values[0], culture), float.Parse(values[1], culture), float.Parse(values[2], culture));
		return new AreaChecker(v3Center, float.Parse(values[3], culture));
	}

	/// <summary>
	/// Opens (ONCE) or closes the trigger. Opening starts its time again.
	/// </summary>
	public void SetStatus(EventTriggerData.eCONDITION_STATUS p_eStatus)
	{
		if (p_eStatus == EventTriggerData.eCONDITION_STATUS.ONCE && m_eStatus != EventTriggerData.eCONDITION_STATUS.ONCE)
		{
			m_fOpenTime = Time.time;
		}
		m_eStatus = p_eStatus;
	}

	/// <summary>
	/// Back to the row's own starting status.
	/// </summary>
	public void ResetChecker()
	{
		m_eStatus = EventTriggerData.eCONDITION_STATUS.CLOSED;
		SetStatus(m_EventData.ConditionStatus);
		m_fOpenTime = Time.time;
	}

	public eSTATE GetState()
	{
		if (m_eStatus == EventTriggerData.eCONDITION_STATUS.CLOSED)
		{
			return eSTATE.CLOSED;
		}
		return IsConditionMet() ? eSTATE.RUN_TRIGGER : eSTATE.WAIT;
	}

	bool IsConditionMet()
	{
		switch ((eCONDITION_TYPE)m_EventData.ConditionType)
		{
			case eCONDITION_TYPE.NONE:
				return true;

			case eCONDITION_TYPE.TIME:
				return Time.time - m_fOpenTime >= ParseValue(0f);

			case eCONDITION_TYPE.NPC_DIE:
				return AreTargetsDead();

			case eCONDITION_TYPE.NPC_HP:
				return IsTargetHpBelow(ParseValue(0f));

			case eCONDITION_TYPE.AREA:
				{
					CharacterBase hero = GetHero();
					return m_Area != null && hero != null && hero.m_CharState != CHAR_STATE.DEATH && m_Area.IsInArea(hero.m_MyObj.position);
				}

			case eCONDITION_TYPE.SCENE_END:
				{
					for (int i = 0; m_EndSceneEvents != null && i < m_EventData.ConditionTargets.Count; ++i)
					{
						if (m_EndSceneEvents.Contains(m_EventData.ConditionTargets[i]))
						{
							return true;
						}
					}
					return false;
				}

			case eCONDITION_TYPE.HERO_DIE:
				{
					CharacterBase hero = GetHero();
					return hero != null && hero.m_CharState == CHAR_STATE.DEATH;
				}
		}
		return false;
	}

	float ParseValue(float p_fDefault)
	{
		float fValue;
		if (float.TryParse(m_EventData.ConditionValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fValue))
		{
			return fValue;
		}
		return p_fDefault;
	}

	static CharacterBase GetHero()
	{
		List<PlayerInfo> players = PlayerManager.instance.m_PlayerInfo;
		return (players != null && players.Count > 0) ? players[PlayerManager.MYPLAYER_INDEX].playerCharBase : null;
	}

	List<CharacterBase> GetTargets()
	{
		List<CharacterBase> targets = new List<CharacterBase>();
		switch ((eCONDITION_KIND_NPC)m_EventData.ConditionKind)
		{
			case eCONDITION_KIND_NPC.TARGET_NPC:
				for (int i = 0; i < m_EventData.ConditionTargets.Count; ++i)
				{
					CharacterBase npc = NpcManager.instance.GetNpcByIndex(m_EventData.ConditionTargets[i]);
					if (npc != null)
					{
						targets.Add(npc);
					}
				}
				break;

			case eCONDITION_KIND_NPC.TARGET_GROUP:
				for (int i = 0; i < m_EventData.ConditionTargets.Count; ++i)
				{
					NpcManager.NpcSpawnGroupInfo groupInfo;
					if (NpcManager.instance.m_NpcSpawnGroupInfos.TryGetValue(m_EventData.ConditionTargets[i], out groupInfo))
					{
						targets.AddRange(groupInfo.m_NpcObjects);
					}
				}
				break;

			case eCONDITION_KIND_NPC.ALL_ENEMY_NPC:
				{
					List<CharacterBase> npcs = NpcManager.instance.GetMonsterCharObjects();
					for (int i = 0; i < npcs.Count; ++i)
					{
						NpcAI npcAI = npcs[i].m_CharAi as NpcAI;
						if (npcAI != null && npcAI.m_NpcProp != null && npcAI.m_NpcProp.Identity_Fnd == eTargetState.eHOSTILE && npcAI.m_NpcProp.Npc_Type != eNPC_TYPE.eZONEWALL_OBJ)
						{
							targets.Add(npcs[i]);
						}
					}
				}
				break;
		}
		return targets;
	}

	/// <summary>
	/// Every counted NPC has died (and there was at least one).
	/// </summary>
	bool AreTargetsDead()
	{
		List<CharacterBase> targets = GetTargets();
		if (targets.Count == 0)
		{
			return false;
		}
		for (int i = 0; i < targets.Count; ++i)
		{
			if (targets[i] != null && targets[i].m_CharState != CHAR_STATE.DEATH)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Some counted NPC, shown and alive, is at or below that percent of its hit points.
	/// </summary>
	bool IsTargetHpBelow(float p_fPercent)
	{
		List<CharacterBase> targets = GetTargets();
		for (int i = 0; i < targets.Count; ++i)
		{
			DamageCalculationData data = targets[i].damageCalculationData;
			if (targets[i].gameObject.activeSelf && data.fMAX_HIT_POINT > 0 && data.fCURRENT_HIT_POINT / data.fMAX_HIT_POINT * 100.0 <= p_fPercent)
			{
				return true;
			}
		}
		return false;
	}
}
