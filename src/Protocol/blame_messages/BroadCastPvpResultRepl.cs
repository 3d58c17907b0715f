/*
 * Names the winner and the loser and gives each side a streak, a stack point, a win count and a
 * lose count.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastPvpResultRepl
	{
		[ProtoMember(1)]
		public string winner;

		[ProtoMember(2)]
		public string loser;

		[ProtoMember(3)]
		public long win_streak;

		[ProtoMember(4)]
		public long win_stack_point;

		[ProtoMember(5)]
		public long win_win_count;

		[ProtoMember(6)]
		public long win_lose_count;

		/// <summary>
		/// Fields 7 to 10 repeat the four counters of fields 3 to 6 for the loser, in the same
		/// order.
		/// </summary>
		[ProtoMember(7)]
		public long lose_streak;

		[ProtoMember(8)]
		public long lose_stack_point;

		[ProtoMember(9)]
		public long lose_win_count;

		[ProtoMember(10)]
		public long lose_lose_count;
	}
}
