using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// How many times a chapter reward can still be taken.
	/// </summary>
	[ProtoContract]
	public class ChapterCount
	{
		[ProtoMember(1)]
		public int chapter_id;

		[ProtoMember(2)]
		public long count;
	}
}
