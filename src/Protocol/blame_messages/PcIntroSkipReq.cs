/*
 * Request carrying one long object_id at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PcIntroSkipReq
	{
		[ProtoMember(1)]
		public long object_id;
	}
}
