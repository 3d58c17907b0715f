/*
 * Request carrying one FreeGiftInfo, gift_info, at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class TakeFreeGiftReq
	{
		[ProtoMember(1)]
		public FreeGiftInfo gift_info;
	}
}
