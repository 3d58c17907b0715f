using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PurchaseGoldBoxRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public double remain_cash
		{
			get { return m_remain_cash; }
			set { m_remain_cash = value; remain_cashSpecified = true; }
		}
		double m_remain_cash;
		/// <summary>Set when remain_cash was sent (protobuf-net reads and writes it).</summary>
		public bool remain_cashSpecified { get; set; }

		[ProtoMember(3)]
		public double add_gold
		{
			get { return m_add_gold; }
			set { m_add_gold = value; add_goldSpecified = true; }
		}
		double m_add_gold;
		/// <summary>Set when add_gold was sent (protobuf-net reads and writes it).</summary>
		public bool add_goldSpecified { get; set; }
	}
}
