/*
 * Request of a long item_uid and an int slot, tags 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class UnEquipJewelReq
	{
		[ProtoMember(1)]
		public long item_uid;

		[ProtoMember(2)]
		public int slot;
	}
}
