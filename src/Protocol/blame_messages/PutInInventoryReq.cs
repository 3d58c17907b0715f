/*
 * Request of a character_uid, a ClintItemDBInfo list that starts empty and a double total_gold,
 * tags 1 to 3.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class PutInInventoryReq
	{
		[ProtoMember(1)]
		public long character_uid;

		[ProtoMember(2)]
		public List<ClintItemDBInfo> citeminfo = new List<ClintItemDBInfo>();

		[ProtoMember(3)]
		public double total_gold;
	}
}
