/*
 * Request carrying one int scenario_id at tag 1; zero is not written.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class OpenScenarioReq
	{
		[ProtoMember(1)]
		public int scenario_id;
	}
}
