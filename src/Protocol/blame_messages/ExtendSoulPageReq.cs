/*
 * Carries one int wallet value in field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ExtendSoulPageReq
	{
		[ProtoMember(1)]
		public int wallet;
	}
}
