/*
 * Request carrying one MultiMode value, multimode, at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ReceiveMultiDayRewardReq
	{
		[ProtoMember(1)]
		public MultiMode multimode;
	}
}
