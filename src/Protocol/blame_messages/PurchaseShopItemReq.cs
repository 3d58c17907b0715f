/*
 * Purchase request of a long shopindex and six strings, market_type plus the p_ and os_ fields, at
 * tags 1 to 7.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PurchaseShopItemReq
	{
		[ProtoMember(1)]
		public string market_type;

		[ProtoMember(2)]
		public long shopindex;

		[ProtoMember(3)]
		public string p_id;

		[ProtoMember(4)]
		public string p_tocken;

		[ProtoMember(5)]
		public string os_txid;

		[ProtoMember(6)]
		public string os_signdata;

		[ProtoMember(7)]
		public string os_product;
	}
}
