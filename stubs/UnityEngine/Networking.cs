// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP request through HttpClient.
// SendWebRequest returns an operation that a coroutine can wait on; it completes on the first
// frame after the request has finished. A request that cannot connect ends as a network error
// (isNetworkError); one answered with status 400 or above as an HTTP error. Written from the
// callers; not Unity.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		public byte[] data { get; internal set; }
		public string text { get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); } }
		public void Dispose() { }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	public sealed class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client_ = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(15) }) { Timeout = Timeout.InfiniteTimeSpan };

		public string url { get; set; }
		public string method { get; set; }
		/// <summary>Seconds; 0 is none (then the connection attempt still gives up after 15 s).</summary>
		public int timeout { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }

		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var op = new UnityWebRequestAsyncOperation { webRequest = this };
			Task<(long, byte[], string)> task = Fetch();
			Engine.AddPump(() =>
			{
				if (!task.IsCompleted) return false;
				(long code, byte[] body, string failure) = task.Result;
				responseCode = code;
				if (failure != null) { isNetworkError = true; error = failure; }
				else if (code >= 400) { isHttpError = true; error = "HTTP/1.1 " + code; }
				if (downloadHandler != null) downloadHandler.data = body ?? new byte[0];
				isDone = true;
				op.Complete();
				return true;
			});
			return op;
		}

		async Task<(long, byte[], string)> Fetch()
		{
			using (var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource())
			{
				try
				{
					using (var request = new HttpRequestMessage(new HttpMethod(method), url))
					using (HttpResponseMessage response = await client_.SendAsync(request, cts.Token).ConfigureAwait(false))
					{
						byte[] body = await response.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
						return ((long)response.StatusCode, body, null);
					}
				}
				catch (OperationCanceledException) { return (0, null, "Request timeout"); }
				catch (Exception e) { return (0, null, "Cannot connect to destination host: " + (e.InnerException ?? e).Message); }
			}
		}

		public void Dispose() { }
	}
}
