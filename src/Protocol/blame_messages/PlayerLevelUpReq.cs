/*
 * Request of a long character_uid and a float gain_exp, tags 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PlayerLevelUpReq
	{
		[ProtoMember(1)]
		public long character_uid;

		[ProtoMember(2)]
		public float gain_exp;
	}
}
