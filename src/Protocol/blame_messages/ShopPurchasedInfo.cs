using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// When a shop item was bought and how many times.
	/// </summary>
	[ProtoContract]
	public class ShopPurchasedInfo
	{
		[ProtoMember(1)]
		public long shop_code;

		[ProtoMember(2)]
		public long purchased_time;

		[ProtoMember(3)]
		public long count;
	}
}
