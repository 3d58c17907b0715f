/*
 * Request carrying one RisenMode value, mode, at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class RisenReq
	{
		[ProtoMember(1)]
		public RisenMode mode;
	}
}
