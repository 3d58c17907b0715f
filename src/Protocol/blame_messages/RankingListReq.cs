/*
 * Request carrying one RankType value, rank_type, at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class RankingListReq
	{
		[ProtoMember(1)]
		public RankType rank_type;
	}
}
