using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// The damage one player dealt in a raid.
	/// </summary>
	[ProtoContract]
	public class RaidDamageInfo
	{
		[ProtoMember(1)]
		public long obj_id;

		[ProtoMember(2)]
		public long damage;
	}
}
