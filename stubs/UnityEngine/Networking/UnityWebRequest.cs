// Stand-in for UnityEngine.Networking.UnityWebRequest, its async operation and its download/upload
// handlers: real HTTP through HttpClient (see WebTransport); the operation completes on the main
// thread at the start of the frame after the answer arrives.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET";
		public const string kHttpVerbPOST = "POST";
		public const string kHttpVerbPUT = "PUT";
		public const string kHttpVerbDELETE = "DELETE";
		public const string kHttpVerbHEAD = "HEAD";

		readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		UnityWebRequestAsyncOperation m_Op;
		WebResult m_Result;

		public UnityWebRequest() { }
		public UnityWebRequest(string url) { this.url = url; }
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
		}

		public string url { get; set; }
		public string method { get; set; } = kHttpVerbGET;
		public int timeout { get; set; }
		public bool chunkedTransfer { get; set; }
		public bool useHttpContinue { get; set; } = true;
		/// <summary>
		/// Not passed to WebTransport.Send, so this value does not limit redirects here as it does
		/// in Unity.
		/// </summary>
		public int redirectLimit { get; set; } = 32;
		public bool disposeDownloadHandlerOnDispose { get; set; } = true;
		public bool disposeUploadHandlerOnDispose { get; set; } = true;
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }

		public bool isDone => m_Result != null;
		public bool isNetworkError => m_Result?.NetworkError != null;
		public bool isError => isNetworkError;
		public bool isHttpError => m_Result != null && m_Result.NetworkError == null && m_Result.StatusCode >= 400;
		public long responseCode => m_Result?.StatusCode ?? -1;
		public ulong downloadedBytes => (ulong)(m_Result?.Body.Length ?? 0);
		/// <summary>
		/// Jumps from 0 to 1 on completion, whereas Unity reports partial progress while the
		/// transfer runs.
		/// </summary>
		public float downloadProgress => isDone ? 1f : 0f;
		public float uploadProgress => isDone ? 1f : 0f;
		public string error
		{
			get
			{
				if (m_Result == null) return null;
				if (m_Result.NetworkError != null) return m_Result.NetworkError;
				return m_Result.StatusCode >= 400 ? $"HTTP/1.1 {m_Result.StatusCode} {m_Result.ReasonPhrase}".Trim() : null;
			}
		}

		public void SetRequestHeader(string name, string value) => m_Headers[name] = value;
		public string GetRequestHeader(string name) => m_Headers.TryGetValue(name, out var v) ? v : null;
		public string GetResponseHeader(string name) => m_Result != null && m_Result.Headers.TryGetValue(name, out var v) ? v : null;
		public Dictionary<string, string> GetResponseHeaders() => m_Result == null ? null : new Dictionary<string, string>(m_Result.Headers);

		public UnityWebRequestAsyncOperation Send() => SendWebRequest();
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			// A second call returns the same operation, whereas Unity throws when a request is
			// sent again.
			if (m_Op != null) return m_Op;
			m_Op = new UnityWebRequestAsyncOperation { webRequest = this };
			var body = uploadHandler?.data;
			string ct = uploadHandler?.contentType;
			var task = WebTransport.Send(url, method, body, ct, m_Headers, timeout, m_Cancel.Token);
			Runtime.AddPoller(() =>
			{
				if (!task.IsCompleted) return false;
				m_Result = task.Result;
				downloadHandler?.Receive(m_Result.Body);
				m_Op.Complete();
				return true;
			});
			return m_Op;
		}

		public void Abort() => m_Cancel.Cancel();
		/// <summary>
		/// Only cancels a pending send, whereas Unity also disposes the request and, per the
		/// dispose flags, its handlers, after which it cannot be used.
		/// </summary>
		public void Dispose() { if (!isDone) m_Cancel.Cancel(); }

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
		public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);
		public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);
		public static UnityWebRequest Put(string uri, byte[] bodyData) =>
			new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
		public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, Encoding.UTF8.GetBytes(bodyData));
		public static UnityWebRequest Post(string uri, string postData)
		{
			var enc = Uri.EscapeDataString(postData ?? "");
			return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(enc)) { contentType = "application/x-www-form-urlencoded" });
		}
		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
			r.uploadHandler.contentType = formData.headers["Content-Type"];
			return r;
		}
		public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
		{
			var f = new WWWForm();
			foreach (var kv in formFields) f.AddField(kv.Key, kv.Value);
			return Post(uri, f);
		}
		public static string EscapeURL(string s) => WWW.EscapeURL(s);
		public static string UnEscapeURL(string s) => WWW.UnEscapeURL(s);
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class DownloadHandler : IDisposable
	{
		byte[] m_Data;
		public bool isDone => m_Data != null;
		public byte[] data => m_Data;
		public string text
		{
			get
			{
				if (m_Data == null) return null;
				int skip = m_Data.Length >= 3 && m_Data[0] == 0xEF && m_Data[1] == 0xBB && m_Data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Data, skip, m_Data.Length - skip);
			}
		}
		internal virtual void Receive(byte[] body) => m_Data = body;
		public void Dispose() { }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
		public static string GetContent(UnityWebRequest www) => www.downloadHandler?.text;
	}

	public class UploadHandler : IDisposable
	{
		public byte[] data { get; protected set; }
		public string contentType { get; set; }
		public void Dispose() { }
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { this.data = data; contentType = "application/octet-stream"; }
	}
}
