/*
 * Request carrying one long skillPoint_num at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PurchaseSkillPointReq
	{
		[ProtoMember(1)]
		public long skillPoint_num;
	}
}
