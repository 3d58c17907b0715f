using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A reward the server drew for a monster of the dungeon.
	/// </summary>
	[ProtoContract]
	public class InDungeonRewardInfo
	{
		[ProtoMember(1)]
		public long npc_index;

		[ProtoMember(2)]
		public DropType type;

		[ProtoMember(3)]
		public long value;
	}
}
