/*
 * Reply of an ErrorCode, one PvpInfo and two RankingInfo lists, rankings and friend_rankings, both
 * starting empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class RankingListRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public PvpInfo pvpinfo;

		[ProtoMember(3)]
		public List<RankingInfo> rankings = new List<RankingInfo>();

		[ProtoMember(4)]
		public List<RankingInfo> friend_rankings = new List<RankingInfo>();
	}
}
