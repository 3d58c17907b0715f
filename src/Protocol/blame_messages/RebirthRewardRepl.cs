using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class RebirthRewardRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public double total_gold
		{
			get { return m_total_gold; }
			set { m_total_gold = value; total_goldSpecified = true; }
		}
		double m_total_gold;
		/// <summary>Set when total_gold was sent (protobuf-net reads and writes it).</summary>
		public bool total_goldSpecified { get; set; }

		[ProtoMember(3)]
		public double total_coin
		{
			get { return m_total_coin; }
			set { m_total_coin = value; total_coinSpecified = true; }
		}
		double m_total_coin;
		/// <summary>Set when total_coin was sent (protobuf-net reads and writes it).</summary>
		public bool total_coinSpecified { get; set; }

		[ProtoMember(4)]
		public double max_coin
		{
			get { return m_max_coin; }
			set { m_max_coin = value; max_coinSpecified = true; }
		}
		double m_max_coin;
		/// <summary>Set when max_coin was sent (protobuf-net reads and writes it).</summary>
		public bool max_coinSpecified { get; set; }

		[ProtoMember(5)]
		public double remain_rebirth_stone
		{
			get { return m_remain_rebirth_stone; }
			set { m_remain_rebirth_stone = value; remain_rebirth_stoneSpecified = true; }
		}
		double m_remain_rebirth_stone;
		/// <summary>Set when remain_rebirth_stone was sent (protobuf-net reads and writes it).</summary>
		public bool remain_rebirth_stoneSpecified { get; set; }

		[ProtoMember(6)]
		public List<PotionInfo> reward_potion = new List<PotionInfo>();

		[ProtoMember(7)]
		public List<long> remove_item_uids = new List<long>();

		[ProtoMember(8)]
		public List<long> initlevel_item_uids = new List<long>();

		[ProtoMember(9)]
		public long rebirth_floor;
	}
}
