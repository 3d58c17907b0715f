/*
 * Request carrying one StanceType value, stancetype, at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ResetSkillReq
	{
		[ProtoMember(1)]
		public StanceType stancetype;
	}
}
