/*
 * Covers the title's menus: the controls question on a first play, the options, the language, the
 * about page, the credits and the input screen. Each test reuses one prefs file across runs, so a
 * later Run shows what the game saved. Every run in TitleScreen begins with a tap at 512 384,
 * which takes away the logo before the menu can be clicked.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
	/// <summary>Jobs 4 to 9: profile and controls, options, language, about, credits, input screen.</summary>
	public class TitleTests
	{
		[Fact]
		public void FirstPlayAsksTheControlsLaterPlaysLoadTheProfile () {
			using (var host = new HostRun()) {
				// With no prefs written this is a first play, so Play asks for the controls. After
				// Tilt, the path to the hangar matches ToHangar in the menu tests.
				string first = host.Run("tap 512 384; click Play; show; click Canvas/ChooseController/Tilt; wait 3.2; tap 511 384; wait 2; tap 454 425; wait 2; "
					+ "click BriefingCanvas/Skip; wait 0.5; click BriefingCanvas/Skip; wait 3; show", "TitleScreen");
				Assert.Contains("ui Button Canvas/ChooseController/Tilt \"Tilt\"", first);
				Assert.Contains("[scene] MissionScreen", first);
				// A new profile starts with no money.
				Assert.Contains("sprite-ui text \"$0.00\"", first);
				// With the same prefs file, the second Play goes straight to the mission select,
				// and the third run finds Tilt on in the options.
				string again = host.Run("tap 512 384; click Play; show; wait 0.2", "TitleScreen");
				Assert.DoesNotContain("ChooseController", again);
				Assert.Contains("[scene] MissionScreen", again);
				Assert.Contains("Toggle Canvas/Options/Tilt \"Tilt\" = on", host.Run("tap 512 384; click Options; show", "TitleScreen"));
			}
		}

		[Fact]
		public void OptionsLastAfterARestartAndResetClearsTheProfile () {
			using (var host = new HostRun()) {
				File.WriteAllText(host.Prefs, "exist0=i:1\n0score=i:5000\n");
				string set = host.Run("tap 512 384; click Options; toggle Music; toggle Invert; slide Sensitivity 0.3; toggle Tilt; show; tap 512 441; toggle Tilt; show; click Back", "TitleScreen");
				Assert.Contains("tap to calibrate", set);
				// Touch and tilt: one on at a time, and the one on stays on.
				Assert.Contains("Toggle Canvas/Options/Touch \"Touch\" = off", set.Split("== screen:")[2]);
				Assert.Contains("Toggle Canvas/Options/Tilt \"Tilt\" = on", set.Split("== screen:")[2]);
				// A new run first checks that the settings survived. Then Reset, Yes at 358 460
				// and Play bring the controls question back, as on a first play.
				string again = host.Run("tap 512 384; click Options; show; click Reset; show; tap 358 460; click Back; click Play; show", "TitleScreen");
				string[] shows = again.Split("== screen:");
				Assert.Contains("Toggle Canvas/Options/Music \"Music off\" = on", shows[1]);
				Assert.Contains("Toggle Canvas/Options/Invert \"Invert Y\" = on", shows[1]);
				Assert.Contains("Toggle Canvas/Options/Tilt \"Tilt\" = on", shows[1]);
				Assert.Contains("Slider Canvas/Options/Sensitivity \"Sensitivity\" = 0.3", shows[1]);
				Assert.Contains("Button \"Yes\"", shows[2]);
				Assert.Contains("Canvas/ChooseController/Touch", shows[3]);
			}
		}

		[Fact]
		public void ChoosingPortugueseReloadsTheTitleInPortuguese () {
			using (var host = new HostRun()) {
				string output = host.Run("tap 512 384; click Options; click Language; click Portugues; wait 0.5; show", "TitleScreen");
				// Only the part after the last TitleScreen line is checked, because the title was
				// first shown in English.
				Assert.Contains("Button Canvas/Menu/Play \"Jogar\"", output.Substring(output.LastIndexOf("[scene] TitleScreen")));
				Assert.Contains("Button Canvas/Menu/Options \"Opções\"", host.Run("tap 512 384; show", "TitleScreen"));
			}
		}

		[Fact]
		public void AboutShowsTheVersionItsIconsOpenTheirUrlsAndBackShowsTheMenu () {
			using (var host = new HostRun()) {
				string output = host.Run("tap 512 384; click About; show; tap 350 614; tap 450 614; tap 550 614; tap 650 614; click Back; show", "TitleScreen");
				string[] shows = output.Split("== screen:");
				Assert.Contains("Version: 1.5", shows[1]);
				// Split leaves one more part than there are matches, so 4 means each of the four
				// icon taps opened one https URL.
				Assert.Equal(4, output.Split("[open url] https://").Length - 1);
				Assert.Contains("Button Canvas/Menu/About", shows[2]);
			}
		}

		[Fact]
		public void CreditsBackLoadsTheTitle () {
			using (var host = new HostRun()) {
				string output = host.Run("wait 0.2; tap 512 733; wait 0.2", "CreditsScreen");
				// Comparing the positions shows that the title loaded after the credits.
				Assert.True(output.IndexOf("[scene] TitleScreen") > output.IndexOf("[scene] CreditsScreen"), output);
			}
		}

		[Fact]
		public void InputScreenSettingIsSavedAndOkLoadsTheTitle () {
			using (var host = new HostRun()) {
				Assert.Contains("[scene] TitleScreen", host.Run("wait 0.2; tap 490 309; tap 350 579; wait 0.2", "InputScreen"));
				// The second run starts the InputScreen afresh, so the changed button shows that
				// the first run's tap was saved to the prefs.
				Assert.Contains("Button \"Off\" [btn-on] at 465,284", host.Run("wait 0.2; show", "InputScreen"));
			}
		}
	}
}
