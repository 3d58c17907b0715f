/*
 * Carries an int dungeon_uid and a MultiMode, as fields 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class JoinMultiReq
	{
		[ProtoMember(1)]
		public int dungeon_uid;

		[ProtoMember(2)]
		public MultiMode mode;
	}
}
