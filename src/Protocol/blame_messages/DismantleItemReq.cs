/*
 * Names an item by item_uid and carries an int wallet value.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class DismantleItemReq
	{
		[ProtoMember(1)]
		public long item_uid;

		[ProtoMember(2)]
		public int wallet;
	}
}
