/*
 * Carries an ErrorCode, a WalletInfo list, the is_gauge_use flag and a long remain_gauge.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class EnterTrialDungeonRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<WalletInfo> wallets = new List<WalletInfo>();

		[ProtoMember(3)]
		public bool is_gauge_use;

		[ProtoMember(4)]
		public long remain_gauge;
	}
}
