// Stand-in for the Unity engine: Input (touches, mouse, keys, virtual buttons, axes, acceleration), fed by the host through InputFeed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		/// <summary>Screen pixels, origin at the bottom-left.</summary>
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
		JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
	}

	public static class Input
	{
		/// <summary>Unity's default sensitivity of the "Mouse X"/"Mouse Y" axes: pixels moved times this.</summary>
		const float MouseAxisSensitivity = 0.1f;

		public static bool multiTouchEnabled { get; set; } = true;
		public static bool touchSupported { get { return true; } }
		public static bool mousePresent { get { return false; } }
		public static bool simulateMouseWithTouches { get; set; } = true;

		// ---- touches ----

		public static int touchCount { get { return multiTouchEnabled ? InputFeed.fingers.Count : Math.Min(1, InputFeed.fingers.Count); } }
		public static Touch[] touches {
			get {
				Touch[] res = new Touch[touchCount];
				for (int i = 0; i < res.Length; i++) res[i] = InputFeed.fingers[i].ToTouch();
				return res;
			}
		}
		public static Touch GetTouch (int index) {
			if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
			return InputFeed.fingers[index].ToTouch();
		}

		// ---- mouse (simulated from the first touch) ----

		/// <summary>Screen pixels, origin at the bottom-left; stays where the last touch was.</summary>
		public static Vector3 mousePosition { get { return new Vector3(InputFeed.mouse.x, InputFeed.mouse.y, 0f); } }

		static InputFeed.Finger Primary { get { return InputFeed.fingers.Count > 0 ? InputFeed.fingers[0] : null; } }

		public static bool GetMouseButton (int button) {
			if (button == 0) {
				InputFeed.Finger f = Primary;
				if (f != null && simulateMouseWithTouches && f.phase != TouchPhase.Ended && f.phase != TouchPhase.Canceled) return true;
			}
			return InputFeed.Key(KeyCode.Mouse0 + button, false).held;
		}
		public static bool GetMouseButtonDown (int button) {
			if (button == 0) {
				InputFeed.Finger f = Primary;
				if (f != null && simulateMouseWithTouches && f.phase == TouchPhase.Began) return true;
			}
			return InputFeed.Key(KeyCode.Mouse0 + button, false).down;
		}
		public static bool GetMouseButtonUp (int button) {
			if (button == 0) {
				InputFeed.Finger f = Primary;
				if (f != null && simulateMouseWithTouches && (f.phase == TouchPhase.Ended || f.phase == TouchPhase.Canceled)) return true;
			}
			return InputFeed.Key(KeyCode.Mouse0 + button, false).up;
		}

		// ---- keys ----

		public static bool GetKey (KeyCode key) { return IsMouse(key) ? GetMouseButton(key - KeyCode.Mouse0) : InputFeed.Key(key, false).held; }
		public static bool GetKeyDown (KeyCode key) { return IsMouse(key) ? GetMouseButtonDown(key - KeyCode.Mouse0) : InputFeed.Key(key, false).down; }
		public static bool GetKeyUp (KeyCode key) { return IsMouse(key) ? GetMouseButtonUp(key - KeyCode.Mouse0) : InputFeed.Key(key, false).up; }
		public static bool GetKey (string name) { return GetKey(KeyByName(name)); }
		public static bool GetKeyDown (string name) { return GetKeyDown(KeyByName(name)); }
		public static bool GetKeyUp (string name) { return GetKeyUp(KeyByName(name)); }

		static bool IsMouse (KeyCode key) { return key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6; }
		static KeyCode KeyByName (string name) {
			KeyCode? k = InputFeed.UnityKey(name);
			if (k == null) throw new ArgumentException("Input Key named: " + name + " is unknown");
			return k.Value;
		}

		public static bool anyKey {
			get {
				if (touchCount > 0 && GetMouseButton(0)) return true;
				foreach (InputFeed.Press p in InputFeed.presses.Values) if (p.held) return true;
				return false;
			}
		}
		public static bool anyKeyDown {
			get {
				if (GetMouseButtonDown(0)) return true;
				foreach (InputFeed.Press p in InputFeed.presses.Values) if (p.down) return true;
				return false;
			}
		}
		/// <summary>Characters typed this frame.</summary>
		public static string inputString { get { return InputFeed.typedNow; } }

		// ---- virtual buttons (InputFeed.Buttons maps names to keys) ----

		static bool Button (string name, Func<InputFeed.Press, bool> test, Func<KeyCode, bool> keyTest) {
			if (!InputFeed.Buttons.TryGetValue(name, out KeyCode[] keys)) {
				if (!InputFeed.presses.ContainsKey("b:" + name)) throw new ArgumentException("Input Button " + name + " is not setup.\n To change the input settings use: Edit -> Project Settings -> Input");
				keys = new KeyCode[0];
			}
			if (InputFeed.presses.TryGetValue("b:" + name, out InputFeed.Press p) && test(p)) return true;
			foreach (KeyCode k in keys) if (keyTest(k)) return true;
			return false;
		}
		public static bool GetButton (string name) { return Button(name, p => p.held, GetKey); }
		public static bool GetButtonDown (string name) { return Button(name, p => p.down, GetKeyDown); }
		public static bool GetButtonUp (string name) { return Button(name, p => p.up, GetKeyUp); }

		// ---- axes ----

		public static float GetAxis (string name) { return GetAxisRaw(name); }
		public static float GetAxisRaw (string name) {
			if (!InputFeed.Axes.TryGetValue(name, out float? set))
				throw new ArgumentException("Input Axis " + name + " is not setup.\n To change the input settings use: Edit -> Project Settings -> Input");
			if (set.HasValue) return set.Value;
			InputFeed.Finger f = Primary;
			if (f == null) return 0f;
			if (name == "Mouse X") return f.delta.x * MouseAxisSensitivity;
			if (name == "Mouse Y") return f.delta.y * MouseAxisSensitivity;
			return 0f;
		}

		// ---- sensors ----

		public static Vector3 acceleration { get { return InputFeed.accel; } }
	}

	/// <summary>
	/// The host's side of Input. Screen points are given as the host prints them: pixels from the top-left.
	/// A change made between two frames is seen by the next frame; every Began/Ended phase and every
	/// Down/Up flag is seen for exactly one frame.
	/// </summary>
	public static class InputFeed
	{
		internal sealed class Finger
		{
			public int id;
			public Vector2 pos, delta;
			public TouchPhase phase;
			/// <summary>A frame has run since the phase was last set by the host.</summary>
			public bool seen;
			public bool releasePending;
			public Touch ToTouch () {
				return new Touch { fingerId = id, position = pos, rawPosition = pos, deltaPosition = delta,
					deltaTime = Time.frameDelta, tapCount = 1, phase = phase };
			}
		}
		internal sealed class Press
		{
			public bool held, down, up, releasePending;
		}

		internal static readonly List<Finger> fingers = new List<Finger>();
		/// <summary>Keys ("k:Escape") and virtual buttons pressed by name ("b:Fire2").</summary>
		internal static readonly Dictionary<string, Press> presses = new Dictionary<string, Press>();
		internal static Vector3 accel = new Vector3(0f, 0f, -1f);
		internal static Vector2 mouse;
		internal static string typedNow = "";
		static int lastFrame = -1;

		/// <summary>Virtual buttons for Input.GetButton*: name to the keys that press it (Unity's defaults and the game's pad buttons).</summary>
		public static readonly Dictionary<string, KeyCode[]> Buttons = new Dictionary<string, KeyCode[]> {
			{ "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
			{ "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
			{ "Fire3", new[] { KeyCode.LeftShift, KeyCode.Mouse2 } },
			{ "Jump", new[] { KeyCode.Space } },
			{ "Submit", new[] { KeyCode.Return, KeyCode.JoystickButton0 } },
			{ "Cancel", new[] { KeyCode.Escape, KeyCode.JoystickButton1 } },
			{ "Start", new[] { KeyCode.Return, KeyCode.JoystickButton9 } },
			{ "upMenu", new[] { KeyCode.UpArrow } },
			{ "downMenu", new[] { KeyCode.DownArrow } },
			{ "CenterCamera", new[] { KeyCode.JoystickButton8 } },
			{ "Canon", new[] { KeyCode.JoystickButton0 } },
			{ "Missile", new[] { KeyCode.JoystickButton1 } },
			{ "Boost", new[] { KeyCode.JoystickButton2 } },
			{ "Camera", new[] { KeyCode.JoystickButton3 } },
			{ "PrevWeapon", new[] { KeyCode.JoystickButton4 } },
			{ "NextWeapon", new[] { KeyCode.JoystickButton5 } },
			{ "Map", new[] { KeyCode.JoystickButton6 } },
			{ "Pause", new[] { KeyCode.JoystickButton7 } },
		};

		/// <summary>Axes for Input.GetAxis: null means derived ("Mouse X"/"Mouse Y" follow the first touch's movement), else the value the host set.</summary>
		public static readonly Dictionary<string, float?> Axes = new Dictionary<string, float?> {
			{ "Horizontal", null }, { "Vertical", null }, { "Mouse X", null }, { "Mouse Y", null },
			{ "Mouse ScrollWheel", null }, { "Speed", null },
		};

#pragma warning disable CA2255 // hooks itself into the frame loop when the assembly loads
		[ModuleInitializer]
		internal static void Install () { Engine.EndOfFrame += EndFrame; }
#pragma warning restore CA2255

		// ---- touches ----

		static Vector2 ToScreen (float x, float y) { return new Vector2(x, Screen.height - y); }

		/// <summary>A touch that begins this frame at (x, y) and ends the next frame. Returns its fingerId.</summary>
		public static int Tap (float x, float y) {
			Finger f = Begin(x, y);
			f.releasePending = true;
			return f.id;
		}
		/// <summary>A touch that begins at (x, y) and stays down until Release. Returns its fingerId.</summary>
		public static int Hold (float x, float y) { return Begin(x, y).id; }

		static Finger Begin (float x, float y) {
			int id = 0;
			while (fingers.Exists(f => f.id == id)) id++;
			Finger nf = new Finger { id = id, pos = ToScreen(x, y), phase = TouchPhase.Began };
			fingers.Add(nf);
			if (fingers.Count == 1) mouse = nf.pos;
			return nf;
		}

		static Finger Active (int id) {
			return fingers.Find(f => f.id == id && f.phase != TouchPhase.Ended && f.phase != TouchPhase.Canceled);
		}
		static Finger Latest () {
			for (int i = fingers.Count - 1; i >= 0; i--)
				if (fingers[i].phase != TouchPhase.Ended && fingers[i].phase != TouchPhase.Canceled && !fingers[i].releasePending) return fingers[i];
			return null;
		}

		/// <summary>Moves the most recent held touch to (x, y): phase Moved for the next frame.</summary>
		public static bool Move (float x, float y) {
			Finger f = Latest();
			return f != null && Move(f.id, x, y);
		}
		public static bool Move (int fingerId, float x, float y) {
			Finger f = Active(fingerId);
			if (f == null) return false;
			Vector2 p = ToScreen(x, y);
			if (f.seen) { f.delta = p - f.pos; f.phase = TouchPhase.Moved; f.seen = false; }
			else if (f.phase == TouchPhase.Moved) f.delta += p - f.pos;
			f.pos = p;
			if (fingers[0] == f) mouse = p;
			return true;
		}

		/// <summary>Releases every held touch: phase Ended for the next frame they are seen in.</summary>
		public static void Release () { foreach (Finger f in fingers.ToArray()) Release(f.id); }
		public static bool Release (int fingerId) {
			Finger f = Active(fingerId);
			if (f == null) return false;
			if (f.seen) { f.phase = TouchPhase.Ended; f.delta = Vector2.zero; f.seen = false; }
			else f.releasePending = true;
			return true;
		}

		// ---- keys and buttons ----

		internal static Press Key (KeyCode k, bool create) { return Get("k:" + k, create); }
		static Press Get (string id, bool create) {
			if (presses.TryGetValue(id, out Press p)) return p;
			p = new Press();
			if (create) presses[id] = p;
			return p;
		}
		static string PressId (string name) {
			if (Buttons.ContainsKey(name)) return "b:" + name;
			KeyCode? k = ParseKey(name);
			if (k == null) throw new ArgumentException("Unknown key or button: " + name);
			return "k:" + k.Value;
		}

		/// <summary>Presses a key (KeyCode name such as "Escape", Unity name such as "escape" or ",") or a virtual button (a name in Buttons) this frame; it is up the next frame.</summary>
		public static void Key (string name) {
			Press p = Get(PressId(name), true);
			p.held = true; p.down = true; p.up = false; p.releasePending = true;
		}
		/// <summary>Presses a key or virtual button by name for one frame, even a name not in Buttons.</summary>
		public static void Button (string name) {
			Press p = Get("b:" + name, true);
			p.held = true; p.down = true; p.up = false; p.releasePending = true;
		}
		/// <summary>Presses a key or button and keeps it down until ReleaseKey.</summary>
		public static void HoldKey (string name) {
			Press p = Get(PressId(name), true);
			if (p.held) return;
			p.held = true; p.down = true; p.up = false; p.releasePending = false;
		}
		public static void ReleaseKey (string name) {
			Press p = Get(PressId(name), true);
			if (!p.held) return;
			if (p.down) p.releasePending = true;
			else { p.held = false; p.up = true; }
		}

		// ---- axes, sensors, text ----

		/// <summary>Sets an axis until set again; null gives "Mouse X"/"Mouse Y" back to the touch movement.</summary>
		public static void SetAxis (string name, float? value) { Axes[name] = value; }
		public static void Tilt (float x, float y, float z) { accel = new Vector3(x, y, z); }
		/// <summary>Characters typed for the next frame (Input.inputString, the focused GUI text field); '\b' erases one.</summary>
		public static void TypeText (string text) { typedNow += text; }

		/// <summary>Forgets every touch, key, axis value and typed text.</summary>
		public static void Reset () {
			fingers.Clear();
			presses.Clear();
			foreach (string k in new List<string>(Axes.Keys)) Axes[k] = null;
			accel = new Vector3(0f, 0f, -1f);
			mouse = Vector2.zero;
			typedNow = "";
			lastFrame = -1;
		}

		/// <summary>The end-of-frame bookkeeping (hooked to Engine.EndOfFrame).</summary>
		public static void EndFrame () {
			if (Engine.FrameCount == lastFrame) return;
			lastFrame = Engine.FrameCount;
			fingers.RemoveAll(f => f.phase == TouchPhase.Ended || f.phase == TouchPhase.Canceled);
			foreach (Finger f in fingers) {
				f.delta = Vector2.zero;
				f.phase = f.releasePending ? TouchPhase.Ended : TouchPhase.Stationary;
				f.releasePending = false;
				f.seen = f.phase != TouchPhase.Ended;
			}
			if (fingers.Count > 0) mouse = fingers[0].pos;
			foreach (Press p in presses.Values) {
				p.up = false;
				p.down = false;
				if (p.held && p.releasePending) { p.held = false; p.up = true; p.releasePending = false; }
			}
			typedNow = "";
		}

		/// <summary>One line describing the input state, for the host.</summary>
		public static string Describe () {
			StringBuilder sb = new StringBuilder();
			foreach (Finger f in fingers)
				sb.Append("touch ").Append(f.id).Append(' ').Append(f.phase).Append(" at ")
					.Append(((int)f.pos.x).ToString(CultureInfo.InvariantCulture)).Append(',')
					.Append(((int)(Screen.height - f.pos.y)).ToString(CultureInfo.InvariantCulture)).Append("; ");
			foreach (var kv in presses)
				if (kv.Value.held || kv.Value.up) sb.Append(kv.Key.Substring(2)).Append(kv.Value.down ? " down" : kv.Value.up ? " up" : " held").Append("; ");
			foreach (var kv in Axes)
				if (kv.Value.HasValue) sb.Append("axis ").Append(kv.Key).Append('=').Append(kv.Value.Value.ToString(CultureInfo.InvariantCulture)).Append("; ");
			sb.Append("tilt ").Append(accel.x.ToString(CultureInfo.InvariantCulture)).Append(',')
				.Append(accel.y.ToString(CultureInfo.InvariantCulture)).Append(',').Append(accel.z.ToString(CultureInfo.InvariantCulture));
			return sb.ToString();
		}

		// ---- key names ----

		static Dictionary<string, KeyCode> names;

		/// <summary>Unity's string name of a key: "a", "1", "up", "left ctrl", "mouse 0", "joystick button 3", ",".</summary>
		public static string KeyName (KeyCode k) {
			if (k >= KeyCode.A && k <= KeyCode.Z) return ((char)k).ToString();
			if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return ((char)k).ToString();
			if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9) return "[" + (k - KeyCode.Keypad0) + "]";
			if (k >= KeyCode.F1 && k <= KeyCode.F15) return "f" + (k - KeyCode.F1 + 1);
			if (k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6) return "mouse " + (k - KeyCode.Mouse0);
			if (k >= KeyCode.JoystickButton0 && k <= KeyCode.JoystickButton19) return "joystick button " + (k - KeyCode.JoystickButton0);
			switch (k) {
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.PageUp: return "page up";
				case KeyCode.PageDown: return "page down";
				case KeyCode.LeftShift: return "left shift";
				case KeyCode.RightShift: return "right shift";
				case KeyCode.LeftControl: return "left ctrl";
				case KeyCode.RightControl: return "right ctrl";
				case KeyCode.LeftAlt: return "left alt";
				case KeyCode.RightAlt: return "right alt";
				case KeyCode.KeypadEnter: return "enter";
				case KeyCode.KeypadPeriod: return "[.]";
				case KeyCode.KeypadDivide: return "[/]";
				case KeyCode.KeypadMultiply: return "[*]";
				case KeyCode.KeypadMinus: return "[-]";
				case KeyCode.KeypadPlus: return "[+]";
				case KeyCode.KeypadEquals: return "[=]";
				case KeyCode.Quote: case KeyCode.Comma: case KeyCode.Minus: case KeyCode.Period: case KeyCode.Slash:
				case KeyCode.Semicolon: case KeyCode.Equals: case KeyCode.LeftBracket: case KeyCode.Backslash:
				case KeyCode.RightBracket: case KeyCode.BackQuote:
					return ((char)k).ToString();
			}
			return k.ToString().ToLowerInvariant();
		}

		/// <summary>A key by Unity's string name ("escape", "left ctrl", ","), as Input.GetKey(string) takes it; null when unknown.</summary>
		public static KeyCode? UnityKey (string name) {
			if (name == null) return null;
			if (names == null) {
				Dictionary<string, KeyCode> d = new Dictionary<string, KeyCode>();
				foreach (KeyCode k in Enum.GetValues(typeof(KeyCode))) {
					if (k == KeyCode.None) continue;
					d[KeyName(k)] = k;
				}
				names = d;
			}
			return names.TryGetValue(name, out KeyCode found) ? found : (KeyCode?)null;
		}

		/// <summary>A key by Unity's string name, or by its KeyCode name in any case ("Escape", "f10", "Mouse1"); null when unknown.</summary>
		public static KeyCode? ParseKey (string name) {
			if (string.IsNullOrEmpty(name)) return null;
			KeyCode? named = UnityKey(name) ?? UnityKey(name.ToLowerInvariant());
			if (named != null) return named;
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
				if (k != KeyCode.None && string.Equals(k.ToString(), name, StringComparison.OrdinalIgnoreCase)) return k;
			return null;
		}
	}
}
