using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A shop item with a purchase limit.
	/// </summary>
	[ProtoContract]
	public class PurchaseShopItemInfo
	{
		[ProtoMember(1)]
		public long index;

		[ProtoMember(2)]
		public bool is_reset_count;
	}
}
