// Stand-in for the funapi client plug-in's TCP transport (Fun.FunapiTcpTransport): a real TCP
// connection to the address given, carrying FunapiFrame frames. A thread of its own connects (within
// ConnectTimeout) and reads; what it sees is handed to the network, which acts on it on the main thread.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using funapi.network.fun_message;

namespace Fun
{
	public class FunapiTcpTransport : FunapiTransport
	{
		readonly string m_host;
		readonly int m_port;
		readonly object m_lock = new object();
		TcpClient m_client;
		NetworkStream m_stream;
		int m_generation;

		public FunapiTcpTransport(string hostname_or_ip, int port, FunEncoding encoding)
			: base(TransportProtocol.kTcp, encoding)
		{
			m_host = hostname_or_ip;
			m_port = port;
		}

		public override bool Connected
		{
			get { lock (m_lock) return m_stream != null; }
		}

		// True from Start until Stop or the end of the connection.
		internal bool Running
		{
			get { lock (m_lock) return m_client != null; }
		}

		internal override void Start()
		{
			TcpClient client = new TcpClient();
			int generation;
			lock (m_lock)
			{
				if (m_client != null)
					return;
				m_client = client;
				generation = ++m_generation;
			}
			new Thread(() => Run(client, generation)) { IsBackground = true, Name = "funapi tcp" }.Start();
		}

		internal override void Stop()
		{
			if (Close(m_generation))
				RaiseStopped();
		}

		internal override bool Send(byte[] frame)
		{
			lock (m_lock)
			{
				if (m_stream == null)
					return false;
				try
				{
					m_stream.Write(frame, 0, frame.Length);
					return true;
				}
				catch (IOException)
				{
					return false;
				}
			}
		}

		void Run(TcpClient client, int generation)
		{
			try
			{
				if (!client.ConnectAsync(m_host, m_port).Wait(TimeSpan.FromSeconds(ConnectTimeout)))
				{
					if (Close(generation))
						Network.Post(() => { RaiseConnectTimeout(); Network.RaiseConnectFailed(Protocol); });
					return;
				}
			}
			catch (Exception e)
			{
				UnityEngine.Debug.Log("funapi: connect to " + m_host + ":" + m_port + " failed: " + e.GetBaseException().Message);
				if (Close(generation))
					Network.Post(() => { RaiseFailure(); Network.RaiseConnectFailed(Protocol); });
				return;
			}

			NetworkStream stream;
			lock (m_lock)
			{
				// A Stop while connecting has already disposed the client.
				if (generation != m_generation || m_client != client)
					return;
				m_stream = stream = client.GetStream();
			}
			Network.Post(() => { RaiseStarted(); Network.OnTransportStarted(this); });

			while (FunapiFrame.TryRead(stream, out string type, out string sid, out FunMessage message))
			{
				if (type == FunapiFrame.SessionClosed)
				{
					// The server ends the session and the connection with it: no disconnect.
					bool current = Close(generation);
					Network.Post(() => { if (current) RaiseStopped(); Network.OnSessionClosedByServer(); });
					return;
				}
				Network.Post(() => Network.OnReceived(type, sid, message));
			}

			// The server ended the connection (a Stop from this side has already cleared it).
			if (Close(generation))
				Network.Post(() => { RaiseStopped(); Network.RaiseDisconnected(Protocol); });
		}

		// Ends the connection of that generation if it is still the current one.
		bool Close(int generation)
		{
			TcpClient client;
			lock (m_lock)
			{
				if (generation != m_generation || m_client == null)
					return false;
				client = m_client;
				m_client = null;
				m_stream = null;
			}
			client.Dispose();
			return true;
		}
	}
}
