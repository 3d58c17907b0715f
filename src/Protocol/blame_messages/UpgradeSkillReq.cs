/*
 * Request of a long skill_code and a long slot, tags 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class UpgradeSkillReq
	{
		[ProtoMember(1)]
		public long skill_code;

		[ProtoMember(2)]
		public long slot;
	}
}
