/// <summary>
/// The attack pattern rows an NPC's AI runs (NpcAI.SetCharacter_NpcAI hands them to
/// NpcAI_PatternController); no table of this build fills them.
/// </summary>
public class NpcAI_PatternInfo
{
	public class Pattern_TableData
	{
	}
}
