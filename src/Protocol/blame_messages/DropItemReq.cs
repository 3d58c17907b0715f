/*
 * Carries a DropType, an int drop_reward_group_id and the is_boss flag.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class DropItemReq
	{
		[ProtoMember(1)]
		public DropType drop_type;

		[ProtoMember(2)]
		public int drop_reward_group_id;

		[ProtoMember(3)]
		public bool is_boss;
	}
}
