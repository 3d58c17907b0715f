/*
 * Carries an ErrorCode and a FriendMailInfo list, friendmails, that starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class FriendMailListRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<FriendMailInfo> friendmails = new List<FriendMailInfo>();
	}
}
