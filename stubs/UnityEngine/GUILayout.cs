// Stand-in for the Unity engine: GUILayout, a simple one-pass layout (rows and columns from the area's top-left, each control its content size or its options' size) over GUI.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal enum Kind { Width, Height, MinWidth, MaxWidth, MinHeight, MaxHeight, ExpandWidth, ExpandHeight }
		internal readonly Kind kind;
		internal readonly float value;
		internal GUILayoutOption (Kind kind, float value) { this.kind = kind; this.value = value; }
	}

	public static class GUILayout
	{
		const float Spacing = 4f;
		const float DefaultSliderWidth = 50f;

		sealed class Group
		{
			public bool horizontal, area;
			public float x, y, cursor, width, height, avail;
			public GUILayoutOption[] options;

			public Rect Place (float w, float h) {
				Rect r;
				if (horizontal) { r = new Rect(x + cursor, y, w, h); cursor += w + Spacing; width = cursor - Spacing; height = Mathf.Max(height, h); }
				else { r = new Rect(x, y + cursor, w, h); cursor += h + Spacing; height = cursor - Spacing; width = Mathf.Max(width, w); }
				return r;
			}
			public Vector2 Next { get { return horizontal ? new Vector2(x + cursor, y) : new Vector2(x, y + cursor); } }
			/// <summary>Width left for a child at the cursor.</summary>
			public float Room { get { return horizontal ? Mathf.Max(0, avail - cursor) : avail; } }
		}

		static readonly Stack<Group> stack = new Stack<Group>();

		/// <summary>Called when another script's OnGUI starts.</summary>
		internal static void ResetScript () { stack.Clear(); }

		static Group Current {
			get {
				GUIPass.Require();
				if (stack.Count == 0) stack.Push(new Group { avail = GUIPass.AreaSize.x });
				return stack.Peek();
			}
		}

		/// <summary>The rectangle for the next control: its content size, changed by the options; stretched across a column when the style stretches.</summary>
		static Rect GetRect (GUIContent content, GUIStyle style, GUILayoutOption[] options, float defaultWidth = 0f) {
			Group g = Current;
			if (style == null) style = GUIStyle.none;
			Vector2 size = style.CalcSize(content);
			float w = size.x > 0 ? size.x : defaultWidth, h = size.y;
			bool fixedW = style.fixedWidth > 0, fixedH = style.fixedHeight > 0;
			bool? expand = null;
			float minW = 0, maxW = float.MaxValue, minH = 0, maxH = float.MaxValue;
			if (options != null)
				foreach (GUILayoutOption o in options) {
					if (o == null) continue;
					// ExpandHeight options match no case in this switch, so this stub never
					// stretches a control vertically. Unity lets that option stretch the control
					// to the height left in its group.
					switch (o.kind) {
						case GUILayoutOption.Kind.Width: w = o.value; fixedW = true; break;
						case GUILayoutOption.Kind.Height: h = o.value; fixedH = true; break;
						case GUILayoutOption.Kind.MinWidth: minW = o.value; break;
						case GUILayoutOption.Kind.MaxWidth: maxW = o.value; break;
						case GUILayoutOption.Kind.MinHeight: minH = o.value; break;
						case GUILayoutOption.Kind.MaxHeight: maxH = o.value; break;
						case GUILayoutOption.Kind.ExpandWidth: expand = o.value != 0; break;
					}
				}
			if (!fixedW) {
				bool stretch = expand ?? (style.stretchWidth && !g.horizontal);
				if (stretch) w = Mathf.Max(w, g.Room);
			}
			// The options' limits apply over the style's fixed sizes, as in Unity.
			w = Mathf.Min(Mathf.Max(w, minW), maxW);
			if (style.wordWrap && !fixedH && w < size.x) h = style.CalcHeight(content, w);
			h = Mathf.Min(Mathf.Max(h, minH), maxH);
			return g.Place(w, h);
		}

		// ---- options ----

		public static GUILayoutOption Width (float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
		public static GUILayoutOption Height (float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
		public static GUILayoutOption MinWidth (float minWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MinWidth, minWidth); }
		public static GUILayoutOption MaxWidth (float maxWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MaxWidth, maxWidth); }
		public static GUILayoutOption MinHeight (float minHeight) { return new GUILayoutOption(GUILayoutOption.Kind.MinHeight, minHeight); }
		public static GUILayoutOption MaxHeight (float maxHeight) { return new GUILayoutOption(GUILayoutOption.Kind.MaxHeight, maxHeight); }
		public static GUILayoutOption ExpandWidth (bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1 : 0); }
		public static GUILayoutOption ExpandHeight (bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandHeight, expand ? 1 : 0); }

		// ---- groups ----

		public static void BeginHorizontal (params GUILayoutOption[] options) { Begin(true, options); }
		/// <summary>
		/// The style argument is ignored here, so no background is drawn and no padding is applied.
		/// Unity instead draws the style behind the row and lays the children out inside its
		/// padding.
		/// </summary>
		public static void BeginHorizontal (GUIStyle style, params GUILayoutOption[] options) { Begin(true, options); }
		public static void EndHorizontal () { End(true); }
		public static void BeginVertical (params GUILayoutOption[] options) { Begin(false, options); }
		/// <summary>
		/// As with BeginHorizontal, the style is dropped in this stub. Unity draws it behind the
		/// column and honours its padding.
		/// </summary>
		public static void BeginVertical (GUIStyle style, params GUILayoutOption[] options) { Begin(false, options); }
		public static void EndVertical () { End(false); }

		static void Begin (bool horizontal, GUILayoutOption[] options) {
			Group parent = Current;
			Vector2 at = parent.Next;
			float room = parent.Room;
			if (options != null)
				foreach (GUILayoutOption o in options)
					if (o != null && o.kind == GUILayoutOption.Kind.Width) room = o.value;
			stack.Push(new Group { horizontal = horizontal, x = at.x, y = at.y, avail = room, options = options });
		}

		static void End (bool horizontal) {
			GUIPass.Require();
			if (stack.Count < 2 || stack.Peek().horizontal != horizontal || stack.Peek().area) {
				Debug.LogError("GUI Error: Invalid GUILayout state. Check that all layout groups are closed in the order they were opened.");
				if (stack.Count < 2 || stack.Peek().area) return;
			}
			Group g = stack.Pop();
			float w = g.width, h = g.height;
			// When a group closes, only its Width, Height, MinWidth and MinHeight options take
			// effect. This stub ignores MaxWidth, MaxHeight and both expand options given to a
			// group, while Unity applies them to the group's size.
			if (g.options != null)
				foreach (GUILayoutOption o in g.options) {
					if (o == null) continue;
					if (o.kind == GUILayoutOption.Kind.Width || o.kind == GUILayoutOption.Kind.MinWidth && w < o.value) w = o.value;
					if (o.kind == GUILayoutOption.Kind.Height || o.kind == GUILayoutOption.Kind.MinHeight && h < o.value) h = o.value;
				}
			stack.Peek().Place(w, h);
		}

		public static void BeginArea (Rect screenRect) { BeginArea(screenRect, GUIContent.none, GUIStyle.none); }
		public static void BeginArea (Rect screenRect, string text) { BeginArea(screenRect, new GUIContent(text), GUIStyle.none); }
		public static void BeginArea (Rect screenRect, GUIStyle style) { BeginArea(screenRect, GUIContent.none, style); }
		/// <summary>Lays the following controls out in this rectangle, from its top-left, until EndArea.</summary>
		public static void BeginArea (Rect screenRect, GUIContent content, GUIStyle style) {
			Group unused = Current;
			GUI.BeginGroup(screenRect, content, style);
			stack.Push(new Group { area = true, avail = screenRect.width });
		}
		public static void EndArea () {
			GUIPass.Require();
			if (stack.Count == 0 || !stack.Peek().area) { Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced."); return; }
			stack.Pop();
			GUI.EndGroup();
		}

		public static void Space (float pixels) {
			Group g = Current;
			g.cursor += pixels;
			if (g.horizontal) g.width = Mathf.Max(g.width, g.cursor); else g.height = Mathf.Max(g.height, g.cursor);
		}
		/// <summary>Takes no room here: the layout is made in one pass, so the space left over is unknown.</summary>
		public static void FlexibleSpace () { Group unused = Current; }

		// ---- controls ----

		public static void Label (string text, params GUILayoutOption[] options) { Label(new GUIContent(text), GUI.skin.label, options); }
		public static void Label (Texture image, params GUILayoutOption[] options) { Label(new GUIContent(image), GUI.skin.label, options); }
		public static void Label (GUIContent content, params GUILayoutOption[] options) { Label(content, GUI.skin.label, options); }
		public static void Label (string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }
		public static void Label (Texture image, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(image), style, options); }
		public static void Label (GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
			GUI.Label(GetRect(content, style, options), content, style);
		}

		public static void Box (string text, params GUILayoutOption[] options) { Box(new GUIContent(text), GUI.skin.box, options); }
		public static void Box (Texture image, params GUILayoutOption[] options) { Box(new GUIContent(image), GUI.skin.box, options); }
		public static void Box (GUIContent content, params GUILayoutOption[] options) { Box(content, GUI.skin.box, options); }
		public static void Box (string text, GUIStyle style, params GUILayoutOption[] options) { Box(new GUIContent(text), style, options); }
		public static void Box (Texture image, GUIStyle style, params GUILayoutOption[] options) { Box(new GUIContent(image), style, options); }
		public static void Box (GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
			GUI.Box(GetRect(content, style, options), content, style);
		}

		public static bool Button (string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), GUI.skin.button, options); }
		public static bool Button (Texture image, params GUILayoutOption[] options) { return Button(new GUIContent(image), GUI.skin.button, options); }
		public static bool Button (GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }
		public static bool Button (string text, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(text), style, options); }
		public static bool Button (Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(image), style, options); }
		public static bool Button (GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
			return GUI.Button(GetRect(content, style, options), content, style);
		}

		public static bool Toggle (bool value, string text, params GUILayoutOption[] options) { return Toggle(value, new GUIContent(text), GUI.skin.toggle, options); }
		public static bool Toggle (bool value, Texture image, params GUILayoutOption[] options) { return Toggle(value, new GUIContent(image), GUI.skin.toggle, options); }
		public static bool Toggle (bool value, GUIContent content, params GUILayoutOption[] options) { return Toggle(value, content, GUI.skin.toggle, options); }
		public static bool Toggle (bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return Toggle(value, new GUIContent(text), style, options); }
		public static bool Toggle (bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
			return GUI.Toggle(GetRect(content, style, options), value, content, style);
		}

		public static float HorizontalSlider (float value, float leftValue, float rightValue, params GUILayoutOption[] options) {
			return HorizontalSlider(value, leftValue, rightValue, GUI.skin.horizontalSlider, GUI.skin.horizontalSliderThumb, options);
		}
		public static float HorizontalSlider (float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) {
			Rect r = GetRect(GUIContent.none, slider, options, DefaultSliderWidth);
			return GUI.HorizontalSlider(r, value, leftValue, rightValue, slider, thumb);
		}
	}
}
