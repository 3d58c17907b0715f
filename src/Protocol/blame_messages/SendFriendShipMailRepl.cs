/*
 * Reply of an ErrorCode, a long list frienduids that starts empty, and a WalletInfo.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class SendFriendShipMailRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<long> frienduids = new List<long>();

		[ProtoMember(3)]
		public WalletInfo wallet;
	}
}
