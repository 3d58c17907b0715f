using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PetEnchantLevelRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public double remain_gold
		{
			get { return m_remain_gold; }
			set { m_remain_gold = value; remain_goldSpecified = true; }
		}
		double m_remain_gold;
		/// <summary>Set when remain_gold was sent (protobuf-net reads and writes it).</summary>
		public bool remain_goldSpecified { get; set; }

		[ProtoMember(3)]
		public double remain_enchant_stone
		{
			get { return m_remain_enchant_stone; }
			set { m_remain_enchant_stone = value; remain_enchant_stoneSpecified = true; }
		}
		double m_remain_enchant_stone;
		/// <summary>Set when remain_enchant_stone was sent (protobuf-net reads and writes it).</summary>
		public bool remain_enchant_stoneSpecified { get; set; }
	}
}
