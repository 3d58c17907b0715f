/*
 * Carries an ErrorCode, an optional rank, a WalletInfo, and lists of ItemInfo and MaterialInfo
 * entries that start empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ClearDungeonRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		/// <summary>
		/// Setting rank also sets rankSpecified, so a rank of 0 can still be sent. If rank is never
		/// assigned, the flag stays false.
		/// </summary>
		[ProtoMember(2)]
		public long rank
		{
			get { return m_rank; }
			set { m_rank = value; rankSpecified = true; }
		}
		long m_rank;
		/// <summary>Set when rank was sent (protobuf-net reads and writes it).</summary>
		public bool rankSpecified { get; set; }

		[ProtoMember(3)]
		public WalletInfo wallet;

		[ProtoMember(4)]
		public List<ItemInfo> getitems = new List<ItemInfo>();

		[ProtoMember(5)]
		public List<MaterialInfo> getmaterials = new List<MaterialInfo>();
	}
}
