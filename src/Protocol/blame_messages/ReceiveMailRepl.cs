using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ReceiveMailRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<long> mailuids = new List<long>();

		[ProtoMember(3)]
		public long add_gold
		{
			get { return m_add_gold; }
			set { m_add_gold = value; add_goldSpecified = true; }
		}
		long m_add_gold;
		/// <summary>Set when add_gold was sent (protobuf-net reads and writes it).</summary>
		public bool add_goldSpecified { get; set; }

		[ProtoMember(4)]
		public long remain_cash
		{
			get { return m_remain_cash; }
			set { m_remain_cash = value; remain_cashSpecified = true; }
		}
		long m_remain_cash;
		/// <summary>Set when remain_cash was sent (protobuf-net reads and writes it).</summary>
		public bool remain_cashSpecified { get; set; }

		[ProtoMember(5)]
		public long add_cash;

		[ProtoMember(6)]
		public long remain_coin
		{
			get { return m_remain_coin; }
			set { m_remain_coin = value; remain_coinSpecified = true; }
		}
		long m_remain_coin;
		/// <summary>Set when remain_coin was sent (protobuf-net reads and writes it).</summary>
		public bool remain_coinSpecified { get; set; }

		[ProtoMember(7)]
		public long add_coin;

		[ProtoMember(8)]
		public double remain_rebirth_stone;

		[ProtoMember(9)]
		public double add_rebirth_stone
		{
			get { return m_add_rebirth_stone; }
			set { m_add_rebirth_stone = value; add_rebirth_stoneSpecified = true; }
		}
		double m_add_rebirth_stone;
		/// <summary>Set when add_rebirth_stone was sent (protobuf-net reads and writes it).</summary>
		public bool add_rebirth_stoneSpecified { get; set; }

		[ProtoMember(10)]
		public double remain_enchant_stone;

		[ProtoMember(11)]
		public double add_enchant_stone
		{
			get { return m_add_enchant_stone; }
			set { m_add_enchant_stone = value; add_enchant_stoneSpecified = true; }
		}
		double m_add_enchant_stone;
		/// <summary>Set when add_enchant_stone was sent (protobuf-net reads and writes it).</summary>
		public bool add_enchant_stoneSpecified { get; set; }

		[ProtoMember(12)]
		public ItemInfo getitem;

		[ProtoMember(13)]
		public PetInfo pet_info;

		[ProtoMember(14)]
		public long remain_friend_point
		{
			get { return m_remain_friend_point; }
			set { m_remain_friend_point = value; remain_friend_pointSpecified = true; }
		}
		long m_remain_friend_point;
		/// <summary>Set when remain_friend_point was sent (protobuf-net reads and writes it).</summary>
		public bool remain_friend_pointSpecified { get; set; }

		[ProtoMember(15)]
		public long add_friend_point;
	}
}
