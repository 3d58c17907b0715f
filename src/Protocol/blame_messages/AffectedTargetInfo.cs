using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A target hit by an attack or skill and what happened to it.
	/// </summary>
	[ProtoContract]
	public class AffectedTargetInfo
	{
		[ProtoMember(1)]
		public long object_id;

		[ProtoMember(2)]
		public Vec3 current_pos;

		[ProtoMember(3)]
		public Vec3 new_pos;

		[ProtoMember(4)]
		public long damage;

		[ProtoMember(5)]
		public long status;

		[ProtoMember(6)]
		public StatusEffect status_effect;

		[ProtoMember(7)]
		public double remain_hp;

		[ProtoMember(8)]
		public List<long> buff_list = new List<long>();

		[ProtoMember(9)]
		public long extra_affected_code;

		[ProtoMember(10)]
		public long extra_affected_value;

		[ProtoMember(11)]
		public float extra_affected_value2;
	}
}
