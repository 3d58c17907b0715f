/*
 * Skill-use request of an object id, three Vec3 values, skill and attack codes, a damage flag and
 * AffectedTargetInfo entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PcActiveSkillReq
	{
		[ProtoMember(1)]
		public long object_id;

		[ProtoMember(2)]
		public Vec3 pos;

		[ProtoMember(3)]
		public Vec3 new_pos;

		[ProtoMember(4)]
		public Vec3 area;

		[ProtoMember(5)]
		public long skill_code;

		[ProtoMember(6)]
		public bool isdamage;

		[ProtoMember(7)]
		public long normal_attack_type;

		/// <summary>
		/// Starts empty rather than null; an empty list writes no field.
		/// </summary>
		[ProtoMember(8)]
		public List<AffectedTargetInfo> affected_targets = new List<AffectedTargetInfo>();
	}
}
