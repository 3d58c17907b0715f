/*
 * Request of the item_uid, a list of offered uids that starts empty, and an int wallet.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class UpgradeItemReq
	{
		[ProtoMember(1)]
		public long item_uid;

		[ProtoMember(2)]
		public List<long> offeritem_uids = new List<long>();

		[ProtoMember(3)]
		public int wallet;
	}
}
