/*
 * Boots the host with the statistics host and the country lookup host both pointed at loopback
 * ports, and checks that the stats server records exactly one login. In the second test an HTML
 * error page answers on the lookup port, and the login must still arrive.
 */
using Xunit;

namespace Game.Tests
{
	/// <summary>Job 28: statistics reach the stats server stand-in.</summary>
	public class StatsTests
	{
		[Fact]
		public void LoginArrivesWithTheCountryFromTheLookup () {
			int port = HostRun.FreePort();
			using (var server = new StatsServer.Server(port, null))
			using (var host = new HostRun()) {
				host.ServersAt(port, port);
				host.Run("wait 1");
				// Assert.Single fails on zero lines and on more than one.
				string login = Assert.Single(server.Lines);
				Assert.StartsWith("login.php device={", login);
				Assert.Contains("\"deviceType\":\"Handheld\"", login);
				Assert.Contains("\"countryCode\":\"BR\"", login);
			}
		}

		[Fact]
		public void LoginArrivesWhenTheLookupAnswersAnErrorPage () {
			int port = HostRun.FreePort();
			using (var server = new StatsServer.Server(port, null))
			using (var page = new System.Net.HttpListener())
			using (var host = new HostRun()) {
				int pagePort = HostRun.FreePort();
				page.Prefixes.Add("http://127.0.0.1:" + pagePort + "/");
				page.Start();
				// Only the first request gets an answer. OnlyOnRanToCompletion skips the reply if
				// the listener closes before any request arrives.
				page.GetContextAsync().ContinueWith(t => {
					byte[] html = System.Text.Encoding.UTF8.GetBytes("<html><body>Service unavailable</body></html>");
					t.Result.Response.OutputStream.Write(html, 0, html.Length);
					t.Result.Response.Close();
				}, System.Threading.Tasks.TaskContinuationOptions.OnlyOnRanToCompletion);
				host.ServersAt(port, pagePort);
				host.Run("wait 1");
				Assert.StartsWith("login.php device={", Assert.Single(server.Lines));
			}
		}
	}
}
