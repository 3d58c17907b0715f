/*
 * Message of a name string and a long object_id, tags 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ReceiveInvitePvpRepl
	{
		[ProtoMember(1)]
		public string name;

		[ProtoMember(2)]
		public long object_id;
	}
}
