using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastRestApiCoinRepl
	{
		[ProtoMember(1)]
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
