// Stand-in for the game's server check page (http://HOST/server_check2.php?version=N) that
// LogoManager asks before it connects: answers the JSON that ServerResponse.Response reads, with
// server_status GAME_SERVER_STATUS (default 0, open; another value is maintenance) and the message
// GAME_SERVER_MESSAGE. The client version is checked at the log-in (GAME_MIN_CLIENT_VERSION).
// It also stands in for the patch server (AssetBundleManager's /patch/android/...): the patch index and
// patch lists are worked out from the files under GAME_PATCH_DIR/android/resources/VERSION/ (none: an
// empty index), and the files themselves are served from there.
// And for the crash report page (CrashReporter's /crashreport/crashreport.php): each report's fields are
// kept as a text file (its screenshot as a PNG beside it) in GAME_CRASH_REPORTS, else the temp folder's
// game-crashreports.
// Port: GAME_SERVER_HTTP_PORT, else 80 (the code's URL names no port; where 80 is not allowed, set
// GAME_SERVER_HTTP_PORT=8080 and GAME_SERVER_HOST=127.0.0.1:8080).
using System.Net;
using System.Text;
using System.Text.Json;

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
			string path = context.Request.Url.AbsolutePath;
			byte[] body = path == "/server_check2.php"
				? Json(new
				{
					server_status = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_STATUS"), out int status) ? status : 0,
					message = Environment.GetEnvironmentVariable("GAME_SERVER_MESSAGE") ?? "",
				})
				: path.StartsWith("/patch/android/") ? Patch(path.Substring("/patch/android/".Length))
				: path == "/crashreport/crashreport.php" && context.Request.HttpMethod == "POST" ? KeepCrashReport(context.Request) : null;
			// a reply cut off by the stand-in's stop (or the client's going) ends that request only
			try
			{
				context.Response.StatusCode = body != null ? 200 : 404;
				context.Response.OutputStream.Write(body ?? Encoding.UTF8.GetBytes("not found"));
				context.Response.Close();
			}
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is IOException) { }
		}
	}

	// index: each version folder's patch list with its hash; patchlists/VERSION: that folder's files with
	// their hashes; resources/VERSION/NAME: the file.
	static byte[] Patch(string path)
	{
		string root = Path.Combine(Environment.GetEnvironmentVariable("GAME_PATCH_DIR") ?? "", "android", "resources");
		string[] versions = Directory.Exists(root) ? Directory.GetDirectories(root).Select(Path.GetFileName).Order().ToArray() : new string[0];
		if (path == "index")
			return Json(new { m_strDatas = versions.Select(v => new { m_strVersion = v, m_strHash = Hash(PatchList(root, v)) }) });
		if (path.StartsWith("patchlists/") && versions.Contains(path.Substring(11)))
			return PatchList(root, path.Substring(11));
		string file = Path.GetFullPath(Path.Combine(root, path.StartsWith("resources/") ? path.Substring(10) : "-"));
		return file.StartsWith(Path.GetFullPath(root) + "/") && File.Exists(file) ? File.ReadAllBytes(file) : null;
	}

	static byte[] PatchList(string root, string version) => Json(new
	{
		m_datas = Directory.GetFiles(Path.Combine(root, version)).Order().Select(f => new
		{ m_strVersion = version, m_strName = Path.GetFileName(f), m_strHash = Hash(File.ReadAllBytes(f)) }),
	});

	int m_reports;

	byte[] KeepCrashReport(HttpListenerRequest request)
	{
		var form = System.Web.HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
		string folder = Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_CRASH_REPORTS")
			?? Path.Combine(Path.GetTempPath(), "game-crashreports")).FullName;
		string name = Path.Combine(folder, $"{DateTime.Now:yyyyMMdd-HHmmss}-{Interlocked.Increment(ref m_reports)}");
		File.WriteAllLines(name + ".txt", form.AllKeys.Where(k => k != "image").Select(k => k + ": " + form[k]));
		if (form["image"] is string image) File.WriteAllBytes(name + ".png", Convert.FromBase64String(image));
		Console.WriteLine($"crash report kept in {name}.txt: {form["id"]}, {form["charactername"]}");
		return Encoding.UTF8.GetBytes("ok");
	}

	static byte[] Json(object value) => JsonSerializer.SerializeToUtf8Bytes(value);
	static string Hash(byte[] data) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(data));
}
