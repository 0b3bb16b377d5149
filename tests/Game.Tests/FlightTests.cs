using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>Jobs 16, 17, 18 and 22: flight, machine gun, missiles, cameras, in the first mission's scene (a bunker straight ahead).</summary>
	public class FlightTests
	{
		// Touch controls of the mission scene: the stick's base, boost, machine gun, weapon, camera.
		const string StickRight = "hold 300 538", Boost = "hold 940 445", Gun = "hold 940 613", Fire = "tap 798 644", Camera = "tap 654 53";

		static int Number (string screen, string pattern) {
			Match m = Regex.Match(screen, pattern);
			Assert.True(m.Success, pattern + " in " + screen);
			return int.Parse(m.Groups[1].Value);
		}

		[Fact]
		public void StickTurnsThePlaneAndBoostRaisesTheSpeed () {
			using (var host = new HostRun()) {
				string[] shows = host.Run("wait 0.5; show; " + StickRight + "; wait 1.5; release; " + Boost + "; wait 1.5; show", "Mission1").Split("== screen:");
				const string heading = @"camera Main Camera at \S+ size \S+ fov \d+ heading (\d+)";
				Assert.Equal(0, Number(shows[1], heading));
				Assert.InRange(Number(shows[2], heading), 20, 120);
				Assert.Equal(485, Number(shows[1], "\"(\\d+) kts\""));
				Assert.True(Number(shows[2], "\"(\\d+) kts\"") > 600, shows[2]);
				Assert.Contains("\"Alt: 147 Ft\"", shows[1]);
			}
		}

		[Fact]
		public void HoldingTheGunDestroysTheEnemyAhead () {
			using (var host = new HostRun()) {
				string[] shows = host.Run("wait 0.5; show; " + Gun + "; wait 4.5; show", "Mission1").Split("== screen:");
				Assert.Contains("sprite-ui text \"Bunker\"", shows[1]);
				Assert.Contains("sprite-ui text \"Target destroyed\"", shows[2]);
				Assert.Matches("sprite-ui text \"\\+ \\D*500", shows[2]);
			}
		}

		[Fact]
		public void MissileAtTheLockedEnemyDestroysItAndCountsDown () {
			using (var host = new HostRun()) {
				string[] shows = host.Run("wait 1; show; " + Fire + "; show; wait 3; show", "Mission1").Split("== screen:");
				Assert.Contains("sprite-ui sprite target_lock.png", shows[1]);
				Assert.Contains("sprite-ui text \"05\"", shows[1]);
				Assert.Contains("sprite-ui text \"04\"", shows[2]);
				Assert.DoesNotContain("Target destroyed", shows[2]);
				Assert.Contains("sprite-ui text \"Target destroyed\"", shows[3]);
				Assert.Contains("sprite-ui text \"04\"", shows[3]);

				// With the gamepad the count follows each shot as well.
				File.WriteAllText(host.Prefs, "optControl=i:2\n");
				Assert.Contains("sprite-ui text \"03\"", host.Run("wait 1; key Missile; wait 1; key Missile; wait 1; show", "Mission1"));
			}
		}

		[Fact]
		public void ASpentWeaponIsSkippedAndAShotInTheCooldownIsRefused () {
			using (var host = new HostRun()) {
				// Previous from the missile: the rockets (0.2 s cooldown); the second tap comes 0.1 s after the first.
				const string Rocket = Fire + "; wait 0.3";
				string[] shows = host.Run("wait 0.5; tap 691 667; " + Fire + "; " + Fire + "; show; wait 0.3; " + Rocket + "; " + Rocket + "; " + Rocket + "; " + Rocket + "; show; "
					+ "tap 691 590; tap 691 667; show; tap 691 590; show", "Mission1").Split("== screen:");
				Assert.Contains("sprite-ui button UnguidedRocketsHUDicon.png", shows[1]);
				Assert.Contains("sprite-ui text \"04\"", shows[1]);
				Assert.Contains("sprite-ui text \"00\"", shows[2]);
				// Out of rockets: next gives the missile, previous from it skips the rockets to the AGM and next skips them back.
				Assert.Contains("sprite-ui button AGM-65.png", shows[3]);
				Assert.Contains("sprite-ui button Guided_Missiles.png", shows[4]);
			}
		}

		[Fact]
		public void APooledBombDroppedAgainStillExplodesAndDamages () {
			using (var host = new HostRun()) {
				// Q refills every weapon to 20. Five bombs, dropped low in a right-hand circle, fall on open ground and go back
				// to the pool's five; rolled out north and pulled up a little, the sixth (the first one back) homes on the bunker.
				const string Bomb = Fire + "; wait 1";
				string[] shows = host.Run("key Q; tap 691 590; tap 691 590; " + StickRight + "; wait 0.5; " + Bomb + "; " + Bomb + "; " + Bomb + "; " + Bomb + "; " + Bomb
					+ "; wait 3.8; release; wait 0.5; hold 205 565; wait 0.5; release; wait 0.5; show; " + Fire + "; wait 5.5; show", "Mission1").Split("== screen:");
				Assert.Contains("sprite-ui text \"15\"", shows[1]);
				Assert.DoesNotContain("Target destroyed", shows[1]);
				Assert.Contains("sprite-ui text \"14\"", shows[2]);
				Assert.Contains("sprite-ui text \"Target destroyed\"", shows[2]);
				Assert.Contains("\"100%\"", shows[2]);
			}
		}

		[Fact]
		public void CameraButtonCyclesTheViewsRememberedAndHitsShakeIt () {
			using (var host = new HostRun()) {
				string[] shows = host.Run("wait 0.5; " + Camera + "; show; " + Camera + "; show; key Escape; click Canvas/PauseMenu/Options; click Canvas/InGameOptions/Back", "Mission1").Split("== screen:");
				Assert.Contains("camera RearCamera", shows[1]);
				Assert.DoesNotContain("camera Main Camera", shows[1]);
				Assert.Contains("camera CockpitCamera", shows[2]);

				// The next flight starts in the cockpit; flying into the bunker shakes the view.
				shows = host.Run("wait 0.5; show; wait 5.7; show", "Mission1").Split("== screen:");
				const string cockpit = @"camera CockpitCamera at 0,0 size 1024x768 fov \d+ heading \d+ pitch \S+ local (\S+)\n";
				Assert.Equal("0,1.3,2", Regex.Match(shows[1], cockpit).Groups[1].Value);
				Assert.Contains("\"50%\"", shows[2]);
				Assert.NotEqual("0,1.3,2", Regex.Match(shows[2], cockpit).Groups[1].Value);
			}
		}
	}
}
