using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PurchaseShopItemRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public long shopindex;

		[ProtoMember(3)]
		public long purchase_time;

		[ProtoMember(4)]
		public List<MyShopInfo> p_stats = new List<MyShopInfo>();

		[ProtoMember(5)]
		public List<PotionInfo> p_potion = new List<PotionInfo>();

		[ProtoMember(6)]
		public long p_skillpoint
		{
			get { return m_p_skillpoint; }
			set { m_p_skillpoint = value; p_skillpointSpecified = true; }
		}
		long m_p_skillpoint;
		/// <summary>Set when p_skillpoint was sent (protobuf-net reads and writes it).</summary>
		public bool p_skillpointSpecified { get; set; }

		[ProtoMember(7)]
		public long p_petcode
		{
			get { return m_p_petcode; }
			set { m_p_petcode = value; p_petcodeSpecified = true; }
		}
		long m_p_petcode;
		/// <summary>Set when p_petcode was sent (protobuf-net reads and writes it).</summary>
		public bool p_petcodeSpecified { get; set; }

		[ProtoMember(8)]
		public bool is_receipt_validate
		{
			get { return m_is_receipt_validate; }
			set { m_is_receipt_validate = value; is_receipt_validateSpecified = true; }
		}
		bool m_is_receipt_validate;
		/// <summary>Set when is_receipt_validate was sent (protobuf-net reads and writes it).</summary>
		public bool is_receipt_validateSpecified { get; set; }

		[ProtoMember(9)]
		public double max_coin
		{
			get { return m_max_coin; }
			set { m_max_coin = value; max_coinSpecified = true; }
		}
		double m_max_coin;
		/// <summary>Set when max_coin was sent (protobuf-net reads and writes it).</summary>
		public bool max_coinSpecified { get; set; }

		[ProtoMember(10)]
		public double total_remain_cash;

		[ProtoMember(11)]
		public double total_remain_coin;
	}
}
