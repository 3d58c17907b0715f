using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// One line of a PvP or free-fight ranking.
	/// </summary>
	[ProtoContract]
	public class RankingInfo
	{
		[ProtoMember(1)]
		public long rank;

		[ProtoMember(2)]
		public string name;

		[ProtoMember(3)]
		public long score;
	}
}
