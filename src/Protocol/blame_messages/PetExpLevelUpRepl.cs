/*
 * ErrorCode reply with a PetInfo list that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PetExpLevelUpRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public List<PetInfo> petinfos = new List<PetInfo>();
	}
}
