/*
 * Carries one object_id, the same kind of long id BroadcastMoveRepl and BroadcastAttackRepl carry.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastPcIntroSkipRepl
	{
		[ProtoMember(1)]
		public long object_id;
	}
}
