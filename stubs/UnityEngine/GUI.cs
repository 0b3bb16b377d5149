// Stand-in for the Unity engine: IMGUI (GUI, GUIUtility, Event) that records what each OnGUI draws (GUIRecord) and answers the host's taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public enum EventType {
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
		Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12,
		ValidateCommand = 13, ExecuteCommand = 14, DragExited = 15, ContextClick = 16
	}

	/// <summary>
	/// The GUI event. OnGUI runs once a frame here, as a Repaint pass that also takes the frame's input,
	/// so Event.current.type is Repaint inside OnGUI (and Event.current is null outside it).
	/// </summary>
	public class Event
	{
		public EventType type;
		public Vector2 mousePosition;
		public Vector2 delta;
		public int button;
		public int clickCount;
		public KeyCode keyCode;
		public char character;

		public Event () {}
		public Event (Event other) {
			if (other == null) return;
			type = other.type; mousePosition = other.mousePosition; delta = other.delta; button = other.button;
			clickCount = other.clickCount; keyCode = other.keyCode; character = other.character;
		}

		public static Event current { get; set; }
		public EventType rawType { get { return type; } }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; } }
		public void Use () { type = EventType.Used; }
	}

	/// <summary>One thing an OnGUI drew (or a GUIText showed) in the last frame.</summary>
	public sealed class GUIEntry
	{
		/// <summary>Label, Box, Button, RepeatButton, Texture, TextField, PasswordField, Toggle, HorizontalSlider, VerticalSlider, Group or GUIText.</summary>
		public string Kind;
		/// <summary>Screen rectangle in GUI pixels (origin top-left, y down), after groups and GUI.matrix.</summary>
		public Rect Rect;
		public string Text = "";
		/// <summary>Name of the texture shown (the content's image, else the style's background), or null.</summary>
		public string Texture;
		public string Style;
		/// <summary>Type name of the script whose OnGUI drew it (for a GUIText: "GUIText").</summary>
		public string Script;
		/// <summary>Its GameObject's name.</summary>
		public string Object;
		public int Depth;
		public Color Color = Color.white;
		public bool Enabled = true;
		/// <summary>Control name from GUI.SetNextControlName, or null.</summary>
		public string Name;
		/// <summary>Toggle "on"/"off" or slider value; else null (a text field's text, masked for a password, is in Text).</summary>
		public string Value;
		/// <summary>Takes taps (buttons, toggles, sliders, text fields).</summary>
		public bool Interactive;
		public bool Focused;

		internal MonoBehaviour owner;
		internal int id;

		public Vector2 Center { get { return Rect.center; } }

		static string N (float v) { return Mathf.RoundToInt(v).ToString(CultureInfo.InvariantCulture); }

		public override string ToString () {
			StringBuilder sb = new StringBuilder(Kind);
			if (!string.IsNullOrEmpty(Text)) sb.Append(" \"").Append(Text.Replace("\n", "\\n")).Append('"');
			if (Texture != null) sb.Append(" [").Append(Texture).Append(']');
			if (Value != null) sb.Append(" = ").Append(Value);
			sb.Append(" at ").Append(N(Rect.x)).Append(',').Append(N(Rect.y)).Append(' ').Append(N(Rect.width)).Append('x').Append(N(Rect.height));
			if (Color.a < 0.999f) sb.Append(" alpha ").Append(Color.a.ToString("0.##", CultureInfo.InvariantCulture));
			if (!Enabled) sb.Append(" disabled");
			if (Focused) sb.Append(" focused");
			if (Name != null) sb.Append(" name=").Append(Name);
			if (Depth != 0) sb.Append(" depth ").Append(Depth);
			sb.Append(" (").Append(Script).Append(')');
			return sb.ToString();
		}
	}

	/// <summary>
	/// What the GUI drew in the last frame, in painting order (back to front: higher GUI.depth first, then
	/// drawing order). Cleared by Engine.BeginGUI each frame; complete after Engine.EndGUI.
	/// </summary>
	public static class GUIRecord
	{
		public static readonly List<GUIEntry> Entries = new List<GUIEntry>();
		/// <summary>The frame the entries belong to.</summary>
		public static int Frame { get; private set; }

#pragma warning disable CA2255 // hooks itself into the frame loop when the assembly loads
		[ModuleInitializer]
		internal static void Install () {
			Engine.BeginGUI += Begin;
			Engine.EndGUI += End;
		}
#pragma warning restore CA2255

		public static void Begin () {
			if (GUIPass.inGUI) return;
			GUIPass.BeginFrame();
			Entries.Clear();
			Frame = Engine.FrameCount;
		}

		public static void End () {
			if (!GUIPass.inGUI) return;
			foreach (GUIEntry e in Entries) e.Depth = GUIPass.DepthOf(e.owner);
			List<GUIEntry> texts = GUIText.Entries();
			List<GUIEntry> sorted = new List<GUIEntry>(Entries);
			// Stable sort: higher depth painted first (further back).
			List<KeyValuePair<int, GUIEntry>> keyed = new List<KeyValuePair<int, GUIEntry>>();
			for (int i = 0; i < sorted.Count; i++) keyed.Add(new KeyValuePair<int, GUIEntry>(i, sorted[i]));
			keyed.Sort((a, b) => a.Value.Depth != b.Value.Depth ? b.Value.Depth.CompareTo(a.Value.Depth) : a.Key.CompareTo(b.Key));
			Entries.Clear();
			Entries.AddRange(texts);
			foreach (var kv in keyed) Entries.Add(kv.Value);
			GUIPass.EndFrame();
		}

		/// <summary>Forgets the entries, the pressed and focused controls, the scripts' depths and changes to the built-in skin (a fresh start).</summary>
		public static void Reset () {
			Entries.Clear();
			GUIPass.Reset();
		}

		/// <summary>The entries at a screen point (pixels from the top-left), topmost first.</summary>
		public static List<GUIEntry> At (float x, float y) {
			List<GUIEntry> res = new List<GUIEntry>();
			for (int i = Entries.Count - 1; i >= 0; i--) if (Entries[i].Rect.Contains(new Vector2(x, y))) res.Add(Entries[i]);
			return res;
		}

		/// <summary>The topmost enabled control (button, toggle, slider, field) whose text or name is this (any case), or null.</summary>
		public static GUIEntry FindControl (string text) {
			for (int i = Entries.Count - 1; i >= 0; i--) {
				GUIEntry e = Entries[i];
				if (!e.Interactive || !e.Enabled) continue;
				if (string.Equals(e.Text, text, StringComparison.OrdinalIgnoreCase) || string.Equals(e.Name, text, StringComparison.OrdinalIgnoreCase)) return e;
			}
			return null;
		}

		/// <summary>The last frame's entries, one a line.</summary>
		public static string Describe () {
			StringBuilder sb = new StringBuilder();
			foreach (GUIEntry e in Entries) sb.AppendLine(e.ToString());
			return sb.ToString();
		}
	}

	/// <summary>The IMGUI pass: per-frame input, per-script state (groups, matrix, colours), the hot and focused controls.</summary>
	internal static class GUIPass
	{
		internal static bool inGUI;
		internal static MonoBehaviour owner;
		static bool synced;

		// per script
		internal static Vector2 offset;
		internal static readonly Stack<Rect> groups = new Stack<Rect>();
		internal static Matrix4x4 matrix = Matrix4x4.identity;
		internal static bool matrixIdentity = true;
		internal static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		internal static bool enabled = true, changed;
		internal static GUISkin skin;
		internal static int controlCount;
		internal static string nextName;

		// per frame
		internal static Vector2 mouse;
		internal static bool down, up, held;
		static Event frameEvent;

		// the control a press went to, until the release
		static MonoBehaviour hotOwner;
		static int hotId;
		static string hotKind;

		// keyboard focus (text fields, GUI.FocusControl)
		static MonoBehaviour focusOwner;
		static int focusId;
		internal static string focusName;

		static readonly Dictionary<MonoBehaviour, int> depths = new Dictionary<MonoBehaviour, int>();
		static GUISkin builtin;
		internal static GUISkin Builtin { get { if (builtin == null) builtin = GUISkin.CreateBuiltin(); return builtin; } }

		internal static void BeginFrame () {
			inGUI = true;
			owner = null;
			synced = false;
			Vector3 mp = Input.mousePosition;
			mouse = new Vector2(mp.x, Screen.height - mp.y);
			down = Input.GetMouseButtonDown(0);
			up = Input.GetMouseButtonUp(0);
			held = Input.GetMouseButton(0);
			if (down) {
				// The press goes to the topmost enabled control under it, in what the last frame drew.
				GUIEntry hit = null;
				List<GUIEntry> last = GUIRecord.Entries;
				for (int i = last.Count - 1; i >= 0 && hit == null; i--)
					if (last[i].Interactive && last[i].Enabled && last[i].Rect.Contains(mouse)) hit = last[i];
				hotOwner = hit != null ? hit.owner : null;
				hotId = hit != null ? hit.id : 0;
				hotKind = hit != null ? hit.Kind : null;
				if (hit != null && (hit.Kind == "TextField" || hit.Kind == "PasswordField")) {
					focusOwner = hit.owner; focusId = hit.id; focusName = hit.Name;
				} else {
					focusOwner = null; focusId = 0; focusName = null;
				}
			}
			frameEvent = new Event { type = EventType.Repaint, mousePosition = mouse };
			Event.current = frameEvent;
		}

		internal static void EndFrame () {
			if (up || !held) { hotOwner = null; hotId = 0; hotKind = null; }
			List<MonoBehaviour> gone = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in depths.Keys) if (!mb) gone.Add(mb);
			foreach (MonoBehaviour mb in gone) depths.Remove(mb);
			inGUI = false;
			owner = null;
			synced = false;
			Event.current = null;
		}

		internal static void Reset () {
			inGUI = false; owner = null; synced = false;
			hotOwner = null; hotId = 0; hotKind = null;
			focusOwner = null; focusId = 0; focusName = null;
			depths.Clear();
			builtin = null;
			Event.current = null;
		}

		/// <summary>Starts a script's state when the running OnGUI changes (Unity resets these for each OnGUI).</summary>
		internal static void Sync () {
			MonoBehaviour cur = GUIState.current;
			if (synced && cur == owner) return;
			synced = true;
			owner = cur;
			offset = Vector2.zero;
			groups.Clear();
			matrix = Matrix4x4.identity;
			matrixIdentity = true;
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
			changed = false;
			skin = null;
			controlCount = 0;
			nextName = null;
			GUILayout.ResetScript();
			if (inGUI && frameEvent != null) { frameEvent.type = EventType.Repaint; frameEvent.mousePosition = mouse; }
		}

		internal static void Require () {
			Sync();
			if (!inGUI) throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
		}

		internal static int DepthOf (MonoBehaviour mb) { return mb != null && depths.TryGetValue(mb, out int d) ? d : 0; }
		internal static void SetDepth (int d) { Sync(); if (owner != null) depths[owner] = d; }

		internal static void SetMatrix (Matrix4x4 m) {
			matrix = m;
			matrixIdentity = true;
			Matrix4x4 id = Matrix4x4.identity;
			for (int i = 0; i < 16; i++) if (Mathf.Abs(m[i] - id[i]) > 1e-6f) { matrixIdentity = false; break; }
		}

		/// <summary>A rectangle in the current group's coordinates as a screen rectangle (bounding box after GUI.matrix).</summary>
		internal static Rect ToScreen (Rect r) {
			Rect s = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
			if (matrixIdentity) return s;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(s.xMin, s.yMin, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(s.xMax, s.yMin, 0));
			Vector3 c = matrix.MultiplyPoint3x4(new Vector3(s.xMin, s.yMax, 0));
			Vector3 d = matrix.MultiplyPoint3x4(new Vector3(s.xMax, s.yMax, 0));
			return Rect.MinMaxRect(Mathf.Min(Mathf.Min(a.x, b.x), Mathf.Min(c.x, d.x)), Mathf.Min(Mathf.Min(a.y, b.y), Mathf.Min(c.y, d.y)),
				Mathf.Max(Mathf.Max(a.x, b.x), Mathf.Max(c.x, d.x)), Mathf.Max(Mathf.Max(a.y, b.y), Mathf.Max(c.y, d.y)));
		}

		internal static Vector2 OffsetNow { get { Sync(); return offset; } }

		/// <summary>Size of the current group (or the screen).</summary>
		internal static Vector2 AreaSize { get { return groups.Count > 0 ? groups.Peek().size : new Vector2(Screen.width, Screen.height); } }

		static string TexName (Texture t) { return t != null ? (string.IsNullOrEmpty(t.name) ? "texture" : t.name) : null; }

		internal static GUIEntry Add (string kind, Rect rect, GUIContent content, GUIStyle style, bool interactive) {
			Require();
			GUIEntry e = new GUIEntry {
				Kind = kind,
				Rect = ToScreen(rect),
				Text = content != null ? content.text ?? "" : "",
				Texture = TexName(content != null ? content.image : null) ?? (style != null ? TexName(style.normal.background) : null),
				Style = style != null && !string.IsNullOrEmpty(style.name) ? style.name : null,
				Script = owner != null ? owner.GetType().Name : "",
				Object = owner != null ? owner.gameObject.name : "",
				Color = color,
				Enabled = enabled,
				Interactive = interactive,
				owner = owner,
			};
			if (interactive) {
				e.id = ++controlCount;
				e.Name = nextName;
				nextName = null;
				if (focusName != null && e.Name == focusName && focusOwner == null) { focusOwner = owner; focusId = e.id; }
				e.Focused = focusOwner == owner && focusId == e.id && owner != null;
			}
			GUIRecord.Entries.Add(e);
			return e;
		}

		internal static bool IsHot (GUIEntry e) { return e.owner != null && e.owner == hotOwner && e.id == hotId && e.Kind == hotKind; }
		/// <summary>The press on this control is released inside it this frame.</summary>
		internal static bool Clicked (GUIEntry e) { return e.Enabled && up && IsHot(e) && e.Rect.Contains(mouse); }
		internal static bool HeldOn (GUIEntry e) { return e.Enabled && held && IsHot(e) && e.Rect.Contains(mouse); }
		/// <summary>Dragging this control: pressed on it and still down, or released this frame.</summary>
		internal static bool Dragging (GUIEntry e) { return e.Enabled && (held || up) && IsHot(e); }

		internal static void Focus (string name) { Sync(); focusName = name; focusOwner = null; focusId = 0; }
	}

	public static class GUI
	{
		public static GUISkin skin {
			get { GUIPass.Sync(); return GUIPass.skin != null ? GUIPass.skin : GUIPass.Builtin; }
			set { GUIPass.Sync(); GUIPass.skin = value; }
		}
		public static Color color { get { GUIPass.Sync(); return GUIPass.color; } set { GUIPass.Sync(); GUIPass.color = value; } }
		public static Color backgroundColor { get { GUIPass.Sync(); return GUIPass.backgroundColor; } set { GUIPass.Sync(); GUIPass.backgroundColor = value; } }
		public static Color contentColor { get { GUIPass.Sync(); return GUIPass.contentColor; } set { GUIPass.Sync(); GUIPass.contentColor = value; } }
		public static bool enabled { get { GUIPass.Sync(); return GUIPass.enabled; } set { GUIPass.Sync(); GUIPass.enabled = value; } }
		public static bool changed { get { GUIPass.Sync(); return GUIPass.changed; } set { GUIPass.Sync(); GUIPass.changed = value; } }
		public static Matrix4x4 matrix { get { GUIPass.Sync(); return GUIPass.matrix; } set { GUIPass.Sync(); GUIPass.SetMatrix(value); } }
		/// <summary>The running script's GUI depth: lower is drawn later (in front) and takes taps first.</summary>
		public static int depth { get { GUIPass.Sync(); return GUIPass.DepthOf(GUIPass.owner); } set { GUIPass.SetDepth(value); } }

		static GUIStyle S (GUIStyle style, Func<GUISkin, GUIStyle> pick) { return style ?? pick(skin); }

		// ---- Label / Box ----

		public static void Label (Rect position, string text) { Label(position, GUIContent.Of(text), null); }
		public static void Label (Rect position, Texture image) { Label(position, GUIContent.Of(image), null); }
		public static void Label (Rect position, GUIContent content) { Label(position, content, null); }
		public static void Label (Rect position, string text, GUIStyle style) { Label(position, GUIContent.Of(text), style); }
		public static void Label (Rect position, Texture image, GUIStyle style) { Label(position, GUIContent.Of(image), style); }
		public static void Label (Rect position, GUIContent content, GUIStyle style) {
			GUIPass.Add("Label", position, content, S(style, s => s.label), false);
		}

		public static void Box (Rect position, string text) { Box(position, GUIContent.Of(text), null); }
		public static void Box (Rect position, Texture image) { Box(position, GUIContent.Of(image), null); }
		public static void Box (Rect position, GUIContent content) { Box(position, content, null); }
		public static void Box (Rect position, string text, GUIStyle style) { Box(position, GUIContent.Of(text), style); }
		public static void Box (Rect position, Texture image, GUIStyle style) { Box(position, GUIContent.Of(image), style); }
		public static void Box (Rect position, GUIContent content, GUIStyle style) {
			GUIPass.Add("Box", position, content, S(style, s => s.box), false);
		}

		// ---- DrawTexture ----

		public static void DrawTexture (Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0f); }
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) {
			GUIPass.Require();
			if (image == null) { Debug.LogWarning("null texture passed to GUI.DrawTexture"); return; }
			Rect r = position;
			if (scaleMode == ScaleMode.ScaleToFit) {
				float aspect = imageAspect != 0 ? imageAspect : image.height > 0 ? (float)image.width / image.height : 1f;
				float rectAspect = position.height != 0 ? position.width / position.height : aspect;
				if (aspect > rectAspect) {
					float h = position.width / aspect;
					r = new Rect(position.x, position.y + (position.height - h) * 0.5f, position.width, h);
				} else {
					float w = position.height * aspect;
					r = new Rect(position.x + (position.width - w) * 0.5f, position.y, w, position.height);
				}
			}
			GUIPass.Add("Texture", r, GUIContent.Of(image), null, false);
		}

		// ---- buttons ----

		public static bool Button (Rect position, string text) { return Button(position, GUIContent.Of(text), null); }
		public static bool Button (Rect position, Texture image) { return Button(position, GUIContent.Of(image), null); }
		public static bool Button (Rect position, GUIContent content) { return Button(position, content, null); }
		public static bool Button (Rect position, string text, GUIStyle style) { return Button(position, GUIContent.Of(text), style); }
		public static bool Button (Rect position, Texture image, GUIStyle style) { return Button(position, GUIContent.Of(image), style); }
		/// <summary>True in the frame a press that began on this button is released inside it.</summary>
		public static bool Button (Rect position, GUIContent content, GUIStyle style) {
			GUIEntry e = GUIPass.Add("Button", position, content, S(style, s => s.button), true);
			bool clicked = GUIPass.Clicked(e);
			if (clicked) GUIPass.changed = true;
			return clicked;
		}

		public static bool RepeatButton (Rect position, string text) { return RepeatButton(position, GUIContent.Of(text), null); }
		public static bool RepeatButton (Rect position, Texture image) { return RepeatButton(position, GUIContent.Of(image), null); }
		public static bool RepeatButton (Rect position, GUIContent content) { return RepeatButton(position, content, null); }
		public static bool RepeatButton (Rect position, string text, GUIStyle style) { return RepeatButton(position, GUIContent.Of(text), style); }
		public static bool RepeatButton (Rect position, Texture image, GUIStyle style) { return RepeatButton(position, GUIContent.Of(image), style); }
		/// <summary>True in every frame while a press that began on it is held inside it.</summary>
		public static bool RepeatButton (Rect position, GUIContent content, GUIStyle style) {
			GUIEntry e = GUIPass.Add("RepeatButton", position, content, S(style, s => s.button), true);
			return GUIPass.HeldOn(e);
		}

		// ---- toggles ----

		public static bool Toggle (Rect position, bool value, string text) { return Toggle(position, value, GUIContent.Of(text), null); }
		public static bool Toggle (Rect position, bool value, Texture image) { return Toggle(position, value, GUIContent.Of(image), null); }
		public static bool Toggle (Rect position, bool value, GUIContent content) { return Toggle(position, value, content, null); }
		public static bool Toggle (Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, GUIContent.Of(text), style); }
		public static bool Toggle (Rect position, bool value, Texture image, GUIStyle style) { return Toggle(position, value, GUIContent.Of(image), style); }
		/// <summary>Flips in the frame a press on it is released inside it.</summary>
		public static bool Toggle (Rect position, bool value, GUIContent content, GUIStyle style) {
			GUIEntry e = GUIPass.Add("Toggle", position, content, S(style, s => s.toggle), true);
			if (GUIPass.Clicked(e)) { value = !value; GUIPass.changed = true; }
			e.Value = value ? "on" : "off";
			return value;
		}

		// ---- sliders ----

		public static float HorizontalSlider (Rect position, float value, float leftValue, float rightValue) {
			return HorizontalSlider(position, value, leftValue, rightValue, skin.horizontalSlider, skin.horizontalSliderThumb);
		}
		/// <summary>While pressed (and in the frame of release) the value follows the touch's x across the rect.</summary>
		public static float HorizontalSlider (Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) {
			GUIEntry e = GUIPass.Add("HorizontalSlider", position, null, slider, true);
			if (GUIPass.Dragging(e) && e.Rect.width > 0) {
				float t = Mathf.Clamp01((GUIPass.mouse.x - e.Rect.x) / e.Rect.width);
				value = SetSlider(value, leftValue + (rightValue - leftValue) * t);
			}
			e.Value = value.ToString("0.###", CultureInfo.InvariantCulture);
			return value;
		}
		public static float VerticalSlider (Rect position, float value, float topValue, float bottomValue) {
			return VerticalSlider(position, value, topValue, bottomValue, skin.verticalSlider, skin.verticalSliderThumb);
		}
		/// <summary>While pressed the value follows the touch's y down the rect, from topValue to bottomValue.</summary>
		public static float VerticalSlider (Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb) {
			GUIEntry e = GUIPass.Add("VerticalSlider", position, null, slider, true);
			if (GUIPass.Dragging(e) && e.Rect.height > 0) {
				float t = Mathf.Clamp01((GUIPass.mouse.y - e.Rect.y) / e.Rect.height);
				value = SetSlider(value, topValue + (bottomValue - topValue) * t);
			}
			e.Value = value.ToString("0.###", CultureInfo.InvariantCulture);
			return value;
		}
		static float SetSlider (float old, float v) {
			if (v != old) GUIPass.changed = true;
			return v;
		}

		// ---- text fields ----

		public static string TextField (Rect position, string text) { return Field("TextField", position, text, -1, '\0', null); }
		public static string TextField (Rect position, string text, int maxLength) { return Field("TextField", position, text, maxLength, '\0', null); }
		public static string TextField (Rect position, string text, GUIStyle style) { return Field("TextField", position, text, -1, '\0', style); }
		public static string TextField (Rect position, string text, int maxLength, GUIStyle style) { return Field("TextField", position, text, maxLength, '\0', style); }
		public static string PasswordField (Rect position, string password, char maskChar) { return Field("PasswordField", position, password, -1, maskChar, null); }
		public static string PasswordField (Rect position, string password, char maskChar, int maxLength) { return Field("PasswordField", position, password, maxLength, maskChar, null); }
		public static string PasswordField (Rect position, string password, char maskChar, GUIStyle style) { return Field("PasswordField", position, password, -1, maskChar, style); }
		public static string PasswordField (Rect position, string password, char maskChar, int maxLength, GUIStyle style) { return Field("PasswordField", position, password, maxLength, maskChar, style); }

		/// <summary>A tap focuses the field; while focused it takes the text typed this frame ('\b' erases one character).</summary>
		static string Field (string kind, Rect position, string text, int maxLength, char mask, GUIStyle style) {
			text = text ?? "";
			GUIEntry e = GUIPass.Add(kind, position, null, S(style, s => s.textField), true);
			if (e.Focused && e.Enabled && Input.inputString.Length > 0) {
				StringBuilder sb = new StringBuilder(text);
				foreach (char ch in Input.inputString) {
					if (ch == '\b') { if (sb.Length > 0) sb.Length--; }
					else if (ch == '\n' || ch == '\r') continue;
					else if (maxLength < 0 || sb.Length < maxLength) sb.Append(ch);
				}
				if (sb.ToString() != text) { text = sb.ToString(); GUIPass.changed = true; }
			}
			string shown = kind == "PasswordField" ? new string(mask, text.Length) : text;
			e.Text = shown;
			return text;
		}

		// ---- groups and focus ----

		public static void BeginGroup (Rect position) { BeginGroup(position, GUIContent.none, GUIStyle.none); }
		public static void BeginGroup (Rect position, string text) { BeginGroup(position, GUIContent.Of(text), GUIStyle.none); }
		public static void BeginGroup (Rect position, Texture image) { BeginGroup(position, GUIContent.Of(image), GUIStyle.none); }
		public static void BeginGroup (Rect position, GUIContent content) { BeginGroup(position, content, GUIStyle.none); }
		public static void BeginGroup (Rect position, GUIStyle style) { BeginGroup(position, GUIContent.none, style); }
		public static void BeginGroup (Rect position, string text, GUIStyle style) { BeginGroup(position, GUIContent.Of(text), style); }
		public static void BeginGroup (Rect position, Texture image, GUIStyle style) { BeginGroup(position, GUIContent.Of(image), style); }
		/// <summary>Later rectangles are relative to this one's top-left until EndGroup.</summary>
		public static void BeginGroup (Rect position, GUIContent content, GUIStyle style) {
			GUIPass.Require();
			bool shows = content != null && (!string.IsNullOrEmpty(content.text) || content.image != null)
				|| style != null && style.normal.background != null;
			if (shows) GUIPass.Add("Group", position, content, style, false);
			GUIPass.groups.Push(new Rect(GUIPass.offset.x, GUIPass.offset.y, position.width, position.height));
			GUIPass.offset += position.position;
		}
		public static void EndGroup () {
			GUIPass.Require();
			if (GUIPass.groups.Count == 0) { Debug.LogError("GUI Error: You are popping more GUIClips than you are pushing. Make sure they are balanced."); return; }
			Rect r = GUIPass.groups.Pop();
			GUIPass.offset = r.position;
		}

		/// <summary>Names the next control (for FocusControl and GetNameOfFocusedControl).</summary>
		public static void SetNextControlName (string name) { GUIPass.Sync(); GUIPass.nextName = name; }
		public static void FocusControl (string name) { GUIPass.Focus(name); }
		public static string GetNameOfFocusedControl () { GUIPass.Sync(); return GUIPass.focusName ?? ""; }
	}

	public static class GUIUtility
	{
		/// <summary>Rotates the GUI matrix by angle degrees around a point (in the current group's coordinates).</summary>
		public static void RotateAroundPivot (float angle, Vector2 pivotPoint) {
			Vector3 p = new Vector3(pivotPoint.x + GUIPass.OffsetNow.x, pivotPoint.y + GUIPass.OffsetNow.y, 0f);
			Matrix4x4 m = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one);
			GUI.matrix = m * GUI.matrix;
		}
		/// <summary>Scales the GUI matrix around a point (in the current group's coordinates).</summary>
		public static void ScaleAroundPivot (Vector2 scale, Vector2 pivotPoint) {
			Vector3 p = new Vector3(pivotPoint.x + GUIPass.OffsetNow.x, pivotPoint.y + GUIPass.OffsetNow.y, 0f);
			Matrix4x4 m = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one);
			GUI.matrix = m * GUI.matrix;
		}
	}
}
