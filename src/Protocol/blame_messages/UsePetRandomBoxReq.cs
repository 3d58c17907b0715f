/*
 * Request carrying one long shop_index at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class UsePetRandomBoxReq
	{
		[ProtoMember(1)]
		public long shop_index;
	}
}
