/*
 * Request of one PetInfo list, mypets, that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PetExpLevelUpReq
	{
		[ProtoMember(1)]
		public List<PetInfo> mypets = new List<PetInfo>();
	}
}
