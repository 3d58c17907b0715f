/*
 * Gift reply of an ErrorCode, a long type, four doubles for value, gold, coin and cash, and a
 * PotionInfo, tags 1 to 7.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class TakeFreeGiftRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public long type;

		[ProtoMember(3)]
		public double value;

		[ProtoMember(4)]
		public double add_gold;

		[ProtoMember(5)]
		public double remain_coin;

		[ProtoMember(6)]
		public double remain_cash;

		[ProtoMember(7)]
		public PotionInfo p_potion;
	}
}
