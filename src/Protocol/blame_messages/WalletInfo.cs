using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// One currency amount: which goods and how much.
	/// </summary>
	[ProtoContract]
	public class WalletInfo
	{
		[ProtoMember(1)]
		public RewardType type;

		[ProtoMember(2)]
		public long value;
	}
}
