/*
 * Carries one invitee_name string in field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class InviteRaidReq
	{
		[ProtoMember(1)]
		public string invitee_name;
	}
}
