using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// The rank the character reached on one dungeon.
	/// </summary>
	[ProtoContract]
	public class WorldMapInfo
	{
		[ProtoMember(1)]
		public long dungeon_id;

		[ProtoMember(2)]
		public long rank;
	}
}
