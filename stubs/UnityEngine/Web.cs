// Stand-in for the Unity engine's web classes: WWW (real HTTP GET/POST on a background task) and WWWForm.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Form fields posted as application/x-www-form-urlencoded.</summary>
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField (string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField (string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

		public Dictionary<string, string> headers {
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
		/// <summary>The encoded body: name=value pairs joined by '&amp;', each part percent-escaped (UTF-8).</summary>
		public byte[] data {
			get {
				StringBuilder sb = new StringBuilder();
				foreach (var f in fields) {
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	/// <summary>An HTTP request started at construction: GET, or POST with a form or bytes. A coroutine
	/// that yields it resumes when isDone. A failed request sets error and leaves text "".</summary>
	public sealed class WWW : IDisposable
	{
		/// <summary>Host name to "address:port" map; a mapped URL is requested over http at that address
		/// with its path and query kept. Read at start from GAME_SERVER_HOSTS
		/// ("host=address:port,host2=address:port"); the host may change it.</summary>
		public static readonly Dictionary<string, string> HostMap = ReadHostMap(Environment.GetEnvironmentVariable("GAME_SERVER_HOSTS"));
		/// <summary>Time allowed for a request.</summary>
		public static TimeSpan Timeout = TimeSpan.FromSeconds(5);

		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = true }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

		readonly string requestUrl;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		string errorText;
		byte[] body = new byte[0];

		public WWW (string url) : this(url, null, null) {}
		public WWW (string url, WWWForm form) : this(url, form != null ? form.data : new byte[0], form != null ? form.headers : null) {}
		public WWW (string url, byte[] postData) : this(url, postData, null) {}
		public WWW (string url, byte[] postData, Dictionary<string, string> headers) {
			requestUrl = url;
			lock (inFlight) inFlight.Add(Task.Run(() => Fetch(url, postData, headers)));
		}

		static readonly List<Task> inFlight = new List<Task>();

		/// <summary>Game time runs faster than the wall clock: the frame loop lets the requests in
		/// flight finish (or time out) before the coroutines that wait on them run.</summary>
		internal static void Settle () {
			Task[] pending;
			lock (inFlight) { pending = inFlight.ToArray(); inFlight.Clear(); }
			if (pending.Length > 0) Task.WaitAll(pending);
		}

		static Dictionary<string, string> ReadHostMap (string spec) {
			Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			if (string.IsNullOrEmpty(spec)) return map;
			foreach (string part in spec.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)) {
				int eq = part.IndexOf('=');
				if (eq <= 0) continue;
				string host = part.Substring(0, eq).Trim(), address = part.Substring(eq + 1).Trim();
				if (host.Length > 0 && address.Length > 0) map[host] = address;
			}
			return map;
		}

		/// <summary>The URL actually requested: a mapped host becomes http on its address, path and query kept.</summary>
		public static string MapUrl (string url) {
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return url;
			if (!HostMap.TryGetValue(uri.Host, out string address)) return url;
			return "http://" + address + uri.PathAndQuery;
		}

		async Task Fetch (string url, byte[] postData, Dictionary<string, string> headers) {
			try {
				cancel.CancelAfter(Timeout);
				using (HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, MapUrl(url))) {
					string contentType = "application/x-www-form-urlencoded";
					if (headers != null)
						foreach (var h in headers) {
							if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
							else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					if (postData != null) {
						req.Content = new ByteArrayContent(postData);
						req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
					}
					using (HttpResponseMessage resp = await client.SendAsync(req, cancel.Token).ConfigureAwait(false)) {
						byte[] bytesRead = await resp.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
						if (resp.IsSuccessStatusCode) body = bytesRead;
						else errorText = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
			} catch (OperationCanceledException) {
				errorText = cancel.IsCancellationRequested && !disposed ? "Request timeout" : "Request aborted";
			} catch (Exception e) {
				errorText = e.Message;
			} finally {
				done = true;
			}
		}

		bool disposed;

		public string url { get { return requestUrl; } }
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
		/// <summary>Null on success (and while not done).</summary>
		public string error { get { return done ? errorText : null; } }
		/// <summary>The response body as UTF-8 text; "" until done or when the request failed.</summary>
		public string text { get { return done && errorText == null ? Encoding.UTF8.GetString(body) : ""; } }
		public byte[] bytes { get { return done && errorText == null ? body : new byte[0]; } }

		/// <summary>Aborts the request if it is still running.</summary>
		public void Dispose () {
			if (disposed) return;
			disposed = true;
			if (!done) cancel.Cancel();
		}
	}
}
