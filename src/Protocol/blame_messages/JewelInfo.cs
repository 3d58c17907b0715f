using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A jewel set in an item socket.
	/// </summary>
	[ProtoContract]
	public class JewelInfo
	{
		[ProtoMember(1)]
		public int socket;

		[ProtoMember(2)]
		public uint id;

		[ProtoMember(3)]
		public StatInfo option;

		[ProtoMember(4)]
		public int inputTime;
	}
}
