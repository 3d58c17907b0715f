using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A stack of material items.
	/// </summary>
	[ProtoContract]
	public class MaterialInfo
	{
		[ProtoMember(1)]
		public long material_index;

		[ProtoMember(2)]
		public long remain;

		[ProtoMember(3)]
		public long value;
	}
}
