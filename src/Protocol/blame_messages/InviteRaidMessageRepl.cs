using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class InviteRaidMessageRepl
	{
		[ProtoMember(1)]
		public string inviter_name;

		[ProtoMember(2)]
		public long dungeon_uid;

		[ProtoMember(3)]
		public string chat_channel
		{
			get { return m_chat_channel; }
			set { m_chat_channel = value; chat_channelSpecified = true; }
		}
		string m_chat_channel;
		/// <summary>Set when chat_channel was sent (protobuf-net reads and writes it).</summary>
		public bool chat_channelSpecified { get; set; }

		/// <summary>The key that ConfirmRaidMessageReq sends back to join the inviter's room.</summary>
		[ProtoMember(4)]
		public string invitation_key;
	}
}
