/*
 * Carries only the is_public flag as field 1, the same flag ChangePublicReq sends.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastChangePublicRepl
	{
		[ProtoMember(1)]
		public bool is_public;
	}
}
