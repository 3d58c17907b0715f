/*
 * Names one character by character_uid in field 1.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class DeleteCharacterReq
	{
		[ProtoMember(1)]
		public long character_uid;
	}
}
