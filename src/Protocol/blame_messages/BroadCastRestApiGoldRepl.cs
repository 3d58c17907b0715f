using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastRestApiGoldRepl
	{
		[ProtoMember(1)]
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
