/*
 * Names one item by item_uid, the same kind of uid ItemInfo keeps in field 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class AdvanceItemReq
	{
		[ProtoMember(1)]
		public long item_uid;
	}
}
