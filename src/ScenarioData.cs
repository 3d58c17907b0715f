/// <summary>
/// A scenario quest: the stage it asks to clear, the talks before and after, its texts and the
/// player's state in it (QuestManager keeps the list).
/// </summary>
public class ScenarioData
{
	public enum eSCENARIO_STATE
	{
		NOT_OPEN = 0,
		OPEN,
		CLEARED,
		REWARDED,
	}

	public enum eCONDITION_TYPE
	{
		NONE = 0,
		STAGE_CLEAR,
	}

	public int ScenarioIndex { get; set; }
	public string ScenarioName { get; set; }
	public string ScenarioInfo { get; set; }
	public eCONDITION_TYPE ConditionType { get; set; }
	public int ScenarioStage { get; set; }
	public int StartTalkEvent { get; set; }
	public int EndTalkEvent { get; set; }
	public eSCENARIO_STATE State { get; set; }
}
