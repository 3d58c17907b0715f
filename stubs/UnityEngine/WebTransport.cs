// Stand-in for the engine's web transport under WWW and UnityWebRequest (no public Unity type): real
// HTTP through HttpClient, and file:// URLs read from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal sealed class WebResult
	{
		public long StatusCode;
		public byte[] Body = new byte[0];
		public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public string NetworkError;    // set when no HTTP answer came back
		public string ReasonPhrase = "";
	}

	internal static class WebTransport
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

		internal static Task<WebResult> Send(string url, string method, byte[] body, string contentType,
			IEnumerable<KeyValuePair<string, string>> headers, int timeoutSeconds, CancellationToken cancel)
		{
			return Task.Run(async () =>
			{
				var result = new WebResult();
				try
				{
					if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
					{
						// file:///abs/path and file:////abs/path both name /abs/path
						var path = Uri.UnescapeDataString(url.Substring(5));
						while (path.StartsWith("//")) path = path.Substring(1);
						result.Body = await File.ReadAllBytesAsync(path, cancel);
						result.StatusCode = 200;
						return result;
					}
					var uri = new Uri(url);
					using var req = new HttpRequestMessage(new HttpMethod(method ?? "GET"), uri);
					if (body != null)
					{
						req.Content = new ByteArrayContent(body);
						if (!string.IsNullOrEmpty(contentType)) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
					}
					if (headers != null)
						foreach (var h in headers)
						{
							if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase) && req.Content != null)
							{
								req.Content.Headers.Remove("Content-Type");
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
							else if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancel);
					if (timeoutSeconds > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
					using var resp = await s_Client.SendAsync(req, cts.Token);
					result.StatusCode = (long)resp.StatusCode;
					result.ReasonPhrase = resp.ReasonPhrase ?? "";
					result.Body = await resp.Content.ReadAsByteArrayAsync(cts.Token);
					foreach (var h in resp.Headers) result.Headers[h.Key] = string.Join(", ", h.Value);
					foreach (var h in resp.Content.Headers) result.Headers[h.Key] = string.Join(", ", h.Value);
				}
				catch (OperationCanceledException)
				{
					result.NetworkError = cancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
				}
				catch (Exception e)
				{
					result.NetworkError = e is HttpRequestException && e.InnerException != null ? e.InnerException.Message : e.Message;
				}
				return result;
			});
		}
	}
}
