/*
 * Carries one name string, cname, in field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class FindFriendReq
	{
		[ProtoMember(1)]
		public string cname;
	}
}
