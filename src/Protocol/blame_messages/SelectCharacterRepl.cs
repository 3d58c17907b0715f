/*
 * Reply to a character selection, holding the CharacterInfo and its mission, skill, potion, shop,
 * pet and purchase-time lists. It also holds three mailbox flags, the tutorial state and a
 * remain_cash value that records whether it was set.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class SelectCharacterRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public CharacterInfo select_character;

		/// <summary>
		/// All six lists start empty rather than null, so a reply that carries none still reads
		/// back as empty lists.
		/// </summary>
		[ProtoMember(3)]
		public List<MissionInfo> missions = new List<MissionInfo>();

		[ProtoMember(4)]
		public List<SkillInfo> skills = new List<SkillInfo>();

		[ProtoMember(5)]
		public List<PotionInfo> potions = new List<PotionInfo>();

		[ProtoMember(6)]
		public List<MyShopInfo> myshop = new List<MyShopInfo>();

		[ProtoMember(7)]
		public List<PetInfo> mypets = new List<PetInfo>();

		[ProtoMember(8)]
		public List<ShopPurchasedInfo> purchasedShop_TimeInfo = new List<ShopPurchasedInfo>();

		[ProtoMember(9)]
		public bool mailbox_tab_new_0;

		[ProtoMember(10)]
		public bool mailbox_tab_new_1;

		[ProtoMember(11)]
		public bool mailbox_tab_new_2;

		[ProtoMember(12)]
		public int tutorial_type;

		[ProtoMember(13)]
		public int tutorial_step;

		[ProtoMember(14)]
		public bool tutorial_is_complete;

		[ProtoMember(15)]
		public double remain_cash
		{
			get { return m_remain_cash; }
			// Any assignment, even 0, marks remain_cash as sent; when it was absent, the getter
			// returns 0 and remain_cashSpecified stays false.
			set { m_remain_cash = value; remain_cashSpecified = true; }
		}
		double m_remain_cash;
		/// <summary>Set when remain_cash was sent (protobuf-net reads and writes it).</summary>
		public bool remain_cashSpecified { get; set; }
	}
}
