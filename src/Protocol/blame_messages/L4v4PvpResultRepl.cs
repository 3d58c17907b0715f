/*
 * Declares no members, so protobuf-net writes it as a zero-length body.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class L4v4PvpResultRepl
	{
	}
}
