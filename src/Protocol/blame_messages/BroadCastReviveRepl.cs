/*
 * Carries one object_id in field 1 and nothing else.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastReviveRepl
	{
		[ProtoMember(1)]
		public long object_id;
	}
}
