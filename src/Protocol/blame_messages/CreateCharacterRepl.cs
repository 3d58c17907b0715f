/*
 * Carries an ErrorCode, one CharacterInfo, a PotionInfo list, first_pet_index and an optional
 * start_cash.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class CreateCharacterRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public CharacterInfo character;

		[ProtoMember(3)]
		public List<PotionInfo> potions = new List<PotionInfo>();

		[ProtoMember(4)]
		public long first_pet_index;

		/// <summary>
		/// The setter also sets start_cashSpecified, so once start_cash is assigned a value of 0 is
		/// still written. If it is never assigned, the flag stays false.
		/// </summary>
		[ProtoMember(5)]
		public double start_cash
		{
			get { return m_start_cash; }
			set { m_start_cash = value; start_cashSpecified = true; }
		}
		double m_start_cash;
		/// <summary>Set when start_cash was sent (protobuf-net reads and writes it).</summary>
		public bool start_cashSpecified { get; set; }
	}
}
