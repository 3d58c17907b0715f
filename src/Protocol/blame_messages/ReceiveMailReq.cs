/*
 * Request of a long list, mailuids, that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ReceiveMailReq
	{
		[ProtoMember(1)]
		public List<long> mailuids = new List<long>();
	}
}
