using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A shop stat the character bought and its level.
	/// </summary>
	[ProtoContract]
	public class MyShopInfo
	{
		[ProtoMember(1)]
		public long code;

		[ProtoMember(2)]
		public long level;

		[ProtoMember(3)]
		public long start_time;
	}
}
