/*
 * Request carrying one int count at tag 1; zero is not written.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class RewardDungeonReq
	{
		[ProtoMember(1)]
		public int count;
	}
}
