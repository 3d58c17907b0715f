/*
 * Reply of an ErrorCode, the ItemInfo and a long slot, tags 1 to 3.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class UnEquipJewelRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public ItemInfo iteminfo;

		[ProtoMember(3)]
		public long slot;
	}
}
