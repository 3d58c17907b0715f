/*
 * Request of a long pet_index and a double total_gold, tags 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PetEnchantLevelReq
	{
		[ProtoMember(1)]
		public long pet_index;

		[ProtoMember(2)]
		public double total_gold;
	}
}
