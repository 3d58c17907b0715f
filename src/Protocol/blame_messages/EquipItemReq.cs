/*
 * Names an item by item_uid and carries a want_status ItemStatus for it.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class EquipItemReq
	{
		[ProtoMember(1)]
		public long item_uid;

		[ProtoMember(2)]
		public ItemStatus want_status;
	}
}
