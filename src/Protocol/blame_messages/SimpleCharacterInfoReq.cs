/*
 * Holds a subset of PutInCharacterInfoReq's fields plus total_gold and pets, but numbers its tags
 * apart (tag 4 is skillpoint_1 here, stageSelectNum there), so the two cannot read each other's
 * bytes.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class SimpleCharacterInfoReq
	{
		[ProtoMember(1)]
		public long character_uid;

		[ProtoMember(2)]
		public long character_level;

		[ProtoMember(3)]
		public long character_exp;

		[ProtoMember(4)]
		public int skillpoint_1;

		[ProtoMember(5)]
		public float pi_playtime;

		[ProtoMember(6)]
		public float pi_total_playtime;

		[ProtoMember(7)]
		public long pi_killmonster;

		[ProtoMember(8)]
		public long pi_total_killmonster;

		[ProtoMember(9)]
		public double pi_gaingold;

		[ProtoMember(10)]
		public double pi_max_gaingold;

		[ProtoMember(11)]
		public double total_gold;

		/// <summary>
		/// Starts empty rather than null.
		/// </summary>
		[ProtoMember(12)]
		public List<PetInfo> petinfo = new List<PetInfo>();
	}
}
