/*
 * Reply of an ErrorCode and one PetInfo, left null when not sent.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PetGradeUpRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public PetInfo petinfo;
	}
}
