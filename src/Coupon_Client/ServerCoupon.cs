using Common;

namespace Server
{
	/// <summary>
	/// Connection to the coupon server chosen by ServerInfo.set. Every request carries the game
	/// code, the version and the account, then the values the caller gave, in order.
	/// </summary>
	public class ServerCoupon : Server
	{
		private string m_strGameID;

		public ServerCoupon(string _game_id) : base(Type.COUPON, ServerInfo.Current)
		{
			m_strGameID = _game_id;
		}

		protected override PacketBuffer makePacket(ClientPacket _packet, object[] _objs)
		{
			PacketBuffer packet = new PacketBuffer((short)_packet);
			packet.putInt32(ServerInfo.GameCode);
			packet.putInt32(ServerInfo.Version);
			packet.putString(m_strGameID);

			if(_objs != null)
			{
				foreach(object obj in _objs) packet.put(obj);
			}

			return packet;
		}
	}
}
