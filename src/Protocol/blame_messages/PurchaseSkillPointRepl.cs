/*
 * Reply of an ErrorCode, a long purchase_skillpoint and a WalletInfo, tags 1 to 3.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PurchaseSkillPointRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public long purchase_skillpoint;

		[ProtoMember(3)]
		public WalletInfo wallet;
	}
}
