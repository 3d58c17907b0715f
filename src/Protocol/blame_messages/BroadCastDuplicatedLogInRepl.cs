/*
 * Holds just an ErrorCode in field 1 and no other data.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastDuplicatedLogInRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;
	}
}
