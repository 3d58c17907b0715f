/*
 * Request of an int base_soulpage, a long item_uid and an int slot.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class WorkSoulstoneReq
	{
		[ProtoMember(1)]
		public int base_soulpage;

		[ProtoMember(2)]
		public long item_uid;

		[ProtoMember(3)]
		public int slot;
	}
}
