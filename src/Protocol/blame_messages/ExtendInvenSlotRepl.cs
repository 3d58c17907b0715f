/*
 * Carries an ErrorCode, the extended slot count and extend count, and an optional remain_cash.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ExtendInvenSlotRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public long extended_slot_count;

		[ProtoMember(3)]
		public long extended_count;

		/// <summary>
		/// Assigning remain_cash also sets remain_cashSpecified, so a value of 0 is still sent. If
		/// it is never assigned, the field is left out.
		/// </summary>
		[ProtoMember(4)]
		public double remain_cash
		{
			get { return m_remain_cash; }
			set { m_remain_cash = value; remain_cashSpecified = true; }
		}
		double m_remain_cash;
		/// <summary>Set when remain_cash was sent (protobuf-net reads and writes it).</summary>
		public bool remain_cashSpecified { get; set; }
	}
}
