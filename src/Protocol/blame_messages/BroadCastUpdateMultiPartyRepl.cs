/*
 * Lists members who were added as MultiMemberInfo and members who were removed by name only, both
 * as repeated fields that start empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadCastUpdateMultiPartyRepl
	{
		[ProtoMember(1)]
		public List<MultiMemberInfo> new_members = new List<MultiMemberInfo>();

		[ProtoMember(2)]
		public List<string> deleted_member_name = new List<string>();
	}
}
