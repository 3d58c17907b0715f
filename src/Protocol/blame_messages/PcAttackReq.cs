/*
 * Attack request of an object id, two Vec3 positions, a skill code, two attack-type codes and
 * AffectedTargetInfo targets, which start empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PcAttackReq
	{
		[ProtoMember(1)]
		public long object_id;

		[ProtoMember(2)]
		public Vec3 pos;

		[ProtoMember(3)]
		public Vec3 new_pos;

		[ProtoMember(4)]
		public long skill_code;

		[ProtoMember(5)]
		public long special_attack_type;

		[ProtoMember(6)]
		public long normal_attack_type;

		[ProtoMember(7)]
		public List<AffectedTargetInfo> targets = new List<AffectedTargetInfo>();
	}
}
