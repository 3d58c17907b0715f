/*
 * PvP reply of an ErrorCode, five longs and a bool; only daypoint records whether it was set.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PvpInfoRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public long daypoint
		{
			get { return m_daypoint; }
			// Any assignment, even 0, sets the flag, so a sent zero can be told from an absent
			// field.
			set { m_daypoint = value; daypointSpecified = true; }
		}
		/// <summary>
		/// Writing m_daypoint directly leaves daypointSpecified unchanged.
		/// </summary>
		long m_daypoint;
		/// <summary>Set when daypoint was sent (protobuf-net reads and writes it).</summary>
		public bool daypointSpecified { get; set; }

		[ProtoMember(3)]
		public long dayrewardstep;

		[ProtoMember(4)]
		public long current_rank;

		[ProtoMember(5)]
		public long score;

		[ProtoMember(6)]
		public long current_rank_friend;

		[ProtoMember(7)]
		public bool is_week_reward;
	}
}
