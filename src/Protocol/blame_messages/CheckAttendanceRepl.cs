/*
 * Carries an ErrorCode, the eATTEND_STATE status and reward_count, and a MissionInfo list that
 * starts empty, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class CheckAttendanceRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public eATTEND_STATE status;

		[ProtoMember(3)]
		public long reward_count;

		[ProtoMember(4)]
		public List<MissionInfo> missions = new List<MissionInfo>();
	}
}
