// The start: plays Unity's part for the game's scripts. Builds the scene that Application.LoadLevel
// names (Scenes*.cs), runs frames in game time and reads one command a line from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Program
	{
		/// <summary>
		/// Arguments are read in pairs. An unknown flag, or a flag with no value after it, prints
		/// the usage line and returns 2 before any engine setup. After setup, lines are read until
		/// a quit is requested, input ends, or Command returns false, and then the run returns 0.
		/// </summary>
		public static int Main (string[] args) {
			string prefs = "prefs.txt";
			string scene = Scenes.Boot;
			for (int i = 0; i < args.Length; i++) {
				// The i + 1 < args.Length test makes a trailing "--prefs" with nothing after it
				// fall through to the usage branch instead of reading past the array.
				if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
				else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
				else { Console.Error.WriteLine("usage: host [--prefs FILE] [--scene NAME]"); return 2; }
			}
			Start(prefs, scene);
			string line;
			while (!UnityEngine.Application.quitRequested && (line = Console.ReadLine()) != null) {
				if (!Command(line)) break;
			}
			return 0;
		}

		/// <summary>Sets up the engine stand-in and loads the first scene.</summary>
		public static void Start (string prefs, string scene) {
			// Both the default culture for new threads and the current culture are fixed, so
			// culture-dependent formatting in the scripts gives the same text on every machine.
			CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
			CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture;
			Screen.width = 1024;
			Screen.height = 768;
			// One seed a run, so the same commands play the same game.
			UnityEngine.Random.seed = 1;
			// The file path must be set before Reload, because Reload reads the prefs from that
			// path.
			PlayerPrefs.FilePath = prefs;
			PlayerPrefs.Reload();
			Web.Configure();
			// The scene list and the builder are registered before DoLoad, which comes last, so
			// the first load can already resolve and build its scene.
			Engine.SceneNames.AddRange(Scenes.Names);
			Engine.SceneBuilder = Scenes.Build;
			Engine.ExceptionHandler = e => Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " " + FirstFrame(e));
			Engine.DoLoad(scene);
		}

		static string FirstFrame (Exception e) {
			// A null trace becomes an empty string, so the frame part of the line is simply empty.
			string trace = e.StackTrace ?? "";
			int nl = trace.IndexOf('\n');
			// Only the first line of the trace is kept, trimmed. A trace with no newline is used
			// whole.
			return (nl < 0 ? trace : trace.Substring(0, nl)).Trim();
		}

		/// <summary>Runs frames for the given game time.</summary>
		public static void Wait (float seconds) {
			// The frame count is seconds / frameDelta, rounded, with a floor of one. With a
			// frameDelta of 0.02, "wait 1" runs 50 frames, and a tiny wait still runs one.
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.frameDelta));
			for (int i = 0; i < frames && !UnityEngine.Application.quitRequested; i++) Engine.Step();
		}

		/// <summary>
		/// The invariant culture makes "0.5" always parse with a dot as its decimal mark.
		/// </summary>
		static float F (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Runs one command; false ends the run.</summary>
		public static bool Command (string line) {
			// Runs of spaces give no empty parts. A blank line or a line starting with "#" is
			// skipped and keeps the run going.
			string[] p = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0 || p[0].StartsWith("#")) return true;
			// Only a missing argument or a bad number is caught here. Any other exception leaves
			// Command and reaches Main.
			try {
				switch (p[0]) {
					case "wait": Wait(F(p[1])); break;
					// Each input command runs a few frames so its effect can land: three for tap,
					// two for key, one for the rest. Axis and tilt run none and take effect on the
					// next command that steps.
					case "tap": InputFeed.Tap(F(p[1]), F(p[2])); Wait(Time.frameDelta * 3); break;
					case "hold": InputFeed.Hold(F(p[1]), F(p[2])); Wait(Time.frameDelta); break;
					case "move": InputFeed.Move(F(p[1]), F(p[2])); Wait(Time.frameDelta); break;
					case "release": InputFeed.Release(); Wait(Time.frameDelta); break;
					case "key": InputFeed.Key(p[1]); Wait(Time.frameDelta * 2); break;
					case "axis": InputFeed.SetAxis(p[1], F(p[2])); break;
					case "tilt": InputFeed.Tilt(F(p[1]), F(p[2]), F(p[3])); break;
					case "click": Report(UIRecord.Click(p[1]), "click", p[1]); Wait(Time.frameDelta); break;
					case "toggle": Report(UIRecord.Toggle(p[1]), "toggle", p[1]); Wait(Time.frameDelta); break;
					case "slide": Report(UIRecord.Slide(p[1], F(p[2])), "slide", p[1]); Wait(Time.frameDelta); break;
					// The text is cut from the raw line rather than from p, so spaces inside it
					// survive. For example, "type  hi there" gives "hi there".
					case "type": InputFeed.TypeText(line.Trim().Substring(4).TrimStart()); Wait(Time.frameDelta); break;
					case "show": Console.Write(ScreenText.Show()); break;
					case "quit": return false;
					default: Console.WriteLine("unknown command: " + p[0]); break;
				}
			} catch (IndexOutOfRangeException) {
				Console.WriteLine("missing argument: " + line.Trim());
			} catch (FormatException) {
				Console.WriteLine("bad number: " + line.Trim());
			}
			return true;
		}

		static void Report (bool done, string what, string name) {
			// Only a failed UI action is reported, together with UIRecord.LastError. A success
			// prints nothing.
			if (!done) Console.WriteLine(what + " " + name + ": " + UIRecord.LastError);
		}
	}
}
