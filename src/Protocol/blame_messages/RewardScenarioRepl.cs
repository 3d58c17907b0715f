/*
 * Protobuf reply holding only an ErrorCode at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class RewardScenarioRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;
	}
}
