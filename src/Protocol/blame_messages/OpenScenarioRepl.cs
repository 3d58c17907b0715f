/*
 * ErrorCode reply with a ScenarioInfo list that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class OpenScenarioRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<ScenarioInfo> scenarios = new List<ScenarioInfo>();
	}
}
