/*
 * Names two items by uid, first_item_uid and second_item_uid.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ComposeItemReq
	{
		[ProtoMember(1)]
		public long first_item_uid;

		[ProtoMember(2)]
		public long second_item_uid;
	}
}
