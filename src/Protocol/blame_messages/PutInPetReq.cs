/*
 * Request of a character_uid, a PetInfo list that starts empty and a double total_gold.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PutInPetReq
	{
		[ProtoMember(1)]
		public long character_uid;

		[ProtoMember(2)]
		public List<PetInfo> mypets = new List<PetInfo>();

		[ProtoMember(3)]
		public double total_gold;
	}
}
