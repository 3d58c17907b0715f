/*
 * Carries an ErrorCode, the eATTEND_STATE status, a reward_count with its RewardType, and the
 * new_info flag, under numbers 1 to 5.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class AttendanceRewardRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public eATTEND_STATE status;

		[ProtoMember(3)]
		public long reward_count;

		[ProtoMember(4)]
		public RewardType reward_type;

		[ProtoMember(5)]
		public bool new_info;
	}
}
