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
				host.Env["GAME_SERVER_HOSTS"] = "www.flightstats.example=127.0.0.1:" + port + ",freegeoip.net=127.0.0.1:" + port;
				host.Run("wait 1");
				string login = Assert.Single(server.Lines);
				Assert.StartsWith("login.php device={", login);
				Assert.Contains("\"deviceType\":\"Handheld\"", login);
				Assert.Contains("\"countryCode\":\"BR\"", login);
			}
		}
	}
}
