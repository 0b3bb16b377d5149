// Stand-in for the game's statistics web server and its country lookup: a small HTTP server on
// loopback that keeps the login and mission-result forms the game posts, and answers the country
// of the asking address from a table it holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace StatsServer
{
	public sealed class Server : IDisposable
	{
		/// <summary>Country of an address, by its first bytes; the first prefix that fits wins.</summary>
		static readonly string[,] countries = {
			{ "127.", "BR" },
			{ "10.", "US" },
			{ "192.168.", "PT" },
			{ "", "ES" },
		};

		static readonly string[] kept = { "device", "player", "mission_result" };

		readonly HttpListener listener = new HttpListener();
		readonly string logFile;
		readonly object fileLock = new object();
		public readonly List<string> Lines = new List<string>();

		public Server (int port, string logFile) {
			this.logFile = logFile;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public static string CountryOf (string address) {
			for (int i = 0; i < countries.GetLength(0); i++)
				if (address.StartsWith(countries[i, 0], StringComparison.Ordinal)) return countries[i, 1];
			return "";
		}

		void Serve () {
			while (listener.IsListening) {
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); } catch (Exception) { return; }
				try { Answer(ctx); } catch (Exception e) { Console.WriteLine("[stats] " + e.Message); }
			}
		}

		void Answer (HttpListenerContext ctx) {
			string path = ctx.Request.Url.AbsolutePath;
			string reply;
			int status = 200;
			// Any path ending in /json/ gets the caller's address and a country taken from the
			// fixed prefix table above, so a loopback caller is given BR; a real geolocation
			// service looks the address up instead.
			if (path.EndsWith("/json/")) {
				string address = ctx.Request.RemoteEndPoint.Address.ToString();
				reply = JsonSerializer.Serialize(new Dictionary<string, string> { { "ip", address }, { "country_code", CountryOf(address) } });
			} else if (path.EndsWith("/login.php") || path.EndsWith("/mission-result_1_5.php")) {
				string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				Dictionary<string, string> fields = new Dictionary<string, string>();
				foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
					int eq = pair.IndexOf('=');
					string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
					if (Array.IndexOf(kept, key) >= 0) fields[key] = WebUtility.UrlDecode(eq < 0 ? "" : pair.Substring(eq + 1));
				}
				StringBuilder line = new StringBuilder(Path.GetFileName(path));
				foreach (var f in fields) line.Append(' ').Append(f.Key).Append('=').Append(f.Value);
				Keep(line.ToString());
				reply = "ok";
			} else {
				status = 404;
				reply = "not found";
			}
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = status == 200 && path.EndsWith("/json/") ? "application/json" : "text/plain";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		void Keep (string line) {
			lock (fileLock) {
				Lines.Add(line);
				Console.WriteLine("[stats] " + line);
				if (logFile != null) File.AppendAllText(logFile, line + "\n");
			}
		}

		public void Dispose () { listener.Close(); }

		public static int Main (string[] args) {
			if (args.Length < 1 || !int.TryParse(args[0], out int port)) {
				Console.Error.WriteLine("usage: StatsServer PORT [FILE]");
				return 2;
			}
			using (new Server(port, args.Length > 1 ? args[1] : null)) {
				Console.WriteLine("[stats] listening on 127.0.0.1:" + port);
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
