/*
 * ErrorCode reply with a MailInfo list that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class MailListRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<MailInfo> mails = new List<MailInfo>();
	}
}
