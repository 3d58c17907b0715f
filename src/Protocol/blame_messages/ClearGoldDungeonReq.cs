/*
 * Sends an is_clear flag and an unsigned reward_gold amount.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ClearGoldDungeonReq
	{
		[ProtoMember(1)]
		public bool is_clear;

		[ProtoMember(2)]
		public uint reward_gold;
	}
}
