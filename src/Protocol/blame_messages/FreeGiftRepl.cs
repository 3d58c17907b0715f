/*
 * Carries an ErrorCode, a long popup_type and one FreeGiftInfo.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class FreeGiftRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public long popup_type;

		[ProtoMember(3)]
		public FreeGiftInfo drop_info;
	}
}
