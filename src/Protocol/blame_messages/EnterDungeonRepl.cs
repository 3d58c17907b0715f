/*
 * Carries an ErrorCode, a WalletInfo list and an InDungeonRewardInfo list in r_list. Both lists
 * start empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class EnterDungeonRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<WalletInfo> wallets = new List<WalletInfo>();

		[ProtoMember(3)]
		public List<InDungeonRewardInfo> r_list = new List<InDungeonRewardInfo>();
	}
}
