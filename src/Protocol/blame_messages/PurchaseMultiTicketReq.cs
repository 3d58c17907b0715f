/*
 * Request carrying one MultiMode value, mode, at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PurchaseMultiTicketReq
	{
		[ProtoMember(1)]
		public MultiMode mode;
	}
}
