/*
 * Carries one int scenario_id in field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class CompleteScenarioReq
	{
		[ProtoMember(1)]
		public int scenario_id;
	}
}
