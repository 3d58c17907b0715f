/*
 * Request of a long list, frienduids, that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class SendFriendShipMailReq
	{
		[ProtoMember(1)]
		public List<long> frienduids = new List<long>();
	}
}
