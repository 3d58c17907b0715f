/*
 * Request of a SkillInfo list that starts empty and an int skillpoint, tags 1 and 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class UpdateSkillReq
	{
		[ProtoMember(1)]
		public List<SkillInfo> skills = new List<SkillInfo>();

		[ProtoMember(2)]
		public int skillpoint;
	}
}
