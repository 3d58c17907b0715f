using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class RewardMissionRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public double reward_gold
		{
			get { return m_reward_gold; }
			set { m_reward_gold = value; reward_goldSpecified = true; }
		}
		double m_reward_gold;
		/// <summary>Set when reward_gold was sent (protobuf-net reads and writes it).</summary>
		public bool reward_goldSpecified { get; set; }

		[ProtoMember(3)]
		public double reward_cash
		{
			get { return m_reward_cash; }
			set { m_reward_cash = value; reward_cashSpecified = true; }
		}
		double m_reward_cash;
		/// <summary>Set when reward_cash was sent (protobuf-net reads and writes it).</summary>
		public bool reward_cashSpecified { get; set; }

		[ProtoMember(4)]
		public PotionInfo reward_potion;
	}
}
