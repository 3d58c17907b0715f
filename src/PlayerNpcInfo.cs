/// <summary>
/// The properties of a hero that plays as an NPC (its speeds).
/// </summary>
public class PlayerNpcInfo
{
	public class PlayerNpcProp
	{
		public float Att_Speed;
		public float Run_Speed;
	}
}
