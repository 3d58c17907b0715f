using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A filled socket of an item as the client sends it.
	/// </summary>
	[ProtoContract]
	public class ItemSocketProperty
	{
		[ProtoMember(1)]
		public long socketIdx;

		[ProtoMember(2)]
		public long jewel_kind;
	}
}
