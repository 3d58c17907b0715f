using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class FriendMailListRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;
	}
}
