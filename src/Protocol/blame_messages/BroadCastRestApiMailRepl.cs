/*
 * Carries three mailbox_tap_new flags, numbered 0 to 2 in their names but 1 to 3 on the wire.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastRestApiMailRepl
	{
		[ProtoMember(1)]
		public bool mailbox_tap_new_0;

		[ProtoMember(2)]
		public bool mailbox_tap_new_1;

		[ProtoMember(3)]
		public bool mailbox_tap_new_2;
	}
}
