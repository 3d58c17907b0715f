using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A grade band of the stage ranking.
	/// </summary>
	[ProtoContract]
	public class RankGradeInfo
	{
		[ProtoMember(1)]
		public long grade;

		[ProtoMember(2)]
		public long people_num;

		[ProtoMember(3)]
		public double rank_rate;

		[ProtoMember(4)]
		public long floor_area_min;

		[ProtoMember(5)]
		public long floor_area_max;
	}
}
