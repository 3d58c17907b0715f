/*
 * Builds one stage trigger from a row of the EVENT_TRIGGER table, converting the row's numeric
 * cells to enums and its backtick-prefixed list cells to integer lists. Condition and action
 * targets become int lists. TriggerON and TriggerOff become lists of trigger index and probability
 * pairs, parsed by ParsePairs.
 */
using System.Collections.Generic;

/// <summary>
/// One row of EVENT_TRIGGER: a stage trigger. When its condition is met (ConditionType/Kind on
/// ConditionTargets, with ConditionValue) the action runs (ActionType, ActionKind as the enum of that
/// type, on ActionTargets, with ActionValue), then TriggerON opens and TriggerOff closes other
/// triggers of the stage, each with its probability in percent.
/// Cells start with a backtick like the other table cells: lists "`1,2,3", TriggerON and
/// TriggerOff "`triggerIndex:probability,...".
/// </summary>
public class EventTriggerData
{
	/// <summary>
	/// The raw byte is cast without a range check, so a value other than 0 or 1 is kept as an
	/// unnamed enum value.
	/// </summary>
	public enum eCONDITION_STATUS : byte
	{
		CLOSED = 0,
		ONCE = 1,
	}

	public enum eACTION_TYPE : byte
	{
		NONE = 0,
		SPAWN,
		CHANGE_STATE,
		MOVE_AREA,
		ADD_BUFF_AREA,
		HERO_RESPAWN,
		START_SCENE_EVENT,
		MISSION_COMPLETE,
		MISSION_FAIL,
		PRINT_TEXT,
		TARGET_POINT,
		KILL,
		NEXT_STAGE,
		RESET_CONDITION_STATUS,
		RESET_EXTRA_GROUP,
	}

	/// <summary>
	/// Kind enums start at 1 and give the meaning of ActionKind for the matching action type.
	/// ActionKind stays a plain byte because its meaning changes with ActionType.
	/// </summary>
	public enum eACTION_TYPE_SPAWN : byte { NPC = 1, NPC_SEQUENTIAL }
	public enum eACTION_TYPE_CHANGE_STATE : byte { A = 1, B, BATTLE, NON_BATTLE }
	public enum eACTION_TYPE_MOVE_AREA : byte { MOVE = 1, WARP }
	public enum eACTION_TYPE_ADD_BUFF_AREA : byte { SELF = 1, HERO_GROUP, TARGET_NPC, NPC_GROUP, ALL_NPC }
	public enum eACTION_TYPE_HERO_RESPAWN : byte { THIS_POSITION = 1, AREA }
	public enum eACTION_TYPE_START_SCENE_EVENT : byte { BOSS = 1, TALK_EVENT }
	public enum eACTION_TYPE_MISSION_FAIL : byte { SCENARIO = 1, DUNGEON, GOLD, TRIAL, RAID, BATTLE }
	public enum eACTION_TYPE_PRINT_TEXT : byte { SELF = 1, HERO_GROUP, ALL }
	public enum eACTION_TYPE_TARGET_POINT : byte { ACCUMULATE = 1, DEDUCTION }
	public enum eACTION_TYPE_KILL : byte { TARGET_NPC = 1, TARGET_GROUP, ALL_ENEMY_NPC }

	/// <summary>
	/// On and Off have the same fields but are separate types, so open and close lists can't be
	/// mixed.
	/// </summary>
	public class On
	{
		public int m_nTriggerIndex;
		public int m_nProbability;
	}

	public class Off
	{
		public int m_nTriggerIndex;
		public int m_nProbability;
	}

