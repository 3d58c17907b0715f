/*
 * Request holding a character snapshot at tags 1 to 24: level, exp, stage, rebirth and floor
 * counters, skill points, pi_ statistics, gold, SkillInfo, MissionInfo and PotionInfo lists,
 * tutorial state and savedversion.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PutInCharacterInfoReq
	{
		[ProtoMember(1)]
		public long character_uid;

		[ProtoMember(2)]
		public long character_level;

		[ProtoMember(3)]
		public long character_exp;

		[ProtoMember(4)]
		public int stageSelectNum;

		/// <summary>
		/// The uint fields are written as unsigned varints, so they cannot carry negative values.
		/// </summary>
		[ProtoMember(5)]
		public uint rebirthtimes;

		[ProtoMember(6)]
		public int skillpoint_1;

		[ProtoMember(7)]
		public int skillpoint_2;

		[ProtoMember(8)]
		public int pi_max_floor;

		[ProtoMember(9)]
		public uint pi_max_rebirthtimes;

		[ProtoMember(10)]
		public float pi_playtime;

		[ProtoMember(11)]
		public float pi_total_playtime;

		[ProtoMember(12)]
		public long pi_killmonster;

		[ProtoMember(13)]
		public long pi_total_killmonster;

		[ProtoMember(14)]
		public double pi_gaingold;

		[ProtoMember(15)]
		public double pi_max_gaingold;

		[ProtoMember(16)]
		public int pvp_attack_power;

		/// <summary>
		/// Gold and the pi_ gold totals are doubles; a zero value is not written and reads back as
		/// 0.
		/// </summary>
		[ProtoMember(17)]
		public double gold;

		/// <summary>
		/// The three lists start empty rather than null, and an empty list writes no field.
		/// </summary>
		[ProtoMember(18)]
		public List<SkillInfo> skills = new List<SkillInfo>();

		[ProtoMember(19)]
		public List<MissionInfo> missions = new List<MissionInfo>();

		[ProtoMember(20)]
		public List<PotionInfo> potions = new List<PotionInfo>();

		[ProtoMember(21)]
		public int tutorial_type;

		[ProtoMember(22)]
		public int tutorial_step;

		[ProtoMember(23)]
		public bool tutorial_is_complete;

		[ProtoMember(24)]
		public long savedversion;
	}
}
