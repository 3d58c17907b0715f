/*
 * Request carrying one long character_uid at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class RebirthRewardReq
	{
		[ProtoMember(1)]
		public long character_uid;
	}
}
