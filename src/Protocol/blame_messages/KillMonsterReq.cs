/*
 * Carries one int monster_index in field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class KillMonsterReq
	{
		[ProtoMember(1)]
		public int monster_index;
	}
}
