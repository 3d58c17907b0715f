/*
 * Request of an int soulpage and a rename string, tags 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ReNameSoulPageReq
	{
		[ProtoMember(1)]
		public int soulpage;

		[ProtoMember(2)]
		public string rename;
	}
}
