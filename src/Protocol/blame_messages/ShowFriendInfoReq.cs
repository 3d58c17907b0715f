/*
 * Request carrying one string, cname, at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ShowFriendInfoReq
	{
		[ProtoMember(1)]
		public string cname;
	}
}
