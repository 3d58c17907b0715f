/*
 * Request carrying one int soulpage at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class SelectSoulPageReq
	{
		[ProtoMember(1)]
		public int soulpage;
	}
}
