// Stand-in for the coupon server (port 21004) that Coupon_Client/Client.cs redeems coupons at.
// Wire format: Common.PacketBuffer frames. A request (ClientPacket.REQ_COUPON) carries the game
// code, version, account, request type byte and coupon code; the reply is GET_SUCCESS with the
// rewards given and the account's new totals, or GET_FAIL, 1, the fail code and its values.
// Known coupons come from GAME_COUPONS ("CODE=cash:100,gold:500;CODE2=coin:30"), else DefaultCoupons.
// Each account gets a coupon once (what was given is kept in memory); the goods go to the game
// server's account (FunapiGameServer.Coupon), whose new totals the reply carries.
using System.Net;
using System.Net.Sockets;
using Common;

namespace GameServer;

public sealed class CouponServer
{
	public const int DefaultPort = 21004;
	public const string DefaultCoupons = "WELCOMEGIFT1=cash:100,gold:5000;STAFF=coin:30";

	// UI_Coupon.E_COUPON_GIVE's numbers.
	static readonly Dictionary<string, short> RewardTypes = new() { ["cash"] = 1, ["gold"] = 2, ["coin"] = 3 };

	readonly TcpListener listener;
	readonly Dictionary<string, List<(short Type, int Amount)>> coupons = new();
	readonly HashSet<(int Game, string Account, string Code)> given = new();
	readonly FunapiGameServer game;
	readonly object gate = new();

	public CouponServer(FunapiGameServer game, int port = DefaultPort, string couponSetting = null)
	{
		this.game = game;
		listener = new TcpListener(IPAddress.Loopback, port);
		couponSetting ??= Environment.GetEnvironmentVariable("GAME_COUPONS") ?? DefaultCoupons;
		foreach (var entry in couponSetting.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
		{
			var parts = entry.Split('=', 2, StringSplitOptions.TrimEntries);
			coupons[parts[0]] = parts[1].Split(',', StringSplitOptions.TrimEntries)
				.Select(r => r.Split(':', StringSplitOptions.TrimEntries))
				.Select(r => (RewardTypes[r[0].ToLowerInvariant()], int.Parse(r[1])))
				.ToList();
		}
	}

	public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

	public void Start()
	{
		listener.Start();
		Console.WriteLine($"Coupon server on {listener.LocalEndpoint}: {string.Join(", ", coupons.Keys)}");
		new Thread(() =>
		{
			try
			{
				while (true)
				{
					var client = listener.AcceptTcpClient();
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (System.Exception e) when (e is SocketException or System.InvalidOperationException) { } // stopped
		}) { IsBackground = true }.Start();
	}

	public void Stop() => listener.Stop();

	void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				var stream = client.GetStream();
				while (PacketBuffer.read(stream) is { } request)
					Answer(request).write(stream);
			}
			catch (IOException) { } // the client went away
		}
	}

	PacketBuffer Answer(PacketBuffer request)
	{
		if ((ClientPacket)request.getPacket() != ClientPacket.REQ_COUPON)
			return Fail(E_PACKET_GETTYPE.ELSE, $"unknown request {request.getPacket()}");

		int game = request.getInt32();
		request.getInt32(); // version
		string account = request.getString();
		request.getByte(); // request type: 1 for 12-character codes, 3 for 5, else 2
		string code = request.getString();

		if (string.IsNullOrEmpty(account)) return Fail(E_PACKET_GETTYPE.NOT_USER, null);

		lock (gate)
		{
			if (!coupons.TryGetValue(code, out var rewards)) return Fail(E_PACKET_GETTYPE.NOT_EXIST_COUPON_KEY, code);
			if (!this.game.HasCharacter(account)) return Fail(E_PACKET_GETTYPE.NOT_USER, null);
			if (!given.Add((game, account, code))) return Fail(E_PACKET_GETTYPE.ALREADY_USE_KEY, code);

			var reply = new PacketBuffer((short)E_PACKET_GETTYPE.GET_SUCCESS);
			reply.putInt32(1 + rewards.Count * 10); // length of the result that follows
			reply.putByte((byte)rewards.Count);
			foreach (var (type, amount) in rewards)
			{
				reply.putShort(type);
				reply.putInt32(amount);
				reply.putInt32((int)this.game.Coupon(account, type, amount));
			}
			return reply;
		}
	}

	static PacketBuffer Fail(E_PACKET_GETTYPE code, string text)
	{
		var reply = new PacketBuffer((short)E_PACKET_GETTYPE.GET_FAIL);
		reply.putByte(1);
		reply.putByte((byte)code);
		if (text != null) reply.putString(text);
		return reply;
	}
}
