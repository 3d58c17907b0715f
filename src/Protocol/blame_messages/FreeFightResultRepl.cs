/*
 * Carries one long score in field 1 and nothing else.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class FreeFightResultRepl
	{
		[ProtoMember(1)]
		public long score;
	}
}
