using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// What a free gift drops.
	/// </summary>
	[ProtoContract]
	public class FreeGiftInfo
	{
		[ProtoMember(1)]
		public long drop_type;

		[ProtoMember(2)]
		public double drop_value;
	}
}
