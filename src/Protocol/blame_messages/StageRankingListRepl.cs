/*
 * Ranking reply of an ErrorCode, RankerInfo and RankGradeInfo lists that start empty, and
 * my_group_grade with a set flag.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class StageRankingListRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<RankerInfo> cur_group_rankers = new List<RankerInfo>();

		[ProtoMember(3)]
		public long my_group_grade
		{
			get { return m_my_group_grade; }
			// Any assignment, even 0, sets the flag, so a sent zero grade differs from an absent
			// one.
			set { m_my_group_grade = value; my_group_gradeSpecified = true; }
		}
		long m_my_group_grade;
		/// <summary>Set when my_group_grade was sent (protobuf-net reads and writes it).</summary>
		public bool my_group_gradeSpecified { get; set; }

		[ProtoMember(4)]
		public List<RankGradeInfo> grade_ranks = new List<RankGradeInfo>();
	}
}
