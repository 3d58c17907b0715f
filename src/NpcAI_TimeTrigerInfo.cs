/// <summary>
/// The timed events an NPC's AI runs (NpcAI.SetCharacter_NpcAI hands them to
/// NpcAI_TimeTrigerController); no table of this build fills them. A row fires its skill once the
/// NPC has fought for TriggerTime seconds (a TURN row again every TriggerTime), until its end
/// condition holds.
/// </summary>
public class NpcAI_TimeTrigerInfo
{
	public class TimeTriger_TableData
	{
		public float TriggerTime;
		public TTDT_EVENT_TYPE EventType;
		public int SkillCode;
		public TTDT_END_CONDITION EndCondition;
		public float EndValue;			// 초, 또는 남은 체력 %
	}
}
