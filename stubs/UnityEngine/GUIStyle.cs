// Stand-in for the Unity engine: IMGUI looks (GUIStyle, GUIStyleState, GUISkin, GUIContent, RectOffset, Font and their enums); sizes are estimated from character counts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextClipping { Overflow, Clip }
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

	/// <summary>A font asset: only its name and size matter here.</summary>
	public class Font : Object
	{
		public Font () {}
		public Font (string name) { this.name = name; }
		public int fontSize { get; set; }
		/// <summary>
		/// Always true in this stub, whatever the font; in Unity only fonts imported as dynamic
		/// report true.
		/// </summary>
		public bool dynamic { get { return true; } }
	}

	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset () {}
		public RectOffset (int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
		public Rect Add (Rect r) { return new Rect(r.x - left, r.y - top, r.width + horizontal, r.height + vertical); }
		public Rect Remove (Rect r) { return new Rect(r.x + left, r.y + top, r.width - horizontal, r.height - vertical); }
		internal RectOffset Copy () { return new RectOffset(left, right, top, bottom); }
		public override string ToString () { return "RectOffset (l:" + left + " r:" + right + " t:" + top + " b:" + bottom + ")"; }
	}

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
		internal GUIStyleState Copy () { return new GUIStyleState { background = background, textColor = textColor }; }
	}

	[Serializable]
	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent () {}
		public GUIContent (string text) { this.text = text ?? ""; }
		public GUIContent (Texture image) { this.image = image; }
		public GUIContent (string text, Texture image) { this.text = text ?? ""; this.image = image; }
		public GUIContent (string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
		public GUIContent (Texture image, string tooltip) { this.image = image; this.tooltip = tooltip ?? ""; }
		public GUIContent (string text, Texture image, string tooltip) { this.text = text ?? ""; this.image = image; this.tooltip = tooltip ?? ""; }
		public GUIContent (GUIContent src) { if (src != null) { text = src.text; image = src.image; tooltip = src.tooltip; } }

		/// <summary>
		/// Builds a new empty GUIContent on every read in this stub, whereas Unity keeps one shared
		/// static instance.
		/// </summary>
		public static GUIContent none { get { return new GUIContent(""); } }
		internal static GUIContent Of (string text) { return new GUIContent(text); }
		internal static GUIContent Of (Texture image) { return new GUIContent(image); }
	}

	[Serializable]
	public class GUIStyle
	{
		/// <summary>Pixel size used when fontSize is 0 (the font's default).</summary>
		internal const int DefaultFontSize = 13;

		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public GUIStyleState onHover = new GUIStyleState();
		public GUIStyleState onActive = new GUIStyleState();
		public GUIStyleState onFocused = new GUIStyleState();
		public RectOffset border = new RectOffset();
		public RectOffset padding = new RectOffset();
		public RectOffset margin = new RectOffset();
		public RectOffset overflow = new RectOffset();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText = true;
		public TextClipping clipping;
		public ImagePosition imagePosition;
		public Vector2 contentOffset;
		public float fixedWidth, fixedHeight;
		public bool stretchWidth = true, stretchHeight;

		public GUIStyle () {}
		public GUIStyle (GUIStyle other) {
			if (other == null) return;
			name = other.name;
			normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy(); focused = other.focused.Copy();
			onNormal = other.onNormal.Copy(); onHover = other.onHover.Copy(); onActive = other.onActive.Copy(); onFocused = other.onFocused.Copy();
			border = other.border.Copy(); padding = other.padding.Copy(); margin = other.margin.Copy(); overflow = other.overflow.Copy();
			font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
			wordWrap = other.wordWrap; richText = other.richText; clipping = other.clipping; imagePosition = other.imagePosition;
			contentOffset = other.contentOffset; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
		}

		static readonly GUIStyle noneStyle = new GUIStyle { name = "none" };
		public static GUIStyle none { get { return noneStyle; } }

		/// <summary>The pixel size text is drawn at.</summary>
		internal int PixelSize { get { return fontSize > 0 ? fontSize : font != null && font.fontSize > 0 ? font.fontSize : DefaultFontSize; } }
		/// <summary>
		/// Estimated as 1.15 times the pixel size, rounded, in this stub; Unity takes the line
		/// height from the font's own metrics.
		/// </summary>
		public float lineHeight { get { return Mathf.Round(PixelSize * 1.15f); } }
		/// <summary>Average character width: about half the font size (bold a little wider).</summary>
		float CharWidth { get { return PixelSize * ((fontStyle == FontStyle.Bold || fontStyle == FontStyle.BoldAndItalic) ? 0.6f : 0.55f); } }

		static string Plain (string text, bool rich) {
			if (string.IsNullOrEmpty(text) || !rich || text.IndexOf('<') < 0) return text ?? "";
			// Drops rich-text tags such as <b>, </color>, <size=20>.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			int i = 0;
			while (i < text.Length) {
				if (text[i] == '<') {
					int end = text.IndexOf('>', i);
					string tag = end > i ? text.Substring(i + 1, end - i - 1).TrimStart('/') : "";
					if (end > i && (tag.StartsWith("b") || tag.StartsWith("i") || tag.StartsWith("color") || tag.StartsWith("size"))) { i = end + 1; continue; }
				}
				sb.Append(text[i]);
				i++;
			}
			return sb.ToString();
		}

		float TextWidth (string line) { return line.Length * CharWidth; }

		/// <summary>
		/// Estimates size from character count times an average character width in this stub,
		/// unlike Unity, which measures the font's glyphs; for example, 10 plain characters at size
		/// 13 give 10 × 7.15 = 71.5 pixels before padding and rounding up.
		/// </summary>
		public Vector2 CalcSize (GUIContent content) {
			string text = Plain(content != null ? content.text : "", richText);
			float w = 0, h = 0;
			if (!string.IsNullOrEmpty(text) && imagePosition != ImagePosition.ImageOnly) {
				string[] lines = text.Split('\n');
				foreach (string l in lines) w = Mathf.Max(w, TextWidth(l));
				h = lines.Length * lineHeight;
			}
			if (content != null && content.image != null && imagePosition != ImagePosition.TextOnly) {
				if (imagePosition == ImagePosition.ImageAbove) { w = Mathf.Max(w, content.image.width); h += content.image.height; }
				else { w += content.image.width; h = Mathf.Max(h, content.image.height); }
			}
			w += padding.horizontal;
			h += padding.vertical;
			if (fixedWidth > 0) w = fixedWidth;
			if (fixedHeight > 0) h = fixedHeight;
			return new Vector2(Mathf.Ceil(w), Mathf.Ceil(h));
		}

		/// <summary>Lines needed for the text at this width (word wrap on).</summary>
		internal int LineCount (string text, float width) {
			text = Plain(text, richText);
			if (string.IsNullOrEmpty(text)) return 0;
			int perLine = Math.Max(1, (int)((width - padding.horizontal) / CharWidth));
			int count = 0;
			foreach (string para in text.Split('\n')) {
				if (!wordWrap) { count++; continue; }
				int len = 0, lines = 1;
				foreach (string word in para.Split(' ')) {
					int need = len == 0 ? word.Length : len + 1 + word.Length;
					if (need <= perLine) { len = need; continue; }
					if (len > 0) lines++;
					len = word.Length;
					while (len > perLine) { lines++; len -= perLine; }
				}
				count += lines;
			}
			return count;
		}

		/// <summary>
		/// Wraps by counting characters per line from the average width in this stub, not by
		/// measuring glyphs as Unity does.
		/// </summary>
		public float CalcHeight (GUIContent content, float width) {
			if (fixedHeight > 0) return fixedHeight;
			float h = LineCount(content != null ? content.text : "", width) * lineHeight;
			if (content != null && content.image != null && imagePosition != ImagePosition.TextOnly)
				h = imagePosition == ImagePosition.ImageAbove ? h + content.image.height : Mathf.Max(h, content.image.height);
			return Mathf.Ceil(h + padding.vertical);
		}

		public void CalcMinMaxWidth (GUIContent content, out float minWidth, out float maxWidth) {
			maxWidth = CalcSize(content).x;
			minWidth = wordWrap ? Mathf.Min(maxWidth, 4 * CharWidth + padding.horizontal) : maxWidth;
		}

		public override string ToString () { return "GUIStyle '" + name + "'"; }
	}

	/// <summary>A set of GUIStyles; GUI.skin set to null gives the built-in one.</summary>
	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle textArea = new GUIStyle { name = "textarea" };
		public GUIStyle window = new GUIStyle { name = "window" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
		public GUIStyle horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
		public GUIStyle verticalSlider = new GUIStyle { name = "verticalslider" };
		public GUIStyle verticalSliderThumb = new GUIStyle { name = "verticalsliderthumb" };
		public GUIStyle scrollView = new GUIStyle { name = "scrollview" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUISkin () { name = "GUISkin"; }

		/// <summary>The built-in look: centred buttons, wrapping labels, light text.</summary>
		internal static GUISkin CreateBuiltin () {
			// Sets only colours, offsets and layout flags in this stub; no style gets a background
			// texture, unlike Unity's built-in skin.
			GUISkin s = new GUISkin { name = "GameSkin" };
			Color light = new Color(0.9f, 0.9f, 0.9f, 1f);
			foreach (GUIStyle st in s.Builtin()) {
				st.normal.textColor = st.hover.textColor = st.active.textColor = st.focused.textColor = light;
				st.margin = new RectOffset(4, 4, 4, 4);
				st.padding = new RectOffset(6, 6, 3, 3);
			}
			s.label.wordWrap = true;
			s.label.padding = new RectOffset(2, 2, 2, 2);
			s.button.alignment = TextAnchor.MiddleCenter;
			s.box.alignment = TextAnchor.UpperCenter;
			s.box.wordWrap = true;
			s.toggle.padding = new RectOffset(15, 0, 3, 0);
			s.textField.clipping = TextClipping.Clip;
			s.textArea.wordWrap = true;
			s.window.alignment = TextAnchor.UpperCenter;
			s.horizontalSlider.fixedHeight = 12; s.horizontalSlider.padding = new RectOffset(0, 0, 0, 0);
			s.horizontalSliderThumb.fixedWidth = 10; s.horizontalSliderThumb.fixedHeight = 12;
			s.verticalSlider.fixedWidth = 12; s.verticalSlider.stretchWidth = false; s.verticalSlider.padding = new RectOffset(0, 0, 0, 0);
			s.verticalSliderThumb.fixedWidth = 12; s.verticalSliderThumb.fixedHeight = 10;
			return s;
		}

		/// <summary>
		/// Lists only these twelve styles, so FindStyle misses Unity built-ins such as the
		/// scrollbar styles, which Unity's skin has and finds by name.
		/// </summary>
		IEnumerable<GUIStyle> Builtin () {
			return new[] { box, button, toggle, label, textField, textArea, window, horizontalSlider, horizontalSliderThumb,
				verticalSlider, verticalSliderThumb, scrollView };
		}

		/// <summary>The style with this name (built-in names or a custom style), or null.</summary>
		public GUIStyle FindStyle (string styleName) {
			if (styleName == null) return null;
			foreach (GUIStyle st in Builtin()) if (st != null && string.Equals(st.name, styleName, StringComparison.OrdinalIgnoreCase)) return st;
			if (customStyles != null)
				foreach (GUIStyle st in customStyles) if (st != null && string.Equals(st.name, styleName, StringComparison.OrdinalIgnoreCase)) return st;
			return null;
		}

		public GUIStyle GetStyle (string styleName) {
			GUIStyle st = FindStyle(styleName);
			if (st != null) return st;
			Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "' " + (Event.current != null ? Event.current.type.ToString() : "<called outside OnGUI>"));
			return GUIStyle.none;
		}
	}
}
