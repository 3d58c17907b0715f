/*
 * Carries an ErrorCode and a WalletInfo list that starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class EnterDayDungeonRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<WalletInfo> wallet = new List<WalletInfo>();
	}
}
