/*
 * Carries an ErrorCode together with the friendmailuid it concerns, as fields 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class AcceptFriendMailRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public long friendmailuid;
	}
}
