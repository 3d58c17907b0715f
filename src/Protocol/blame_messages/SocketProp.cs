using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// One socket of an item: grade is the jewel kind it takes (0 when empty).
	/// </summary>
	[ProtoContract]
	public class SocketProp
	{
		[ProtoMember(1)]
		public long grade;
	}
}
