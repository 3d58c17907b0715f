// One client session of the game server stand-in: its connection, the signed-in account and the
// selected character, and the multi-play room it is in.
using System.Net.Sockets;
using Fun;
using funapi.network.fun_message;

namespace GameServer;

public sealed class Session(string id)
{
	readonly object sendGate = new();
	TcpClient client;

	public string Id { get; } = id;
	public Account Account { get; set; }
	public Character Character { get; set; }
	public Room Room { get; set; }
	public bool Closing { get; set; }
	public bool Loaded { get; set; }

	public void Attach(TcpClient connection)
	{
		lock (sendGate)
			client = connection;
	}

	// Sends payload in the field of message type `field`, under the handler key `type`.
	public void Reply(MessageType type, MessageType field, object payload)
	{
		Send(type.ToString(), FunapiMessage.CreateFunMessage(payload, field));
	}

	public void Send(string type, FunMessage message)
	{
		byte[] frame = FunapiFrame.Encode(type, Id, message);
		lock (sendGate)
		{
			try { client?.GetStream().Write(frame); }
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
		}
	}

	public void Close()
	{
		lock (sendGate)
			client?.Dispose();
	}
}
