/*
 * Wraps a single RaidBossStatus in field 1 and nothing else.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastNpcFuryRepl
	{
		[ProtoMember(1)]
		public RaidBossStatus boss_status;
	}
}
