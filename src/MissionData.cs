/// <summary>
/// A mission and the player's progress on it: the MISSION_DATA row (index, kind, goal, texts and
/// reward per class) with the count reached and the reward state.
/// </summary>
public class MissionData
{
	public uint mission_Index;
	public eMISSION_KIND mission_Kind;
	public long mission_Value;
	public byte mission_Repeat;
	public string mission_Name;
	public string mission_Desc;
	public eMISSION_REWARD_TYPE reward_Type;
	public uint reward_Index_Warrior;
	public uint reward_Index_Magician;
	public uint reward_Value;

	public long currentProgress;
	public eMISSION_CLEAR_STATE missionState;
}
