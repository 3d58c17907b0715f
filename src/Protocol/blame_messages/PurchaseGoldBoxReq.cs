/*
 * Request of a long shop_code and a double total_gold, tags 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PurchaseGoldBoxReq
	{
		[ProtoMember(1)]
		public long shop_code;

		[ProtoMember(2)]
		public double total_gold;
	}
}
