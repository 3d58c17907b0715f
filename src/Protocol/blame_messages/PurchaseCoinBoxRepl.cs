using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PurchaseCoinBoxRepl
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
		public double remain_coin
		{
			get { return m_remain_coin; }
			set { m_remain_coin = value; remain_coinSpecified = true; }
		}
		double m_remain_coin;
		/// <summary>Set when remain_coin was sent (protobuf-net reads and writes it).</summary>
		public bool remain_coinSpecified { get; set; }

		[ProtoMember(4)]
		public double max_coin
		{
			get { return m_max_coin; }
			set { m_max_coin = value; max_coinSpecified = true; }
		}
		double m_max_coin;
		/// <summary>Set when max_coin was sent (protobuf-net reads and writes it).</summary>
		public bool max_coinSpecified { get; set; }
	}
}
