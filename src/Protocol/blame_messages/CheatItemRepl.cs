/*
 * Carries an ErrorCode with one ItemInfo and one MaterialInfo, as fields 1 to 3.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class CheatItemRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public ItemInfo getitem;

		[ProtoMember(3)]
		public MaterialInfo getmaterial;
	}
}
