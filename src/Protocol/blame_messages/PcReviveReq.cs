/*
 * Request of a long object_id and a bool is_cash, tags 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PcReviveReq
	{
		[ProtoMember(1)]
		public long object_id;

		[ProtoMember(2)]
		public bool is_cash;
	}
}
