/*
 * Names two jewels by uid, as fields 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ComposeJewelReq
	{
		[ProtoMember(1)]
		public long first_jewel_uid;

		[ProtoMember(2)]
		public long second_jewel_uid;
	}
}