	public EventTriggerData(int nExcelIndex)
	{
		CExcelData_EVENT_TRIGGER table = CExcelData_EVENT_TRIGGER.instance;

		StageIndex = table.EVENT_TRIGGERBASE_GetSTAGE_INDEX(nExcelIndex);
		TriggerIndex = table.EVENT_TRIGGERBASE_GetTRIGGER_INDEX(nExcelIndex);
		ConditionStatus = (eCONDITION_STATUS)table.EVENT_TRIGGERBASE_GetCONDITION_STATUS(nExcelIndex);
		// ConditionType and ConditionKind stay raw bytes; no enum for them is used here.
		ConditionType = table.EVENT_TRIGGERBASE_GetCONDITION_TYPE(nExcelIndex);
		ConditionKind = table.EVENT_TRIGGERBASE_GetCONDITION_KIND(nExcelIndex);
		ConditionTargets = ParseList(table.EVENT_TRIGGERBASE_GetCONDITION_TARGETS(nExcelIndex));
		ConditionValue = table.EVENT_TRIGGERBASE_GetCONDITION_VALUE(nExcelIndex);
		ActionType = (eACTION_TYPE)table.EVENT_TRIGGERBASE_GetACTION_TYPE(nExcelIndex);
		ActionKind = table.EVENT_TRIGGERBASE_GetACTION_KIND(nExcelIndex);
		ActionTargets = ParseList(table.EVENT_TRIGGERBASE_GetACTION_TARGETS(nExcelIndex));
		ActionValue = table.EVENT_TRIGGERBASE_GetACTION_VALUE(nExcelIndex);

		TriggerON = new List<On>();
		foreach (int[] pair in ParsePairs(table.EVENT_TRIGGERBASE_GetTRIGGER_ON(nExcelIndex)))
		{
			TriggerON.Add(new On { m_nTriggerIndex = pair[0], m_nProbability = pair[1] });
		}

		TriggerOff = new List<Off>();
		foreach (int[] pair in ParsePairs(table.EVENT_TRIGGERBASE_GetTRIGGER_OFF(nExcelIndex)))
		{
			TriggerOff.Add(new Off { m_nTriggerIndex = pair[0], m_nProbability = pair[1] });
		}
	}

	public uint StageIndex { get; private set; }
	public int TriggerIndex { get; private set; }
	public eCONDITION_STATUS ConditionStatus { get; private set; }
	public byte ConditionType { get; private set; }
	public byte ConditionKind { get; private set; }
	public List<int> ConditionTargets { get; private set; }
	public string ConditionValue { get; private set; }
	public eACTION_TYPE ActionType { get; private set; }
	public byte ActionKind { get; private set; }
	public List<int> ActionTargets { get; private set; }
	public string ActionValue { get; private set; }
	public List<On> TriggerON { get; private set; }
	public List<Off> TriggerOff { get; private set; }

	/// <summary>
	/// Strips every leading backtick, then splits on commas: "`1,2,3" gives [1, 2, 3]. A null,
	/// empty or backtick-only cell gives an empty list. An empty item such as "1,,2" makes
	/// int.Parse throw.
	/// </summary>
	static List<int> ParseList(string strValue)
	{
		List<int> list = new List<int>();
		strValue = strValue == null ? null : strValue.TrimStart('`');
		if (string.IsNullOrEmpty(strValue))
		{
			return list;
		}
		foreach (string strItem in strValue.Split(','))
		{
			list.Add(int.Parse(strItem));
		}
		return list;
	}

	/// <summary>
	/// "3:100,4:50" gives {3, 100} and {4, 50}; an entry without a probability is always taken (100).
	/// </summary>
	static List<int[]> ParsePairs(string strValue)
	{
		List<int[]> list = new List<int[]>();
		strValue = strValue == null ? null : strValue.TrimStart('`');
		if (string.IsNullOrEmpty(strValue))
		{
			return list;
		}
		foreach (string strItem in strValue.Split(','))
		{
			// Parts after the second are ignored, so "3:50:7" gives {3, 50}. A non-numeric part
			// throws from int.Parse.
			string[] parts = strItem.Split(':');
			list.Add(new int[] { int.Parse(parts[0]), parts.Length > 1 ? int.Parse(parts[1]) : 100 });
		}
		return list;
	}
}
