/*
 * Sends two skill codes, skill_code1 and skill_code2, as fields 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ChangeSkillSlotReq
	{
		[ProtoMember(1)]
		public long skill_code1;

		[ProtoMember(2)]
		public long skill_code2;
	}
}
