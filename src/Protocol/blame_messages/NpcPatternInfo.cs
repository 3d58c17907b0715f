using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// Where an NPC's AI pattern stands.
	/// </summary>
	[ProtoContract]
	public class NpcPatternInfo
	{
		[ProtoMember(1)]
		public long obj_id
		{
			get { return m_obj_id; }
			set { m_obj_id = value; obj_idSpecified = true; }
		}
		long m_obj_id;
		/// <summary>Set when obj_id was sent (protobuf-net reads and writes it).</summary>
		public bool obj_idSpecified { get; set; }

		[ProtoMember(2)]
		public int page_index;

		[ProtoMember(3)]
		public int nodes;

		[ProtoMember(4)]
		public long battle_status;
	}
}
