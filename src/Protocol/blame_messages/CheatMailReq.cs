/*
 * Targets a character_uid with a RewardType, a send_name, a reason string and an int value.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class CheatMailReq
	{
		[ProtoMember(1)]
		public long character_uid;

		[ProtoMember(2)]
		public RewardType rewardtype;

		[ProtoMember(3)]
		public string send_name;

		[ProtoMember(4)]
		public string reason;

		[ProtoMember(5)]
		public int value;
	}
}
