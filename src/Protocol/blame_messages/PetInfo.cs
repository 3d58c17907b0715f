/*
 * Eleven members at tags 1 to 11: ids, grade, levels, a double exp, state flags and a count.
 */
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A pet (summon) of the character.
	/// </summary>
	[ProtoContract]
	public class PetInfo
	{
		/// <summary>
		/// Tags must stay fixed, since renumbering a member breaks decoding of data already
		/// written.
		/// </summary>
		[ProtoMember(1)]
		public long index;

		[ProtoMember(2)]
		public long cont_index;

		[ProtoMember(3)]
		public long grade;

		[ProtoMember(4)]
		public long exp_level;

		[ProtoMember(5)]
		public double exp;

		[ProtoMember(6)]
		public bool is_equip;

		[ProtoMember(7)]
		public long equip_index;

		[ProtoMember(8)]
		public bool acquire;

		[ProtoMember(9)]
		public bool is_acquire;

		[ProtoMember(10)]
		public bool is_die;

		[ProtoMember(11)]
		public long count;
	}
}
