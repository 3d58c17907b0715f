using System.Collections.Generic;

namespace Server
{
	/// <summary>
	/// Address of a server, and the endpoint list the coupon client chose from: set() keeps the
	/// game code and version sent with every request, and picks the second entry for the test
	/// server, the first otherwise.
	/// </summary>
	public class ServerInfo
	{
		public string m_strHost;
		public int m_nPort;

		static int m_nGameCode = 0;
		static int m_nVersion = 0;
		static ServerInfo m_Current = null;

		public static int GameCode { get { return m_nGameCode; } }
		public static int Version { get { return m_nVersion; } }
		public static ServerInfo Current { get { return m_Current; } }

		public ServerInfo(string _host, int _port)
		{
			m_strHost = _host;
			m_nPort = _port;
		}

		public static void set(int _game_code, int _version, List<ServerInfo> _list, bool _isTest)
		{
			m_nGameCode = _game_code;
			m_nVersion = _version;
			m_Current = _isTest ? _list[1] : _list[0];
		}

		public override string ToString()
		{
			return m_strHost + ":" + m_nPort;
		}
	}
}
