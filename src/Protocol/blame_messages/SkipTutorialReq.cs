/*
 * Request carrying one bool is_skip at tag 1; false is not written.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class SkipTutorialReq
	{
		[ProtoMember(1)]
		public bool is_skip;
	}
}
