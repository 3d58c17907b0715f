/*
 * Protobuf contract with no members; it serialises to an empty message.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class LogOutReq
	{
	}
}
