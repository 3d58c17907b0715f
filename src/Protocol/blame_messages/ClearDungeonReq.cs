/*
 * Carries one int clear_time as field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ClearDungeonReq
	{
		[ProtoMember(1)]
		public int clear_time;
	}
}
