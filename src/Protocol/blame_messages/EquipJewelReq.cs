/*
 * Names an item and a jewel by uid and carries an int slot.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class EquipJewelReq
	{
		[ProtoMember(1)]
		public long item_uid;

		[ProtoMember(2)]
		public long jewel_uid;

		[ProtoMember(3)]
		public int slot;
	}
}
