using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A friend of the character.
	/// </summary>
	[ProtoContract]
	public class FriendInfo
	{
		[ProtoMember(1)]
		public long frienduid;

		[ProtoMember(2)]
		public string cname;

		[ProtoMember(3)]
		public long level;

		[ProtoMember(4)]
		public CharacterClass attrclass;
	}
}
