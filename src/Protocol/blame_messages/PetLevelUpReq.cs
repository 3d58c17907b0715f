/*
 * Request with a single PetInfo, named mypets, at field tag 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PetLevelUpReq
	{
		[ProtoMember(1)]
		public PetInfo mypets;
	}
}
