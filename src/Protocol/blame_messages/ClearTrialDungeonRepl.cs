/*
 * Carries an ErrorCode, a list of ItemInfo entries, one MaterialInfo and a WalletInfo.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ClearTrialDungeonRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<ItemInfo> getitems = new List<ItemInfo>();

		[ProtoMember(3)]
		public MaterialInfo getmaterial;

		[ProtoMember(4)]
		public WalletInfo wallet;
	}
}
