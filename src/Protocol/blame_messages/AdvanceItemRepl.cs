/*
 * Carries an ErrorCode and one ItemInfo for the item, as fields 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class AdvanceItemRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public ItemInfo item;
	}
}
