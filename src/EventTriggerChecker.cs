using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Watches one EVENT_TRIGGER row for EventTriggerManager. While the row is open (ONCE) its
/// condition is looked at on every check; when it is met the state is RUN_TRIGGER, the manager
/// runs the row's action and closes the row again.
/// </summary>
public class EventTriggerChecker
{
	public enum eSTATE
	{
		CLOSED,
		WAIT_CONDITION,
		RUN_TRIGGER,
	}

	/// <summary>
	/// CONDITION_TYPE of EVENT_TRIGGER. The shipped rows use STAGE_START and GROUP_ALL_DIE.
	/// </summary>
	public enum eCONDITION_TYPE : byte
	{
		NONE = 0,
		STAGE_START = 1,	// the stage has started: met at the first check
		GROUP_ALL_DIE = 2,	// every NPC of the CONDITION_TARGETS spawn groups is dead
		SCENE_END = 3,		// one of the CONDITION_TARGETS scene events has ended (boss cutscene or talk)
		AREA = 4,			// a hero stands in the circle CONDITION_VALUE "x,z,radius"
	}

	private EventTriggerData m_EventData;
	private EventTriggerData.eCONDITION_STATUS m_eStatus;
	// The manager's EndScenEventTrigger: the scene events that have ended so far.
	private List<int> m_listEndSceneEvents;
	private AreaChecker m_Area;

	public EventTriggerChecker(EventTriggerData p_EventData, List<int> p_listEndSceneEvents)
	{
		m_EventData = p_EventData;
		m_eStatus = p_EventData.ConditionStatus;
		m_listEndSceneEvents = p_listEndSceneEvents;

		if ((eCONDITION_TYPE)p_EventData.ConditionType == eCONDITION_TYPE.AREA)
		{
			string[] values = p_EventData.ConditionValue.TrimStart('`').Split(',');
			m_Area = new AreaChecker(new Vector3(float.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture), 0.0f, float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture)), float.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public EventTriggerData EventData
	{
		get { return m_EventData; }
	}

	/// <summary>
	/// The area of an AREA condition; null for the other conditions.
	/// </summary>
	public AreaChecker Area
	{
		get { return m_Area; }
	}

	public void SetStatus(EventTriggerData.eCONDITION_STATUS p_eStatus)
	{
		m_eStatus = p_eStatus;
	}

	/// <summary>
	/// Opens the row again, so it fires once more when its condition is met.
	/// </summary>
	public void ResetChecker()
	{
		m_eStatus = EventTriggerData.eCONDITION_STATUS.ONCE;
	}

	public eSTATE GetState()
	{
		if (m_eStatus == EventTriggerData.eCONDITION_STATUS.CLOSED)
		{
			return eSTATE.CLOSED;
		}

		return IsConditionMet() ? eSTATE.RUN_TRIGGER : eSTATE.WAIT_CONDITION;
	}

	private bool IsConditionMet()
	{
		List<int> targets = m_EventData.ConditionTargets;

		switch ((eCONDITION_TYPE)m_EventData.ConditionType)
		{
			case eCONDITION_TYPE.STAGE_START:
				return true;

			case eCONDITION_TYPE.GROUP_ALL_DIE:
				for (int i = 0; i < targets.Count; ++i)
				{
					if (NpcManager.instance.IsGroupAllDie(targets[i]) == false)
					{
						return false;
					}
				}
				return true;

			case eCONDITION_TYPE.SCENE_END:
				for (int i = 0; i < targets.Count; ++i)
				{
					if (m_listEndSceneEvents != null && m_listEndSceneEvents.Contains(targets[i]))
					{
						return true;
					}
				}
				return false;

			case eCONDITION_TYPE.AREA:
				List<PlayerInfo> players = PlayerManager.instance.m_PlayerInfo;
				for (int i = 0; players != null && i < players.Count; ++i)
				{
					GameObject playerObj = players[i].playerObj;
					if (playerObj != null && playerObj.activeSelf && m_Area.IsInArea(playerObj.transform.position))
					{
						return true;
					}
				}
				return false;
		}

		return false;
	}
}
