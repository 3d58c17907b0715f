/*
 * Names one item by item_uid in field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class LockItemReq
	{
		[ProtoMember(1)]
		public long item_uid;
	}
}
