using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A potion stack.
	/// </summary>
	[ProtoContract]
	public class PotionInfo
	{
		[ProtoMember(1)]
		public long code;

		[ProtoMember(2)]
		public long count;

		[ProtoMember(3)]
		public long start_time;
	}
}
