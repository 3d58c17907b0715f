/*
 * Request carrying one PetInfo at tag 1; a null one is not written.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PetGradeUpReq
	{
		[ProtoMember(1)]
		public PetInfo petinfo;
	}
}
