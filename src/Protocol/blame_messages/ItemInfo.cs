/*
 * Holds one item's id and uid, its level, a float exp, gettime, the isNew and islock flags and a
 * status, plus lists of socket props, stats, options and jewels.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// An item the server holds for the character.
	/// </summary>
	[ProtoContract]
	public class ItemInfo
	{
		[ProtoMember(1)]
		public long id;

		[ProtoMember(2)]
		public long uid;

		[ProtoMember(3)]
		public long level;

		[ProtoMember(4)]
		public float exp;

		[ProtoMember(5)]
		public long gettime;

		[ProtoMember(6)]
		public bool isNew;

		[ProtoMember(7)]
		public ItemStatus status;

		[ProtoMember(8)]
		public List<SocketProp> socketProps = new List<SocketProp>();

		[ProtoMember(9)]
		public bool islock;

		[ProtoMember(10)]
		public List<StatInfo> stats = new List<StatInfo>();

		/// <summary>
		/// options reuses StatInfo, the same type as stats in field 10, so only the field number
		/// tells the two lists apart on the wire.
		/// </summary>
		[ProtoMember(11)]
		public List<StatInfo> options = new List<StatInfo>();

		[ProtoMember(12)]
		public List<JewelInfo> jewels = new List<JewelInfo>();
	}
}
