/*
 * Repeats the host and guest object ids of InvitePvpReq and adds a result flag as field 3.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class InviteResultPvpReq
	{
		[ProtoMember(1)]
		public long host_object_id;

		[ProtoMember(2)]
		public long guest_object_id;

		[ProtoMember(3)]
		public bool result;
	}
}
