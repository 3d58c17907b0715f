/*
 * Request carrying one long chapter_id at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ReceiveChapterRewardReq
	{
		[ProtoMember(1)]
		public long chapter_id;
	}
}
