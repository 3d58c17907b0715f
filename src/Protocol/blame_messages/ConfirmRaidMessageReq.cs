/*
 * Carries one invitation_key string in field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ConfirmRaidMessageReq
	{
		[ProtoMember(1)]
		public string invitation_key;
	}
}
