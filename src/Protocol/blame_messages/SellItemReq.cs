/*
 * Request of a long list, offeritem_uids, that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class SellItemReq
	{
		[ProtoMember(1)]
		public List<long> offeritem_uids = new List<long>();
	}
}
