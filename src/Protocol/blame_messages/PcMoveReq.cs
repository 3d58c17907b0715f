/*
 * Move request of an object id, end and current positions, a direction Vec3, a float speed and a
 * long type.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PcMoveReq
	{
		[ProtoMember(1)]
		public long object_id;

		[ProtoMember(2)]
		public Vec3 end_pos;

		[ProtoMember(3)]
		public Vec3 current_pos;

		[ProtoMember(4)]
		public Vec3 direction;

		[ProtoMember(5)]
		public float speed;

		[ProtoMember(6)]
		public long type;
	}
}
