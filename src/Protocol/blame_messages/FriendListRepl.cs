/*
 * Carries an ErrorCode and a FriendInfo list that starts empty, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class FriendListRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<FriendInfo> friends = new List<FriendInfo>();
	}
}
