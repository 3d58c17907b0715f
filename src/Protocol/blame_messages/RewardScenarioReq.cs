/*
 * Request carrying one int scenario_id at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class RewardScenarioReq
	{
		[ProtoMember(1)]
		public int scenario_id;
	}
}
