using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A mail in the mailbox.
	/// </summary>
	[ProtoContract]
	public class MailInfo
	{
		[ProtoMember(1)]
		public long mailnum;

		[ProtoMember(2)]
		public string memo;

		[ProtoMember(3)]
		public RewardType type;

		[ProtoMember(4)]
		public long value;
	}
}
