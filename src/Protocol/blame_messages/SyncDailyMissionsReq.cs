/*
 * Request of a character_uid and a MissionInfo list that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class SyncDailyMissionsReq
	{
		[ProtoMember(1)]
		public long character_uid;

		[ProtoMember(2)]
		public List<MissionInfo> missions = new List<MissionInfo>();
	}
}
