using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A player character placed in a multi-play map.
	/// </summary>
	[ProtoContract]
	public class PcObjectInfo
	{
		[ProtoMember(1)]
		public long object_id;

		[ProtoMember(2)]
		public string name;

		[ProtoMember(3)]
		public long hp;

		[ProtoMember(4)]
		public long max_hp;

		[ProtoMember(5)]
		public long stance;

		[ProtoMember(6)]
		public Vec3 start_pos;
	}
}
