using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class LoginRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<CharacterInfo> characters = new List<CharacterInfo>();

		[ProtoMember(3)]
		public long select_character
		{
			get { return m_select_character; }
			set { m_select_character = value; select_characterSpecified = true; }
		}
		long m_select_character;
		/// <summary>Set when select_character was sent (protobuf-net reads and writes it).</summary>
		public bool select_characterSpecified { get; set; }

		[ProtoMember(4)]
		public long current_time
		{
			get { return m_current_time; }
			set { m_current_time = value; current_timeSpecified = true; }
		}
		long m_current_time;
		/// <summary>Set when current_time was sent (protobuf-net reads and writes it).</summary>
		public bool current_timeSpecified { get; set; }

		[ProtoMember(5)]
		public long cash
		{
			get { return m_cash; }
			set { m_cash = value; cashSpecified = true; }
		}
		long m_cash;
		/// <summary>Set when cash was sent (protobuf-net reads and writes it).</summary>
		public bool cashSpecified { get; set; }
	}
}
