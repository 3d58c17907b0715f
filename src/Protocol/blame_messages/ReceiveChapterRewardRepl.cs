/*
 * Reply of an ErrorCode, a WalletInfo and a long remain_chapter_count, tags 1 to 3.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ReceiveChapterRewardRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public WalletInfo wallet;

		[ProtoMember(3)]
		public long remain_chapter_count;
	}
}
