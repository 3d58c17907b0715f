/*
 * Carries two ints, pet_index and slot_index, as fields 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class EquipPetReq
	{
		[ProtoMember(1)]
		public int pet_index;

		[ProtoMember(2)]
		public int slot_index;
	}
}
