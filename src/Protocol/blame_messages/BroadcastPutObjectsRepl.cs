/*
 * Lists PcObjectInfo entries in pcs. The list starts empty, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	[ProtoContract]
	public class BroadcastPutObjectsRepl
	{
		[ProtoMember(1)]
		public List<PcObjectInfo> pcs = new List<PcObjectInfo>();
	}
}
