using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A random option of an item as the client sends it.
	/// </summary>
	[ProtoContract]
	public class ItemRandomOption
	{
		[ProtoMember(1)]
		public long affect;

		[ProtoMember(2)]
		public double value;
	}
}
