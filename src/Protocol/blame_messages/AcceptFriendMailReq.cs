/*
 * Names one friend mail by friendmailuid and carries the is_accept flag for it.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class AcceptFriendMailReq
	{
		[ProtoMember(1)]
		public long friendmailuid;

		[ProtoMember(2)]
		public bool is_accept;
	}
}
