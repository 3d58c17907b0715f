/*
 * Six long counters at tags 1 to 6; a zero counter is not written and reads back as 0.
 */
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// The character's PvP record.
	/// </summary>
	[ProtoContract]
	public class PvpInfo
	{
		[ProtoMember(1)]
		public long pvpstreak;

		[ProtoMember(2)]
		public long pvp_winstack_point;

		[ProtoMember(3)]
		public long pvp_wincount;

		[ProtoMember(4)]
		public long pvp_losecount;

		[ProtoMember(5)]
		public long pvp_myrank;

		[ProtoMember(6)]
		public long pvp_myscore;
	}
}
