using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class UsePetRandomBoxRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<PetInfo> pets = new List<PetInfo>();

		[ProtoMember(3)]
		public double total_cash
		{
			get { return m_total_cash; }
			set { m_total_cash = value; total_cashSpecified = true; }
		}
		double m_total_cash;
		/// <summary>Set when total_cash was sent (protobuf-net reads and writes it).</summary>
		public bool total_cashSpecified { get; set; }

		[ProtoMember(4)]
		public double total_coin
		{
			get { return m_total_coin; }
			set { m_total_coin = value; total_coinSpecified = true; }
		}
		double m_total_coin;
		/// <summary>Set when total_coin was sent (protobuf-net reads and writes it).</summary>
		public bool total_coinSpecified { get; set; }
	}
}
