/*
 * Gives an object_id, a movement type and speed, and three Vec3 values: end_pos, current_pos and
 * direction.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadcastMoveRepl
	{
		[ProtoMember(1)]
		public long object_id;

		[ProtoMember(2)]
		public long type;

		[ProtoMember(3)]
		public float speed;

		[ProtoMember(4)]
		public Vec3 end_pos;

		[ProtoMember(5)]
		public Vec3 current_pos;

		[ProtoMember(6)]
		public Vec3 direction;
	}
}
