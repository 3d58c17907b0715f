/*
 * Request of three ints, base_skill_index, item_uid and seal_slot, at tags 1 to 3.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class WorkSealReq
	{
		[ProtoMember(1)]
		public int base_skill_index;

		[ProtoMember(2)]
		public int item_uid;

		[ProtoMember(3)]
		public int seal_slot;
	}
}
