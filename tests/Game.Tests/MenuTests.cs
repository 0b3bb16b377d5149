/*
 * Drives the menus from the title to the loading screen by sending taps, clicks and waits to the
 * host and checking the screens it prints. Each test keeps one HostRun, so its Run calls share one
 * prefs file and act as restarts of the same profile, which lines written or appended beforehand
 * set up. ToHangar is the shared path to the airplane store.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
	/// <summary>Jobs 10 to 15: mission select, hangar and takeoff, airplane store, weapons store, briefing, loading screen.</summary>
	public class MenuTests
	{
		/// <summary>Title, Play (saved profile), the first mission's spot and its Select, the briefing skipped to the airplane store.</summary>
		const string ToHangar = "wait 1; tap 512 384; click Canvas/Menu/Play; wait 3; tap 511 384; wait 2; tap 454 425; wait 2; "
			+ "click BriefingCanvas/Skip; wait 0.5; click BriefingCanvas/Skip; wait 3";

		/// <summary>
		/// Index 0 holds whatever came before the first show, so the nth screen is at index n.
		/// Output with no show gives a single element.
		/// </summary>
		static string[] Shows (string output) { return output.Split("== screen:"); }

		[Fact]
		public void MissionSelectShowsDialogsRefusesLockedShowsExtraMessageAndGoesBack () {
			using (var host = new HostRun()) {
				// This gives a saved profile, so Play skips the controls question and the taps
				// that follow land on the mission select.
				File.WriteAllText(host.Prefs, "exist0=i:1\n");
				// The DEFEND mission needs the first one: its Select is refused; Escape goes to the title menu.
				string output = host.Run("wait 1; tap 512 384; click Canvas/Menu/Play; wait 3; tap 668 480; wait 2; show; tap 459 428; wait 2; key Escape; wait 1; show", "TitleScreen");
				string[] shows = Shows(output);
				Assert.Contains("text3d \"Convoy Shield\"", shows[1]);
				Assert.Contains("text3d \"Reward: $8,000\"", shows[1]);
				Assert.Contains("text3d \"Type: Defense\"", shows[1]);
				Assert.Contains("text3d \"Locked\"", shows[1]);
				Assert.DoesNotContain("[scene] HangarScreen", output);
				// LastIndexOf is needed because the run itself starts in TitleScreen; only a title
				// line after the mission select shows that Escape went back.
				Assert.True(output.LastIndexOf("[scene] TitleScreen") > output.IndexOf("[scene] MissionScreen"), output);
				Assert.Contains("Button Canvas/Menu/Play", shows[2]);
				// Dragging turns the globe: the first mission's spot follows the finger.
				Assert.Contains("text3d \"Easy\" at 529,384", host.Run("wait 3; hold 300 400; move 350 400; move 400 400; release; show", "MissionScreen"));

				// Both prerequisites done with an average rank below 4: the extra mission shows its unlock message.
				File.AppendAllText(host.Prefs, "0mcomp0=i:1\n0mrank0=i:4\n0mcomp1=i:1\n0mrank1=i:3\n");
				// The ranks 4 and 3 average 3.5, under the 4 the message asks for. The completions
				// also mark the first mission Completed in the third screen.
				output = host.Run("wait 3; show; tap 612 292; wait 1; show; wait 1; tap 511 384; wait 2; show; tap 457 425; wait 2", "MissionScreen");
				shows = Shows(output);
				Assert.Contains("text3d \"Hard\"", shows[1]);
				Assert.Contains("gui Label \"Mission locked\"", shows[2]);
				Assert.Contains("\"Reach an average rank of 4 in the missions to unlock this mission\"", shows[2]);
				Assert.Contains("text3d \"Operation Iron Valley\"", shows[3]);
				Assert.Contains("text3d \"Type: Attack\"", shows[3]);
				Assert.Contains("text3d \"Completed\"", shows[3]);
				Assert.Contains("[scene] HangarScreen", output);
			}
		}

		[Fact]
		public void HangarHasTheFreePlaneAsksBeforeTakingOffWithoutAmmoAndGoesBack () {
			using (var host = new HostRun()) {
				// Nothing is written to the prefs first. Back leads to the mission select, and
				// choosing the first mission again comes back through the briefing to the store.
				string output = host.Run("wait 1; click HangarCanvas/Back; wait 1; wait 2; tap 511 384; wait 2; tap 454 425; wait 2; "
					+ "click BriefingCanvas/Skip; wait 0.5; click BriefingCanvas/Skip; wait 3; show; click HangarCanvas/TakeOff; show; click HangarCanvas/ConfirmTakeOff/TakeOff; wait 3.5", "HangarScreen");
				string[] shows = Shows(output);
				int map = output.IndexOf("[scene] MissionScreen");
				// Searching for the hangar from map onward skips the HangarScreen line of the
				// run's own start.
				Assert.True(map > 0 && output.IndexOf("[scene] HangarScreen", map) > map, output);
				Assert.Contains("\"Hawk\\nMach 1.43", shows[1]);
				Assert.Contains("ui Button StoreCanvas/Select", shows[1]);
				Assert.DoesNotContain("ConfirmTakeOff", shows[1]);
				Assert.Contains("ui Text HangarCanvas/ConfirmTakeOff/Message \"Your plane carries no ammo. Take off anyway?\"", shows[2]);
				Assert.Contains("[scene] LoadingScreen", output);
			}
		}

		[Fact]
		public void AirplaneStoreShowsLockedAndPromoRefusesShortMoneyAndBuysForGood () {
			using (var host = new HostRun()) {
				File.WriteAllText(host.Prefs, "exist0=i:1\n0score=i:10000\n");
				// The tap at 695 645 opens the still locked Viper. After that is dismissed, 547
				// 645 opens the promoted Condor, whose GetIt prints an open url line.
				string output = host.Run(ToHangar + "; tap 695 645; wait 1.5; show; tap 512 384; wait 1; tap 547 645; wait 1; show; click AdCanvas/GetIt", "TitleScreen");
				string[] shows = Shows(output);
				Assert.Contains("\"Airplane locked\"", shows[1]);
				Assert.Contains("Viper is unlocked by\\ncompleting these missions:\\n\\n\\n\\nOperation Iron Valley", shows[1]);
				Assert.Contains("ui Text AdCanvas/Title \"Condor\"", shows[2]);
				Assert.Contains("[open url] market://details?id=com.example.aircombat.full", output);

				// With the first mission done the Viper is open: 15000 is more than the 10000 there is.
				File.AppendAllText(host.Prefs, "0mcomp0=i:1\n");
				output = host.Run(ToHangar + "; tap 695 645; wait 2; show; click StoreCanvas/Buy; wait 1; show", "TitleScreen");
				shows = Shows(output);
				Assert.Contains("\"Viper\\nMach 1.86\\n300\\n50\\n150\\n14\"", shows[1]);
				Assert.Contains("\"Price:\\n$15,000.00\"", shows[1]);
				Assert.Contains("\"$10,000.00\"", shows[2]);
				Assert.Contains("ui Button StoreCanvas/Buy", shows[2]);

				// The score is replaced in place rather than appended, so the prefs keep one score
				// line. 20000 minus the 15000 price gives the $5,000.00 checked next.
				File.WriteAllText(host.Prefs, File.ReadAllText(host.Prefs).Replace("0score=i:10000", "0score=i:20000"));
				output = host.Run(ToHangar + "; tap 695 645; wait 2; click StoreCanvas/Buy; wait 2; show", "TitleScreen");
				Assert.Contains("\"$5,000.00\"", Shows(output)[1]);
				// After a restart the Viper is owned and the money stays spent.
				output = host.Run(ToHangar + "; tap 695 645; wait 2; show", "TitleScreen");
				Assert.Contains("\"Viper\\nMach 1.86", Shows(output)[1]);
				Assert.Contains("\"$5,000.00\"", Shows(output)[1]);
				Assert.Contains("ui Button StoreCanvas/Select", Shows(output)[1]);
			}
		}

		[Fact]
		public void WeaponsStoreGivesTheFreePlaneHalfAmmoAddsRemovesBuysAllAndRefusesShortMoney () {
			using (var host = new HostRun()) {
				File.WriteAllText(host.Prefs, "exist0=i:1\n0score=i:1000\n");
				// A tap at 81 272 adds one missile for $100: $1,000 becomes $900 and 05 becomes 06
				// of 10. A tap at 81 483 removes one and refunds it.
				string output = host.Run(ToHangar + "; click StoreCanvas/Select; wait 1; show; tap 81 272; show; tap 81 483; show; click WeaponsCanvas/BuyAll; show; tap 81 272; show; tap 81 483; tap 81 483; tap 81 483; show", "TitleScreen");
				string[] shows = Shows(output);
				Assert.Contains("\"$1,000.00\"", shows[1]);
				Assert.Contains("\"05 / 10\" at 89,", shows[1]);
				Assert.Contains("\"10 / 20\"", shows[1]);
				Assert.Contains("\"$900.00\"", shows[2]);
				Assert.Contains("\"06 / 10\" at 89,", shows[2]);
				Assert.Contains("\"$1,000.00\"", shows[3]);
				Assert.Contains("\"05 / 10\" at 89,", shows[3]);
				// Buy all spreads 1000 over the weapons: 2 missiles, a multi, a bomb and an AGM.
				Assert.Contains("\"$0.00\"", shows[4]);
				// The row at x 89 reads 07, the free 5 plus the 2 bought. With $0 left the later
				// add is refused, so it stays at 07.
				Assert.Contains("\"07 / 10\" at 89,", shows[4]);
				Assert.Contains("\"03 / 04\" at 686,", shows[4]);
				Assert.Contains("\"$0.00\"", shows[5]);
				Assert.Contains("\"07 / 10\" at 89,", shows[5]);
				// Bought rounds are refunded; the free half is taken back without money.
				Assert.Contains("\"$200.00\"", shows[6]);
				// Going down from 07, the steps to 06 and to 05 each refund $100, making $200, and
				// the step to 04 comes off the free half.
				Assert.Contains("\"04 / 10\" at 89,", shows[6]);
			}
		}

		[Fact]
		public void BriefingTypesTheMissionSlidesAndSkipGoesToTheHangar () {
			using (var host = new HostRun()) {
				// Starting in HangarScreen plays the briefing first. At 2.5 s the first slide is
				// still being typed, at 6.5 s the second slide shows, and one Skip reaches the
				// store.
				string output = host.Run("wait 2.5; show; wait 4; show; click BriefingCanvas/Skip; wait 3; show", "HangarScreen");
				string[] shows = Shows(output);
				Assert.Contains("sprite-ui text \"Pilot, enemy", shows[1]);
				Assert.DoesNotContain("north of our base.\"", shows[1]);
				Assert.Contains("sprite-ui text \"A bunker and a column", shows[2]);
				Assert.DoesNotContain("\"A bunker", shows[3]);
				Assert.Contains("\"Hawk\\nMach 1.43", shows[3]);
			}
		}

		[Fact]
		public void LoadingShowsOneTipThenLoadsTheMissionAfterTwoAndAHalfSeconds () {
			using (var host = new HostRun()) {
				string output = host.Run("wait 2.3; show; wait 0.4", "LoadingScreen");
				string[] shows = Shows(output);
				Assert.Contains("sprite-ui text \"Tip: bombs and AGMs only hit ground targets.\"", shows[1]);
				// A missing Mission1 line gives -1 and fails. Otherwise that line must follow the
				// screen shown at 2.3 s, so the mission loads between 2.3 and 2.7 s.
				Assert.True(output.IndexOf("[scene] Mission1") > output.IndexOf("== screen: LoadingScreen"), output);
			}
		}
	}
}
