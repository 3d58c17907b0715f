/*
 * Names a killer and a victim by string, as fields 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastFreeFightKillRepl
	{
		[ProtoMember(1)]
		public string killer;

		[ProtoMember(2)]
		public string victim;
	}
}
