using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class KillMonsterRepl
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
	}
}
