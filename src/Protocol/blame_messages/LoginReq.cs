/*
 * Protobuf request of four strings at tags 1 to 4; null ones are not written.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class LoginReq
	{
		[ProtoMember(1)]
		public string id;

		[ProtoMember(2)]
		public string changed_id;

		[ProtoMember(3)]
		public string client_version;

		[ProtoMember(4)]
		public string user_mail;
	}
}
