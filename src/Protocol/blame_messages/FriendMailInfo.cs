/*
 * Gives an index, a character name, a level, a CharacterClass and a long date for one friend mail,
 * as fields 1 to 5.
 */
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A friend request.
	/// </summary>
	[ProtoContract]
	public class FriendMailInfo
	{
		[ProtoMember(1)]
		public long index;

		[ProtoMember(2)]
		public string cname;

		[ProtoMember(3)]
		public long level;

		[ProtoMember(4)]
		public CharacterClass attrclass;

		[ProtoMember(5)]
		public long date;
	}
}
