/*
 * Request of two ints, soulpage and slot, at tags 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class RemoveSoulStoneReq
	{
		[ProtoMember(1)]
		public int soulpage;

		[ProtoMember(2)]
		public int slot;
	}
}
