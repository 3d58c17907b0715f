using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class CompleteScenarioRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public long complete_scenario_id
		{
			get { return m_complete_scenario_id; }
			set { m_complete_scenario_id = value; complete_scenario_idSpecified = true; }
		}
		long m_complete_scenario_id;
		/// <summary>Set when complete_scenario_id was sent (protobuf-net reads and writes it).</summary>
		public bool complete_scenario_idSpecified { get; set; }
	}
}
