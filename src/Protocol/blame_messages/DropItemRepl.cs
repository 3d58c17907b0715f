/*
 * Carries an ErrorCode, one ItemInfo, one PetInfo and the is_boss flag, as fields 1 to 4.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class DropItemRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public ItemInfo dropitem;

		[ProtoMember(3)]
		public PetInfo droppet;

		[ProtoMember(4)]
		public bool is_boss;
	}
}
