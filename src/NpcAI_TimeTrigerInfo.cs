/// <summary>
/// The timed events an NPC's AI runs (NpcAI.SetCharacter_NpcAI hands them to
/// NpcAI_TimeTrigerController); no table of this build fills them.
/// </summary>
public class NpcAI_TimeTrigerInfo
{
	public class TimeTriger_TableData
	{
	}
}
