/*
 * Carries an ErrorCode and one ItemInfo named new_jewel, so jewels also travel as ItemInfo.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ComposeJewelRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public ItemInfo new_jewel;
	}
}
