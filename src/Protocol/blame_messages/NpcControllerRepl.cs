/*
 * Reply of an ErrorCode, an order_name string and a NpcPatternInfo list that starts empty rather
 * than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class NpcControllerRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public string order_name;

		[ProtoMember(3)]
		public List<NpcPatternInfo> patterns = new List<NpcPatternInfo>();
	}
}
