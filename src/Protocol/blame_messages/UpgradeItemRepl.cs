/*
 * Upgrade reply of an ErrorCode, the ItemInfo, a bool with a set flag and a WalletInfo.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class UpgradeItemRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public ItemInfo item;

		[ProtoMember(3)]
		public bool is_add_upgrade_chance
		{
			get { return m_is_add_upgrade_chance; }
			// Assigning false still sets the flag, so a sent false differs from an absent field.
			set { m_is_add_upgrade_chance = value; is_add_upgrade_chanceSpecified = true; }
		}
		bool m_is_add_upgrade_chance;
		/// <summary>Set when is_add_upgrade_chance was sent (protobuf-net reads and writes it).</summary>
		public bool is_add_upgrade_chanceSpecified { get; set; }

		[ProtoMember(4)]
		public WalletInfo wallet;
	}
}
