/*
 * Describes one item with a uint code, a level, uids and an equipState, plus lists of random
 * options, socket properties, jewels and stats.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// An inventory item as the client sends it with PutInInventoryReq.
	/// </summary>
	[ProtoContract]
	public class ClintItemDBInfo
	{
		/// <summary>
		/// Unlike ItemInfo, the code here is a uint, and options and sockets use the
		/// ItemRandomOption and ItemSocketProperty types, so converting between the two needs a
		/// mapping for each field.
		/// </summary>
		[ProtoMember(1)]
		public uint code;

		[ProtoMember(2)]
		public long level;

		[ProtoMember(3)]
		public long uids;

		[ProtoMember(4)]
		public ItemStatus equipState;

		[ProtoMember(5)]
		public List<ItemRandomOption> rand_option = new List<ItemRandomOption>();

		[ProtoMember(6)]
		public List<ItemSocketProperty> socket_prop = new List<ItemSocketProperty>();

		[ProtoMember(7)]
		public List<JewelInfo> jewels = new List<JewelInfo>();

		[ProtoMember(8)]
		public List<StatInfo> statInfo = new List<StatInfo>();
	}
}
