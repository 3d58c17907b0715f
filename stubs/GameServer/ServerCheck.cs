// Stand-in for the game's server check page (http://HOST/server_check2.php?version=N) that
// LogoManager asks before it connects: answers the JSON that ServerResponse.Response reads, with
// server_status 0 (open) and an empty message. Port: GAME_SERVER_HTTP_PORT, else 80 (the code's URL
// names no port; where 80 is not allowed, set GAME_SERVER_HTTP_PORT=8080 and GAME_SERVER_HOST=127.0.0.1:8080).
using System.Net;
using System.Text;

namespace GameServer;

public sealed class ServerCheck
{
	readonly HttpListener listener = new();

	public ServerCheck(int port = 0, string host = "127.0.0.1")
	{
		if (port == 0)
			port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_HTTP_PORT"), out int p) ? p : 80;
		listener.Prefixes.Add($"http://{host}:{port}/");
	}

	public void Start()
	{
		listener.Start();
		new Thread(Serve) { IsBackground = true, Name = "server check" }.Start();
	}

	public void Stop() => listener.Close();

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			bool known = context.Request.Url.AbsolutePath == "/server_check2.php";
			byte[] body = Encoding.UTF8.GetBytes(known ? "{\"server_status\":0,\"message\":\"\"}" : "not found");
			context.Response.StatusCode = known ? 200 : 404;
			context.Response.ContentType = known ? "application/json" : "text/plain";
			context.Response.OutputStream.Write(body);
			context.Response.Close();
		}
	}
}
