/*
 * Bundles one character's identity, progress, currencies, counters and owned collections into one
 * protobuf contract with members numbered 1 to 31. Most scalars are plain fields that read back as
 * zero when absent. Gold and coin use the Specified pattern, so a zero that was sent can be told
 * apart from an omitted value. The four lists at the end start empty and collect world maps, shop
 * purchases, ItemInfo items and materials.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A character of the account with everything the lobby shows.
	/// </summary>
	[ProtoContract]
	public class CharacterInfo
	{
		[ProtoMember(1)]
		public long uid;

		[ProtoMember(2)]
		public string name;

		[ProtoMember(3)]
		public CharacterClass attrclass;

		[ProtoMember(4)]
		public long level;

		[ProtoMember(5)]
		public long exp;

		[ProtoMember(6)]
		public long skillpoint1;

		[ProtoMember(7)]
		public StanceType current_stance;

		[ProtoMember(8)]
		public long currentstage;

		[ProtoMember(9)]
		public long rebirthtimes;

		[ProtoMember(10)]
		public PvpInfo pvpinfo;

		/// <summary>
		/// Setting gold also sets goldSpecified. On a fresh instance whose gold is never assigned,
		/// the flag stays false and protobuf-net does not write the field.
		/// </summary>
		[ProtoMember(11)]
		public double gold
		{
			get { return m_gold; }
			set { m_gold = value; goldSpecified = true; }
		}
		double m_gold;
		/// <summary>Set when gold was sent (protobuf-net reads and writes it).</summary>
		public bool goldSpecified { get; set; }

		[ProtoMember(12)]
		public double coin
		{
			get { return m_coin; }
			set { m_coin = value; coinSpecified = true; }
		}
		double m_coin;
		/// <summary>Set when coin was sent (protobuf-net reads and writes it).</summary>
		public bool coinSpecified { get; set; }

		[ProtoMember(13)]
		public long max_floor;

		[ProtoMember(14)]
		public long max_rebirthtimes;

		[ProtoMember(15)]
		public long rebirth_floor;

		[ProtoMember(16)]
		public double rebirth_stone;

		[ProtoMember(17)]
		public double enchant_stone;

		[ProtoMember(18)]
		public double playtime;

		[ProtoMember(19)]
		public double total_playtime;

		[ProtoMember(20)]
		public long killmonster;

		[ProtoMember(21)]
		public long total_killmonster;

		[ProtoMember(22)]
		public double gaingold;

		[ProtoMember(23)]
		public double max_gaingold;

		[ProtoMember(24)]
		public double max_gaincoin;

		[ProtoMember(25)]
		public long savedversion;

		[ProtoMember(26)]
		public long extendinventorySlotCount;

		[ProtoMember(27)]
		public long extendInventoryCount;

		/// <summary>
		/// Field numbers must match the peer's; renumbering any member breaks the reading of
		/// existing messages.
		/// </summary>
		[ProtoMember(28)]
		public List<WorldMapInfo> maps = new List<WorldMapInfo>();

		[ProtoMember(29)]
		public List<PurchaseShopItemInfo> purchaseShopInfo = new List<PurchaseShopItemInfo>();

		[ProtoMember(30)]
		public List<ItemInfo> items = new List<ItemInfo>();

		[ProtoMember(31)]
		public List<MaterialInfo> materials = new List<MaterialInfo>();
	}
}
