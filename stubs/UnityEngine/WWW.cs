// Stand-in for UnityEngine.WWW and WWWForm: a web request started by the constructor (GET, or POST
// with a form or bytes) through real HTTP; a coroutine can yield it until it is done.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly Task<WebResult> m_Task;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();

		public WWW(string url) : this(url, null, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, null) { }

		WWW(string url, byte[] postData, Dictionary<string, string> headers, object unused)
		{
			this.url = url;
			string contentType = null;
			if (headers != null && headers.TryGetValue("Content-Type", out var ct)) contentType = ct;
			else if (postData != null) contentType = "application/x-www-form-urlencoded";
			m_Task = WebTransport.Send(url, postData != null ? "POST" : "GET", postData, contentType,
				headers?.Where(h => h.Key != "Content-Type"), 0, m_Cancel.Token);
		}

		public string url { get; }
		public bool isDone => m_Task.IsCompleted;
		public override bool keepWaiting => !isDone;
		/// <summary>
		/// Jumps from 0 to 1 when the task completes; Unity reports fractional progress while the
		/// transfer runs.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
		public float uploadProgress => isDone ? 1f : 0f;
		public int bytesDownloaded => isDone ? m_Task.Result.Body.Length : 0;

		WebResult Result => isDone ? m_Task.Result : null;

		public byte[] bytes => Result?.Body ?? new byte[0];
		public string text
		{
			get
			{
				var b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public string error
		{
			get
			{
				var r = Result;
				if (r == null) return null;
				if (r.NetworkError != null) return r.NetworkError;
				return r.StatusCode >= 400 ? $"{r.StatusCode} {r.ReasonPhrase}".Trim() : null;
			}
		}
		public Dictionary<string, string> responseHeaders
		{
			get
			{
				var r = Result;
				if (r == null) return new Dictionary<string, string>();
				var d = new Dictionary<string, string>(r.Headers, StringComparer.OrdinalIgnoreCase);
				if (r.StatusCode > 0) d["STATUS"] = $"HTTP/1.1 {r.StatusCode} {r.ReasonPhrase}";
				return d;
			}
		}
		/// <summary>
		/// Always a fresh 2x2 texture that ignores the downloaded bytes, whereas Unity decodes the
		/// image from the response.
		/// </summary>
		public Texture2D texture => new Texture2D(2, 2);
		public AudioClip audioClip => new AudioClip();
		public AssetBundle assetBundle => isDone ? AssetBundle.LoadFromMemory(bytes) : null;

		/// <summary>
		/// Ignores version and crc and never caches, so every call is a plain new download; Unity
		/// checks its cache first.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url);

		public static string EscapeURL(string s) => EscapeURL(s, Encoding.UTF8);
		/// <summary>
		/// The encoding argument is ignored and UTF-8 is always used; Unity escapes with the given
		/// encoding.
		/// </summary>
		public static string EscapeURL(string s, Encoding e) => s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
		public static string UnEscapeURL(string s) => UnEscapeURL(s, Encoding.UTF8);
		public static string UnEscapeURL(string s, Encoding e) => s == null ? null : Uri.UnescapeDataString(s.Replace("+", " "));

		public void Dispose() { if (!isDone) m_Cancel.Cancel(); }
	}

	public class WWWForm
	{
		readonly List<(string name, byte[] data, string fileName, string mime)> m_Fields = new List<(string, byte[], string, string)>();
		readonly string m_Boundary = "----form" + Guid.NewGuid().ToString("N").Substring(0, 16);
		bool m_Multipart;

		public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
		public void AddField(string fieldName, string value, Encoding e) => m_Fields.Add((fieldName, e.GetBytes(value ?? ""), null, null));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream");
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, "application/octet-stream");
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_Multipart = true;
			m_Fields.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
		}

		public Dictionary<string, string> headers => new Dictionary<string, string>
		{
			["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=" + m_Boundary : "application/x-www-form-urlencoded",
		};

		public byte[] data
		{
			get
			{
				if (!m_Multipart)
					return Encoding.ASCII.GetBytes(string.Join("&", m_Fields.Select(f =>
						WWW.EscapeURL(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.data)).Replace("%20", "+"))));
				var ms = new System.IO.MemoryStream();
				void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
				foreach (var f in m_Fields)
				{
					W("--" + m_Boundary + "\r\n");
					W("Content-Disposition: form-data; name=\"" + f.name + "\"" + (f.fileName != null ? "; filename=\"" + f.fileName + "\"" : "") + "\r\n");
					W("Content-Type: " + (f.mime ?? "text/plain; charset=\"utf-8\"") + "\r\n\r\n");
					ms.Write(f.data, 0, f.data.Length);
					W("\r\n");
				}
				W("--" + m_Boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
