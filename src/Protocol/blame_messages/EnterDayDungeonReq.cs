/*
 * Carries a DayoftheWeek and a DungeonLevel, then three buff flags, an is_auto flag and an int
 * buff_wallet.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class EnterDayDungeonReq
	{
		[ProtoMember(1)]
		public DayoftheWeek day;

		[ProtoMember(2)]
		public DungeonLevel level;

		[ProtoMember(3)]
		public bool buff_1;

		[ProtoMember(4)]
		public bool buff_2;

		[ProtoMember(5)]
		public bool buff_3;

		[ProtoMember(6)]
		public bool is_auto;

		[ProtoMember(7)]
		public int buff_wallet;
	}
}
