using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
	/// <summary>
	/// Runs the start, the host program, as a user would: a fresh process with its own prefs file,
	/// commands on standard input, and what it prints.
	/// </summary>
	public sealed class HostRun : IDisposable
	{
		public readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");

		/// <summary>Environment variables for the host process.</summary>
		public readonly System.Collections.Generic.Dictionary<string, string> Env = new System.Collections.Generic.Dictionary<string, string>();

		/// <summary>Points the game's statistics server and its country lookup at ports on loopback.</summary>
		public void ServersAt (int stats, int lookup) {
			Env["GAME_SERVER_HOSTS"] = "www.flightstats.example=127.0.0.1:" + stats + ",freegeoip.net=127.0.0.1:" + lookup;
		}

		public string Run (string commands, string scene = null) {
			string hostDll = Path.Combine(AppContext.BaseDirectory, "host.dll");
			var psi = new ProcessStartInfo("dotnet") {
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
				WorkingDirectory = AppContext.BaseDirectory,
			};
			foreach (var e in Env) psi.Environment[e.Key] = e.Value;
			psi.ArgumentList.Add(hostDll);
			psi.ArgumentList.Add("--prefs");
			psi.ArgumentList.Add(Prefs);
			if (scene != null) { psi.ArgumentList.Add("--scene"); psi.ArgumentList.Add(scene); }
			using (Process p = Process.Start(psi)) {
				var err = p.StandardError.ReadToEndAsync();
				p.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
				p.StandardInput.Close();
				string output = p.StandardOutput.ReadToEnd();
				if (!p.WaitForExit(120000)) p.Kill();
				return output + err.Result;
			}
		}

		/// <summary>A free port on loopback, for a server the test starts.</summary>
		public static int FreePort () {
			var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			l.Start();
			int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		public void Dispose () { if (File.Exists(Prefs)) File.Delete(Prefs); }
	}
}
