/*
 * Carries a host object id and a guest object id, as fields 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class InvitePvpReq
	{
		[ProtoMember(1)]
		public long host_object_id;

		[ProtoMember(2)]
		public long guest_object_id;
	}
}
