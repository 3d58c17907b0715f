/*
 * Carries one name string in field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class GetUserInfoReq
	{
		[ProtoMember(1)]
		public string name;
	}
}
