using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PlayerLevelUpRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public long level
		{
			get { return m_level; }
			set { m_level = value; levelSpecified = true; }
		}
		long m_level;
		/// <summary>Set when level was sent (protobuf-net reads and writes it).</summary>
		public bool levelSpecified { get; set; }

		[ProtoMember(3)]
		public long exp
		{
			get { return m_exp; }
			set { m_exp = value; expSpecified = true; }
		}
		long m_exp;
		/// <summary>Set when exp was sent (protobuf-net reads and writes it).</summary>
		public bool expSpecified { get; set; }

		[ProtoMember(4)]
		public long my_skill_point
		{
			get { return m_my_skill_point; }
			set { m_my_skill_point = value; my_skill_pointSpecified = true; }
		}
		long m_my_skill_point;
		/// <summary>Set when my_skill_point was sent (protobuf-net reads and writes it).</summary>
		public bool my_skill_pointSpecified { get; set; }
	}
}
