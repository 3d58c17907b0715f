/// <summary>
/// The attack pattern rows an NPC's AI runs (NpcAI.SetCharacter_NpcAI hands them to
/// NpcAI_PatternController); no table of this build fills them. A row belongs to a page of the
/// pattern; the first row of a page gives how the page picks its rows and when it ends.
/// </summary>
public class NpcAI_PatternInfo
{
	public class Pattern_TableData
	{
		public int Page;
		public PDT_PATTERN_TYPE PatternType;
		public PDT_ACTION_TYPE ActionType;
		public int ActionValue;			// 스킬 코드, 또는 넘어갈 페이지
		public int Rate;				// PROBABILITY 페이지에서 뽑힐 비중
		public PDT_REPEAT_TYPE RepeatType;
		public PDT_END_CONDITION EndCondition;
		public float EndValue;			// 초, 또는 남은 체력 %
	}
}
