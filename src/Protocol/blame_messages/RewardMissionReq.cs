/*
 * Request carrying one long missionIndex at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class RewardMissionReq
	{
		[ProtoMember(1)]
		public long missionIndex;
	}
}
