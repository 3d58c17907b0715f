/*
 * Carries one StanceType, the same type CharacterInfo keeps as current_stance.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ChangeStanceReq
	{
		[ProtoMember(1)]
		public StanceType stancetype;
	}
}
