/*
 * Carries an int dungeon_uid and the is_public flag.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class CreateMultiReq
	{
		[ProtoMember(1)]
		public int dungeon_uid;

		[ProtoMember(2)]
		public bool is_public;
	}
}
