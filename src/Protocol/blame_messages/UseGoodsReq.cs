/*
 * Request of a CostType and a double value, tags 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class UseGoodsReq
	{
		[ProtoMember(1)]
		public CostType cost_type;

		[ProtoMember(2)]
		public double value;
	}
}
