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

	/// <summary>
	/// Opened: the state has passed NOT_OPEN. Setting it opens a quest not yet open.
	/// </summary>
	public bool IsOpen
	{
		get { return State != eSCENARIO_STATE.NOT_OPEN; }
		set { if (value && State == eSCENARIO_STATE.NOT_OPEN) State = eSCENARIO_STATE.OPEN; }
	}

	/// <summary>
	/// Its stage cleared (CLEARED or REWARDED). Setting it clears a quest not yet cleared.
	/// </summary>
	public bool IsClear
	{
		get { return State == eSCENARIO_STATE.CLEARED || State == eSCENARIO_STATE.REWARDED; }
		set { if (value && State != eSCENARIO_STATE.REWARDED) State = eSCENARIO_STATE.CLEARED; }
	}
}
