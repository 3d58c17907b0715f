/*
 * Names one friend by frienduid in field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class DeleteFriendReq
	{
		[ProtoMember(1)]
		public long frienduid;
	}
}
