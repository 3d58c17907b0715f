/*
 * Sends a CharacterClass and a name, the same pair CharacterInfo stores as attrclass and name.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class CreateCharacterReq
	{
		[ProtoMember(1)]
		public CharacterClass attrclass;

		[ProtoMember(2)]
		public string name;
	}
}
