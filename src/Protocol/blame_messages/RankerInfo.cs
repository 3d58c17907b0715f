/*
 * Two strings and five longs at tags 1 to 7; null names and zero counts are not written.
 */
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// One line of the stage ranking.
	/// </summary>
	[ProtoContract]
	public class RankerInfo
	{
		[ProtoMember(1)]
		public string name;

		[ProtoMember(2)]
		public long rank;

		[ProtoMember(3)]
		public long floor;

		[ProtoMember(4)]
		public long grade_number;

		[ProtoMember(5)]
		public long up_rankers_count;

		[ProtoMember(6)]
		public long total_rankers_count;

		[ProtoMember(7)]
		public string grade_name;
	}
}
