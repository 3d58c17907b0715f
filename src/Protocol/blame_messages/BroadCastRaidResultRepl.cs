/*
 * Lists RaidDamageInfo entries in rdi and adds one ItemInfo, one MaterialInfo and a WalletInfo.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastRaidResultRepl
	{
		[ProtoMember(1)]
		public List<RaidDamageInfo> rdi = new List<RaidDamageInfo>();

		[ProtoMember(2)]
		public ItemInfo getitem;

		[ProtoMember(3)]
		public MaterialInfo getmaterial;

		[ProtoMember(4)]
		public WalletInfo wallet;
	}
}
