using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// One item stat: type is a StatType value (0 for a jewel option), value its ratio or amount.
	/// </summary>
	[ProtoContract]
	public class StatInfo
	{
		[ProtoMember(1)]
		public long type;

		[ProtoMember(2)]
		public double value;
	}
}
