/*
 * Reply of an ErrorCode, the removed item uids, which start empty, and a double gain.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class SellItemRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<long> removeItem_uids = new List<long>();

		[ProtoMember(3)]
		public double gain;
	}
}
