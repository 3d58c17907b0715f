using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A member of a multi-play party.
	/// </summary>
	[ProtoContract]
	public class MultiMemberInfo
	{
		[ProtoMember(1)]
		public long position;

		[ProtoMember(2)]
		public string name;

		[ProtoMember(3)]
		public long level;

		[ProtoMember(4)]
		public long pvp_win_score
		{
			get { return m_pvp_win_score; }
			set { m_pvp_win_score = value; pvp_win_scoreSpecified = true; }
		}
		long m_pvp_win_score;
		/// <summary>Set when pvp_win_score was sent (protobuf-net reads and writes it).</summary>
		public bool pvp_win_scoreSpecified { get; set; }

		[ProtoMember(5)]
		public long pvp_rank
		{
			get { return m_pvp_rank; }
			set { m_pvp_rank = value; pvp_rankSpecified = true; }
		}
		long m_pvp_rank;
		/// <summary>Set when pvp_rank was sent (protobuf-net reads and writes it).</summary>
		public bool pvp_rankSpecified { get; set; }

		[ProtoMember(6)]
		public CharacterClass attrclass;

		[ProtoMember(7)]
		public List<ItemInfo> items = new List<ItemInfo>();

		[ProtoMember(8)]
		public List<SkillInfo> skills = new List<SkillInfo>();

		[ProtoMember(9)]
		public bool is_order;

		[ProtoMember(10)]
		public bool is_public;
	}
}
