/*
 * Carries an ErrorCode, one MaterialInfo and a WalletInfo, as fields 1 to 3.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class DismantleItemRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public MaterialInfo getmaterial;

		[ProtoMember(3)]
		public WalletInfo wallet;
	}
}
