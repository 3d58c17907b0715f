/*
 * Carries an ErrorCode and the item_uid it concerns.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class LockItemRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public long item_uid;
	}
}
