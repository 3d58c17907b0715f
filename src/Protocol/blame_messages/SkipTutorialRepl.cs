using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class SkipTutorialRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public bool result_skip
		{
			get { return m_result_skip; }
			set { m_result_skip = value; result_skipSpecified = true; }
		}
		bool m_result_skip;
		/// <summary>Set when result_skip was sent (protobuf-net reads and writes it).</summary>
		public bool result_skipSpecified { get; set; }
	}
}
