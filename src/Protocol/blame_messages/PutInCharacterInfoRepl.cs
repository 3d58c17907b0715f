using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PutInCharacterInfoRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public long current_stage
		{
			get { return m_current_stage; }
			set { m_current_stage = value; current_stageSpecified = true; }
		}
		long m_current_stage;
		/// <summary>Set when current_stage was sent (protobuf-net reads and writes it).</summary>
		public bool current_stageSpecified { get; set; }

		[ProtoMember(3)]
		public long max_stage
		{
			get { return m_max_stage; }
			set { m_max_stage = value; max_stageSpecified = true; }
		}
		long m_max_stage;
		/// <summary>Set when max_stage was sent (protobuf-net reads and writes it).</summary>
		public bool max_stageSpecified { get; set; }
	}
}
