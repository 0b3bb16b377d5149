using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>Jobs 25, 26 and 27: the results after a mission, the unlocked content and the ending, the older game over scene.</summary>
	public class ResultsTests
	{
		const string Fire = "tap 798 644";
		/// <summary>Title, Play (saved profile), the first mission's spot and its Select, the briefing skipped to the airplane store.</summary>
		const string ToHangar = "wait 1; tap 512 384; click Canvas/Menu/Play; wait 3; show; tap 511 384; wait 2; tap 454 425; wait 2; "
			+ "click BriefingCanvas/Skip; wait 0.5; click BriefingCanvas/Skip; wait 3; show";
		/// <summary>The weapons store (the free plane's half load), take off: the mission starts 5.5 s later.</summary>
		const string TakeOff = "click StoreCanvas/Select; wait 1; click WeaponsCanvas/TakeOff; wait 5.5";
		/// <summary>From the first mission's start: its three targets (as MissionTests), then the results until the total and rank show.</summary>
		const string WinMission1 = "wait 1; " + Fire + "; wait 3.5; " + Fire + "; wait 3; " + Fire + "; wait 1; " + Fire + "; wait 15; show";
		/// <summary>The plane's damage debug key (F10) until it dies, then the failure until the retry dialog.</summary>
		const string Die = "key F10; key F10; key F10; key F10; wait 6";

		[Fact]
		public void SuccessAddsTheRewardSavesAndReportsFailureOffersRetry () {
			int port = HostRun.FreePort();
			using (var server = new StatsServer.Server(port, null))
			using (var host = new HostRun()) {
				host.ServersAt(port, port);
				File.WriteAllText(host.Prefs, "exist0=i:1\n0score=i:1000\n");
				string[] shows = host.Run(ToHangar + "; " + TakeOff + "; " + WinMission1 + "; wait 3; tap 512 384; wait 1; tap 512 384; wait 1; tap 512 384; wait 1").Split("== screen:");
				Assert.Contains("\"Operation Iron Valley\\n\\nMission clear\"", shows[3]);
				Assert.Matches("\"Reward\" at [^\\n]*\\nsprite-ui text \"\\$5,000.00\"", shows[3]);
				Assert.Contains("sprite-ui text \"Rank: ", shows[3]);
				int total = int.Parse(Regex.Match(shows[3], "\"Total\" at [^\\n]*\\nsprite-ui text \"\\$([\\d,]+).00\"").Groups[1].Value.Replace(",", ""));
				Assert.Contains("[scene] MissionScreen", shows[3]);
				Assert.Contains(server.Lines, l => l.StartsWith("mission-result_1_5.php mission_result={\"missionID\":\"0\",\"success\":\"1\""));
				Assert.Contains("0score=i:" + (1000 + total) + "\n", File.ReadAllText(host.Prefs));

				// After a restart: the money kept; then a failure offers retry: yes flies it again, no goes to the mission select.
				string output = host.Run(ToHangar + "; " + TakeOff + "; " + Die + "; show; tap 358 460; wait 1; " + Die + "; tap 665 460; wait 1");
				shows = output.Split("== screen:");
				Assert.Contains("sprite-ui text \"$" + (1000 + total).ToString("N2", CultureInfo.InvariantCulture) + "\"", shows[2]);
				Assert.Contains("gui Label \"Retry the mission?\"", shows[3]);
				Assert.Equal(3, shows[3].Split("[scene] ").Length);
				Assert.Matches("\\[scene\\] Mission1\\n(.|\\n)*\\[scene\\] MissionScreen", shows[3]);
			}
		}

		[Fact]
		public void UnlockedPlaneAndMissionShowOnceAndTheFinalMissionPlaysTheEnding () {
			using (var host = new HostRun()) {
				string[] shows = host.Run(WinMission1 + "; wait 3; show; tap 512 384; wait 1; show; tap 512 384; wait 1; show; tap 512 384; wait 3; show; tap 668 480; wait 2; tap 459 428; wait 2", "Mission1").Split("== screen:");
				// The plane first, then the mission, then the results.
				Assert.Contains("sprite-ui text \"New airplane unlocked\"", shows[2]);
				Assert.Contains("sprite-ui text \"Viper\"", shows[2]);
				Assert.DoesNotContain("New mission unlocked", shows[2]);
				Assert.Contains("sprite-ui text \"New mission unlocked\"", shows[3]);
				Assert.Contains("sprite-ui text \"Convoy Shield\"", shows[3]);
				Assert.DoesNotContain("Mission clear", shows[3]);
				Assert.Contains("sprite-ui text \"Touch to continue\"", shows[4]);
				Assert.DoesNotContain("New mission unlocked", shows[4]);
				Assert.Contains("text3d \"Medium\" at 668,480", shows[5]);
				Assert.Contains("[scene] HangarScreen", shows[5]);

				// Once only: the next time the results go on without them.
				shows = host.Run(WinMission1 + "; wait 3; show", "Mission1").Split("== screen:");
				Assert.Contains("sprite-ui text \"Touch to continue\"", shows[2]);
				Assert.DoesNotContain("New mission unlocked", shows[2]);
				Assert.DoesNotContain("New airplane unlocked", shows[2]);

				// The DEFEND mission (the last of the campaign): circling, a missile at each bomber as it
				// comes into the lock, the convoy arrives; the ending plays before the results and is saved.
				string screen = host.Run("hold 300 538; wait 31; release; wait 0.5; " + Fire + "; wait 4; hold 300 538; wait 31; " + Fire + "; wait 94; show; wait 14", "Mission2");
				Assert.Contains("sprite-ui text \"Game completed\" at 325,356", screen);
				Assert.DoesNotContain("Mission clear", screen);
				Assert.Contains("0finishedGame=i:1", File.ReadAllText(host.Prefs));
			}
		}

		[Fact]
		public void GameOverWaitsThenATapLoadsTheMissionSelect () {
			using (var host = new HostRun()) {
				File.WriteAllText(host.Prefs, "exist0=i:1\n0score=i:20000\n");
				string output = host.Run("wait 1; show; tap 512 384; wait 6; show; tap 512 384; wait 0.5", "GameOver");
				string[] shows = output.Split("== screen:");
				Assert.Contains("gui Texture [gameover-lost] at 0,0 1024x768", shows[1]);
				Assert.DoesNotContain("tap-screen", shows[1]);
				Assert.DoesNotContain("[scene] MissionScreen", shows[1]);
				Assert.Contains("gui Texture [tap-screen]", shows[2]);
				Assert.Contains("[scene] MissionScreen", shows[2]);
				Assert.Contains("0score=i:20000\n", File.ReadAllText(host.Prefs));
			}
		}
	}
}
