/*
 * Request of two ints, item_index and wallet, at tags 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class MakeItemReq
	{
		[ProtoMember(1)]
		public int item_index;

		[ProtoMember(2)]
		public int wallet;
	}
}
