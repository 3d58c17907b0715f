using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A skill of the character and the slot it sits in.
	/// </summary>
	[ProtoContract]
	public class SkillInfo
	{
		[ProtoMember(1)]
		public long slot_no;

		[ProtoMember(2)]
		public long id;

		[ProtoMember(3)]
		public long first;

		[ProtoMember(4)]
		public long second;

		[ProtoMember(5)]
		public long third;

		[ProtoMember(6)]
		public long fourth;

		[ProtoMember(7)]
		public long stance;

		[ProtoMember(8)]
		public bool isopen;
	}
}
