/*
 * Checks the start of the game. A run with no scene argument goes through FirstCheck to the title,
 * and the title's logo hides the menu until the first tap.
 */
using Xunit;

namespace Game.Tests
{
	/// <summary>Jobs 1 and 2: boot, logo splash.</summary>
	public class StartTests
	{
		[Fact]
		public void BootLoadsTheTitleScene () {
			using (var host = new HostRun()) {
				string output = host.Run("wait 1");
				int boot = output.IndexOf("[scene] FirstCheck");
				Assert.True(boot >= 0, output);
				// A missing TitleScreen line (-1), or one before the boot line, fails this check,
				// since boot is at least 0.
				Assert.True(output.IndexOf("[scene] TitleScreen") > boot, output);
			}
		}

		[Fact]
		public void LogoShowsOnceARunUntilATapThenTheMenu () {
			using (var host = new HostRun()) {
				string output = host.Run("wait 1; show; tap 512 384; show", "TitleScreen");
				string[] shows = output.Split("== screen:");
				Assert.Contains("Texture [logo] at", shows[1]);
				Assert.DoesNotContain("Button Canvas/Menu/Play", shows[1]);
				Assert.DoesNotContain("Texture [logo] at", shows[2]);
				Assert.Contains("Button Canvas/Menu/Play \"Play\"", shows[2]);
			}
		}
	}
}
