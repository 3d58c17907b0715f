/*
 * Request carrying one long item_uid at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class UnLockItemReq
	{
		[ProtoMember(1)]
		public long item_uid;
	}
}
