/*
 * Mirrors EnterDungeonReq field for field, numbers 1 to 6 included, so both share the same wire
 * layout.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class EnterTrialDungeonReq
	{
		[ProtoMember(1)]
		public int dungeon_id;

		[ProtoMember(2)]
		public bool buff_1;

		[ProtoMember(3)]
		public bool buff_2;

		[ProtoMember(4)]
		public bool buff_3;

		[ProtoMember(5)]
		public bool is_auto;

		[ProtoMember(6)]
		public int buff_wallet;
	}
}
