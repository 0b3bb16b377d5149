using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>Jobs 19, 20, 21, 23 and 24: enemies, mission rules, HUD and messages, pause, death, in the mission scenes.</summary>
	public class MissionTests
	{
		// The missile button of the touch controls.
		const string Fire = "tap 798 644";

		static int Life (string screen) {
			Match m = Regex.Match(screen, "sprite-ui text \"(\\d+)%\"");
			Assert.True(m.Success, screen);
			return int.Parse(m.Groups[1].Value);
		}

		static string Screen (string show) { return show.Substring(0, show.IndexOf("\n==")); }

		[Fact]
		public void TheTankAheadShootsThePlane () {
			using (var host = new HostRun()) {
				string[] shows = host.Run("wait 1; show; wait 3.5; show", "Mission2").Split("== screen:");
				Assert.Equal(100, Life(shows[1]));
				Assert.InRange(Life(shows[2]), 1, 95);

				// The Y key leaves the first mission's jeep (50 hit points) alone.
				Assert.DoesNotContain("Target destroyed", host.Run("wait 1; key Y; wait 1; show", "Mission1"));
			}
		}

		[Fact]
		public void DestroyingTheTargetsCompletesTheMission () {
			using (var host = new HostRun()) {
				// The bunker on the hill first, then the ammo bunker, then two missiles at the boss.
				string screen = host.Run("wait 1; " + Fire + "; wait 3.5; " + Fire + "; wait 3; " + Fire + "; wait 1; " + Fire + "; wait 13; show", "Mission1");
				Assert.Contains("Mission clear", screen);
				Assert.Contains("\"Enemies destroyed  3/10\"", screen);
			}
		}

		[Fact]
		public void RunningOutOfTimeFailsTheMission () {
			using (var host = new HostRun()) {
				// Circling away from the extra mission's bunker until its minute is up.
				string[] shows = host.Run("hold 300 538; wait 62.7; show; wait 1; show; wait 5; show", "Mission3").Split("== screen:");
				Assert.Contains("sprite-ui text \"00:00\"", shows[1]);
				Assert.Contains("sprite-ui text \"Mission failed\"", shows[2]);
				Assert.Contains("gui Label \"Retry the mission?\"", shows[3]);
			}
		}

		[Fact]
		public void RadioMessagesBossBarCompassComboAndMinimapShow () {
			using (var host = new HostRun()) {
				string screen = host.Run("wait 2.5; show", "Mission1");
				Assert.Contains("sprite-ui sprite AWACS_ico.png", screen);
				Assert.Contains("\"Ammo bunker and command post marked past\\nthe hill. Lock on and fire.\"", screen);
				Assert.Contains("sprite-ui text \"Command Post\"", screen);
				Assert.Matches("sprite-ui sprite compass.png .* rotated -\\d", screen);

				// The radar button opens the minimap in its place.
				screen = host.Run("wait 1; tap 921 94; show", "Mission1");
				Assert.Contains("camera MinimapCamera", screen);
				Assert.DoesNotContain("camera RadarCamera", screen);

				// The multi missile downs three targets in a row: the score pop-up counts the combo.
				screen = host.Run("tap 691 590; wait 1; " + Fire + "; wait 5.2; show", "Mission1");
				Assert.Contains("sprite-ui text \"+ $1,600.00 3X\"", screen);
			}
		}

		[Fact]
		public void TheAirDefenceWarningOutlastsTheBlinkingWarning () {
			using (var host = new HostRun()) {
				// One wide loop, then north: the plane enters the air-defence zone while the bomber
				// warning still blinks; the zone's warning stays on after that blink would end.
				string screen = host.Run("hold 253 538; wait 16.45; release; wait 14.5; show", "Mission2");
				Assert.Contains("sprite-ui text \"Warning\"", screen);
			}
		}

		[Fact]
		public void EscapePausesAndQuitGoesToTheTitle () {
			using (var host = new HostRun()) {
				string output = host.Run("wait 1; key Escape; show; wait 2; show; click Canvas/PauseMenu/Options; toggle Tilt; tap 512 441; show; "
					+ "click Canvas/InGameOptions/Back; click Canvas/PauseMenu/Quit; show; tap 358 460; wait 1", "Mission2");
				string[] shows = output.Split("== screen:");
				Assert.Contains("ui Button Canvas/PauseMenu/Resume", shows[1]);
				Assert.Equal(Screen(shows[1]), Screen(shows[2]));
				Assert.Contains("ui Toggle Canvas/InGameOptions/Touch \"Touch\" = off", shows[3]);
				Assert.Contains("ui Toggle Canvas/InGameOptions/Tilt \"Calibrate\" = on", shows[3]);
				Assert.Contains("gui Label \"Are you sure you want to quit the mission?\"", shows[4]);
				Assert.Contains("[scene] TitleScreen", shows[4]);
			}
		}

		[Fact]
		public void StayingUnderFireKillsThePlaneAndFailsTheMission () {
			using (var host = new HostRun()) {
				string[] shows = host.Run("wait 26; show", "Mission2").Split("== screen:");
				Assert.DoesNotContain("%\"", shows[1]);
				Assert.Contains("gui Label \"Retry the mission?\"", shows[1]);
			}
		}
	}
}
