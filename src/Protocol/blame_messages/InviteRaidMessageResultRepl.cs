/*
 * Holds only an ErrorCode in field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class InviteRaidMessageResultRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;
	}
}
