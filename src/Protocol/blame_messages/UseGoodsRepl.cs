using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class UseGoodsRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public CostType cost_type;

		[ProtoMember(3)]
		public double remain_total
		{
			get { return m_remain_total; }
			set { m_remain_total = value; remain_totalSpecified = true; }
		}
		double m_remain_total;
		/// <summary>Set when remain_total was sent (protobuf-net reads and writes it).</summary>
		public bool remain_totalSpecified { get; set; }

		[ProtoMember(4)]
		public double max_gain_total
		{
			get { return m_max_gain_total; }
			set { m_max_gain_total = value; max_gain_totalSpecified = true; }
		}
		double m_max_gain_total;
		/// <summary>Set when max_gain_total was sent (protobuf-net reads and writes it).</summary>
		public bool max_gain_totalSpecified { get; set; }
	}
}
