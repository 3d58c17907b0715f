/*
 * Reply of an ErrorCode and a CharacterInfo, friend_info, tags 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ShowFriendInfoRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public CharacterInfo friend_info;
	}
}
