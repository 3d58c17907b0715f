/*
 * Request carrying one RankType value, rtype, at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ReceiveWeekRewardReq
	{
		[ProtoMember(1)]
		public RankType rtype;
	}
}
