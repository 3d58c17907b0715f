/*
 * Request carrying one int pet_index at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class UnEquipPetReq
	{
		[ProtoMember(1)]
		public int pet_index;
	}
}
