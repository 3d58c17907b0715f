/*
 * Request carrying one string, cname, at tag 1; null is not written.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class SendFriendMailReq
	{
		[ProtoMember(1)]
		public string cname;
	}
}
