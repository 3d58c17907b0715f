/*
 * A protobuf-net message describing one player in the PvP lobby: name, rank, attack power, highest
 * floor, class and pets, each under a fixed tag.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A player shown in the PvP lobby.
	/// </summary>
	[ProtoContract]
	public class PvpUserLobbyInfo
	{
		[ProtoMember(1)]
		public string name;

		[ProtoMember(2)]
		public long rank;

		[ProtoMember(3)]
		public long attack_power;

		[ProtoMember(4)]
		public long max_floor;

		[ProtoMember(5)]
		public CharacterClass job_type;

		/// <summary>
		/// Starts as an empty list, so a player sent without pets has zero entries rather than
		/// null.
		/// </summary>
		[ProtoMember(6)]
		public List<PetInfo> pet_info = new List<PetInfo>();
	}
}
