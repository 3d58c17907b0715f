/*
 * Carries just the is_clear flag as field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ClearTrialDungeonReq
	{
		[ProtoMember(1)]
		public bool is_clear;
	}
}
