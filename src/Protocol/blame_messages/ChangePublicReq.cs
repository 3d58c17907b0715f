/*
 * Carries the is_public flag, which BroadCastChangePublicRepl also sends as field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ChangePublicReq
	{
		[ProtoMember(1)]
		public bool is_public;
	}
}
