using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Common;

namespace Server
{
	/// <summary>
	/// One TCP connection to a server: startServer connects on a thread of its own (once) and sends
	/// the packet; replies are read there as PacketBuffers and handed to the listeners on that
	/// thread. setInterrupt closes the connection without raising any listener.
	/// </summary>
	public abstract class Server
	{
		public enum Type
		{
			COUPON,
		}

		public event Action<Type, ClientPacket, Exception> onConnectFailedListener;
		public event Action<Type> onDisconnectListener;
		public event Action<Type, PacketBuffer> onReceiveListener;

		private Type m_eType;
		private ServerInfo m_Info;
		private object m_Lock = new object();
		private TcpClient m_Tcp = null;
		private NetworkStream m_Stream = null;
		private List<PacketBuffer> m_Pending = new List<PacketBuffer>();
		private ClientPacket m_eLastPacket = ClientPacket.NONE;
		private volatile bool m_bRunning = false;
		private volatile bool m_bInterrupt = false;
		private volatile bool m_bPacketSent = false;

		protected Server(Type _type, ServerInfo _info)
		{
			m_eType = _type;
			m_Info = _info;
		}

		protected abstract PacketBuffer makePacket(ClientPacket _packet, object[] _objs);

		public bool isRunning() { return m_bRunning; }

		/// <summary>
		/// True from startServer until the reply to that packet came in.
		/// </summary>
		public bool isPacketSent() { return m_bPacketSent; }

		public void startServer(ClientPacket _packet, params object[] _objs)
		{
			PacketBuffer packet = makePacket(_packet, _objs);
			bool start;

			lock(m_Lock)
			{
				m_eLastPacket = _packet;
				m_bPacketSent = true;

				if(m_Stream != null)
				{
					try { packet.write(m_Stream); }
					catch(Exception) { }	// the reading thread sees the broken connection
				}
				else
				{
					m_Pending.Add(packet);
				}

				start = !m_bRunning;
				m_bRunning = true;
			}

			if(start)
			{
				Thread thread = new Thread(run);
				thread.IsBackground = true;
				thread.Start();
			}
		}

		public void setInterrupt()
		{
			lock(m_Lock)
			{
				m_bInterrupt = true;
				if(m_Tcp != null) m_Tcp.Close();
			}
		}

		private void run()
		{
			TcpClient tcp = new TcpClient();
			try
			{
				tcp.Connect(m_Info.m_strHost, m_Info.m_nPort);
			}
			catch(Exception e)
			{
				tcp.Close();
				m_bRunning = false;
				if(!m_bInterrupt && onConnectFailedListener != null) onConnectFailedListener(m_eType, m_eLastPacket, e);
				return;
			}

			lock(m_Lock)
			{
				m_Tcp = tcp;
				m_Stream = tcp.GetStream();
				if(m_bInterrupt) tcp.Close();
				else
				{
					try
					{
						foreach(PacketBuffer packet in m_Pending) packet.write(m_Stream);
					}
					catch(Exception) { }
				}
				m_Pending.Clear();
			}

			try
			{
				PacketBuffer reply;
				while(!m_bInterrupt && (reply = PacketBuffer.read(m_Stream)) != null)
				{
					m_bPacketSent = false;
					if(onReceiveListener != null) onReceiveListener(m_eType, reply);
				}
			}
			catch(Exception e)
			{
				if(!m_bInterrupt) UnityEngine.Debug.LogException(e);
			}

			tcp.Close();
			m_bRunning = false;
			if(!m_bInterrupt && onDisconnectListener != null) onDisconnectListener(m_eType);
		}
	}
}
