using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A position or direction in world space.
	/// </summary>
	[ProtoContract]
	public class Vec3
	{
		[ProtoMember(1)]
		public float x;

		[ProtoMember(2)]
		public float y;

		[ProtoMember(3)]
		public float z;
	}
}
