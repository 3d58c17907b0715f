using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// Progress of one mission.
	/// </summary>
	[ProtoContract]
	public class MissionInfo
	{
		[ProtoMember(1)]
		public uint index;

		[ProtoMember(2)]
		public double count;

		[ProtoMember(3)]
		public bool is_reward;
	}
}
