using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastRestApiCashRepl
	{
		[ProtoMember(1)]
		public double total_cash
		{
			get { return m_total_cash; }
			set { m_total_cash = value; total_cashSpecified = true; }
		}
		double m_total_cash;
		/// <summary>Set when total_cash was sent (protobuf-net reads and writes it).</summary>
		public bool total_cashSpecified { get; set; }
	}
}
