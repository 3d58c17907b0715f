/*
 * Carries an ErrorCode and one MaterialInfo, as fields 1 and 2.
 */
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class ClearDayDungeonRepl
	{
		[ProtoMember(1)]
		public ErrorCode error_code;

		[ProtoMember(2)]
		public MaterialInfo getmaterial;
	}
}
