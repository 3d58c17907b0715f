/*
 * Describes one attack by object_id with start and new Vec3 positions, the skill_code, special and
 * normal attack types, the remaining hp, the fury gauge and the targets hit.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadcastAttackRepl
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
		public double remain_hp;

		/// <summary>
		/// The gauge is field 8 here and targets is field 9, one lower than in
		/// BroadcastActiveSkillRepl, which has the extra area and isdamage members. Only assignment
		/// through this property sets the Specified flag.
		/// </summary>
		[ProtoMember(8)]
		public float remain_fury_gauge
		{
			get { return m_remain_fury_gauge; }
			set { m_remain_fury_gauge = value; remain_fury_gaugeSpecified = true; }
		}
		float m_remain_fury_gauge;
		/// <summary>Set when remain_fury_gauge was sent (protobuf-net reads and writes it).</summary>
		public bool remain_fury_gaugeSpecified { get; set; }

		[ProtoMember(9)]
		public List<AffectedTargetInfo> targets = new List<AffectedTargetInfo>();
	}
}
