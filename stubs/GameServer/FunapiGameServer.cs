// Stand-in for the game server (port 8112) that NetworkManager connects to through the funapi client:
// reads the requests NetworkSender sends (frames of stubs/Plugins/funapi/FunapiFrame.cs) and answers
// each with the reply that the matching NetworkReceiver handler reads: the reply's type text is the key
// the handler is registered under (NetworkManager.SetHandlerMessages), its payload sits in the field the
// handler's GetMessage reads. Replies are worked out from the request and the accounts kept in memory
// (GameState) and, where the client shows that prices, rewards or results come from the game's tables,
// from the same tables (GameTables). The handlers, by area, are the other FunapiGameServer.*.cs files.
// Rolls use GAME_RANDOM_SEED when it is set, so runs repeat.
// Sessions: a connection's first frame gets a new session id, which every reply carries; a client that
// reconnects with its id gets its session (and login) back. Log out ends the session (SessionClosed).
using System.Net;
using System.Net.Sockets;
using Fun;
using funapi.network.fun_message;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	public const int DefaultPort = 8112;

	readonly TcpListener listener;
	readonly Dictionary<string, Action<Session, FunMessage>> handlers = new();
	readonly Dictionary<string, Session> sessions = new();
	readonly List<TcpClient> connections = new();
	readonly object gate = new();

	public FunapiGameServer(int port = DefaultPort) : this(IPAddress.Loopback, port) { }

	public FunapiGameServer(IPAddress address, int port)
	{
		listener = new TcpListener(address, port);
		Tables = new GameTables();
		rng = int.TryParse(Environment.GetEnvironmentVariable("GAME_RANDOM_SEED"), out int seed) ? new Random(seed) : new Random();
		RegisterAccount();
		RegisterItems();
		RegisterStages();
		RegisterSocial();
		RegisterMulti();
		RegisterForge();
		RegisterShop();
		RegisterGrowth();
		RegisterRewards();
	}

	readonly Random rng;

	public GameState State { get; } = new();
	public GameTables Tables { get; }
	public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

	public void Start()
	{
		listener.Start();
		new Thread(Accept) { IsBackground = true, Name = "game server" }.Start();
	}

	public void Stop()
	{
		listener.Stop();
		lock (gate)
			foreach (TcpClient client in connections)
				client.Dispose();
	}

	// The handler for a request type text; its payload is read from the field of that message type.
	void On<TReq>(MessageType request, Action<Session, TReq> handle) where TReq : class
	{
		handlers[request.ToString()] = (session, message) =>
		{
			if (FunapiMessage.GetMessage(message, request) is TReq req)
				handle(session, req);
		};
	}

	void Accept()
	{
		while (true)
		{
			TcpClient client;
			try { client = listener.AcceptTcpClient(); }
			catch (Exception) { return; }
			lock (gate)
				connections.Add(client);
			new Thread(() => Serve(client)) { IsBackground = true, Name = "game session" }.Start();
		}
	}

	void Serve(TcpClient client)
	{
		NetworkStream stream = client.GetStream();
		Session session = null;
		while (FunapiFrame.TryRead(stream, out string type, out string sid, out FunMessage message))
		{
			lock (gate)
			{
				// A frame sent before the client knew its session id belongs to the connection's session.
				if (session == null || (sid.Length > 0 && session.Id != sid))
				{
					if (!sessions.TryGetValue(sid, out session))
					{
						session = new Session(Guid.NewGuid().ToString("N"));
						sessions[session.Id] = session;
					}
					session.Attach(client);
				}
				if (handlers.TryGetValue(type, out var handle))
					handle(session, message);
				else
					Console.WriteLine("game server: no answer for " + type);
				if (session.Closing)
				{
					sessions.Remove(session.Id);
					session.Send(FunapiFrame.SessionClosed, null);
					session.Close();
				}
			}
		}
		lock (gate)
			connections.Remove(client);
		client.Dispose();
	}

	// The other live sessions signed in to an account.
	IEnumerable<Session> SessionsOf(Account account) => sessions.Values.Where(s => s.Account == account);
}
