// Stand-in for the UIToolkit plug-in: UIText (a bitmap font drawn by a UIToolkit), UITextInstance (a piece of text in that font) and the text alignment and wrap enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public enum UITextAlignMode
{
	Left, Center, Right
}

public enum UITextVerticalAlignMode
{
	Top, Middle, Bottom
}

/// <summary>None keeps each line whole; every other mode breaks lines between words to fit
/// lineWrapWidth, and SpaceOrUnderscoreWrap also after an underscore.</summary>
public enum UITextLineWrapMode
{
	None, MinimumLength, SpaceOrUnderscoreWrap
}

/// <summary>Glyph advances and line height of a bitmap font, in pixels at text scale 1.</summary>
internal sealed class UIFont
{
	static readonly Dictionary<string, UIFont> loaded = new Dictionary<string, UIFont>();

	public readonly string name;
	public float lineHeight;
	readonly Dictionary<char, float> advances = new Dictionary<char, float>();
	float defaultAdvance;

	UIFont (string name) { this.name = name; }

	/// <summary>Reads the BMFont description "name" (text format) from Resources; without one the font
	/// is set at 32 pixels with the advance widths of Arial, the metrics Arimo shares.</summary>
	public static UIFont Get (string name) {
		if (loaded.TryGetValue(name, out UIFont f)) return f;
		f = new UIFont(name);
		TextAsset config = Resources.Load(name, typeof(TextAsset)) as TextAsset;
		if (config == null || !f.Parse(config.text)) f.UseArialMetrics(32f);
		loaded[name] = f;
		return f;
	}

	bool Parse (string text) {
		foreach (string raw in text.Split('\n')) {
			string line = raw.Trim();
			if (line.StartsWith("common ")) lineHeight = Field(line, "lineHeight");
			else if (line.StartsWith("char ")) advances[(char)(int)Field(line, "id")] = Field(line, "xadvance");
		}
		if (lineHeight <= 0f || advances.Count == 0) { advances.Clear(); return false; }
		defaultAdvance = advances.TryGetValue(' ', out float space) ? space * 2f : lineHeight / 2f;
		return true;
	}

	static float Field (string line, string key) {
		foreach (string part in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
			int eq = part.IndexOf('=');
			if (eq > 0 && part.Substring(0, eq) == key)
				return float.TryParse(part.Substring(eq + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f;
		}
		return 0f;
	}

	// Advance widths of Arial for ' ' .. '~', in thousandths of the font size.
	static readonly int[] arial = {
		278, 278, 355, 556, 556, 889, 667, 191, 333, 333, 389, 584, 278, 333, 278, 278,
		556, 556, 556, 556, 556, 556, 556, 556, 556, 556, 278, 278, 584, 584, 584, 556,
		1015, 667, 667, 722, 722, 667, 611, 778, 722, 278, 500, 667, 556, 833, 722, 778,
		667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 278, 278, 278, 469, 556,
		333, 556, 556, 500, 556, 556, 278, 556, 556, 222, 222, 500, 222, 833, 556, 556,
		556, 556, 333, 500, 278, 556, 500, 722, 500, 500, 500, 334, 260, 334, 584
	};

	void UseArialMetrics (float size) {
		lineHeight = (float)Math.Round(size * 1.15f);
		for (int i = 0; i < arial.Length; i++) advances[(char)(' ' + i)] = arial[i] * size / 1000f;
		defaultAdvance = 556 * size / 1000f;
	}

	public float Advance (char c) {
		if (advances.TryGetValue(c, out float a)) return a;
		// Accented letters take the width of their base letter.
		string plain = c.ToString().Normalize(System.Text.NormalizationForm.FormD);
		if (plain.Length > 0 && plain[0] != c && advances.TryGetValue(plain[0], out a)) return a;
		return defaultAdvance;
	}

	public float Measure (string s) {
		float w = 0f;
		foreach (char c in s) w += Advance(c);
		return w;
	}
}

public class UIText
{
	internal readonly UIToolkit manager;
	internal readonly UIFont font;
	internal readonly string textureFilename;

	public UITextLineWrapMode wrapMode = UITextLineWrapMode.None;
	/// <summary>Width in pixels at which lines break (0: no limit).</summary>
	public float lineWrapWidth;
	/// <summary>Alignment given to the text instances added after it is set.</summary>
	public UITextAlignMode alignMode = UITextAlignMode.Left;
	public UITextVerticalAlignMode verticalAlignMode = UITextVerticalAlignMode.Top;

	public UIText (UIToolkit manager, string fontFilename, string textureFilename) {
		this.manager = manager;
		this.textureFilename = textureFilename;
		font = UIFont.Get(fontFilename);
	}

	public UITextInstance addTextInstance (string text, float xPos, float yPos) {
		return addTextInstance(text, xPos, yPos, 1f, 1, Color.white, alignMode, verticalAlignMode);
	}
	public UITextInstance addTextInstance (string text, float xPos, float yPos, float scale) {
		return addTextInstance(text, xPos, yPos, scale, 1, Color.white, alignMode, verticalAlignMode);
	}
	public UITextInstance addTextInstance (string text, float xPos, float yPos, float scale, int depth) {
		return addTextInstance(text, xPos, yPos, scale, depth, Color.white, alignMode, verticalAlignMode);
	}
	public UITextInstance addTextInstance (string text, float xPos, float yPos, float scale, int depth, Color color,
		UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode) {
		UITextInstance t = new UITextInstance(this, text, scale, color, alignMode, verticalAlignMode);
		t.position = new Vector3(xPos, -yPos, depth);
		manager.Register(t);
		return t;
	}

	/// <summary>Breaks the text into drawn lines: at each newline and, when wrapping, between words.</summary>
	internal List<string> Lines (string text, float textScale) {
		List<string> lines = new List<string>();
		foreach (string paragraph in (text ?? "").Replace("\r", "").Split('\n')) {
			if (wrapMode == UITextLineWrapMode.None || lineWrapWidth <= 0f || textScale <= 0f) { lines.Add(paragraph); continue; }
			float limit = lineWrapWidth / textScale;
			string line = "";
			foreach (string word in Words(paragraph)) {
				string candidate = line + word;
				if (line.Length > 0 && font.Measure(candidate.TrimEnd()) > limit) {
					lines.Add(line.TrimEnd());
					line = word.TrimStart(' ');
				} else {
					line = candidate;
				}
			}
			lines.Add(line.TrimEnd());
		}
		return lines;
	}

	/// <summary>Pieces that stay together on a line, each with the break character that ends it.</summary>
	IEnumerable<string> Words (string paragraph) {
		int start = 0;
		for (int i = 0; i < paragraph.Length; i++) {
			char c = paragraph[i];
			if (c == ' ' || (c == '_' && wrapMode == UITextLineWrapMode.SpaceOrUnderscoreWrap)) {
				yield return paragraph.Substring(start, i + 1 - start);
				start = i + 1;
			}
		}
		if (start < paragraph.Length) yield return paragraph.Substring(start);
	}
}

/// <summary>A piece of text placed at its origin: the origin is on the left edge, the centre or the
/// right edge by alignMode, and on the top, middle or bottom by verticalAlignMode.</summary>
public class UITextInstance : UIObject
{
	readonly UIText parentText;
	string content;
	float fontScale;
	Color tint;

	public UITextAlignMode alignMode;
	public UITextVerticalAlignMode verticalAlignMode;

	internal UITextInstance (UIText parentText, string text, float scale, Color color,
		UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode) {
		this.parentText = parentText;
		content = text ?? "";
		fontScale = scale;
		tint = color;
		this.alignMode = alignMode;
		this.verticalAlignMode = verticalAlignMode;
	}

	internal override UIToolkit Manager { get { return parentText.manager; } }

	public string text {
		get { return content; }
		set { content = value ?? ""; }
	}

	/// <summary>The size of the glyphs: 1 draws the font at its own pixel size.</summary>
	public float textScale {
		get { return fontScale; }
		set { fontScale = value; SizeChanged(); }
	}

	public override Color color { get { return tint; } set { tint = value; } }
	internal override float alpha { get { return tint.a; } set { tint.a = value; } }

	internal List<string> Lines { get { return parentText.Lines(content, fontScale); } }

	internal override Box LocalBox {
		get {
			List<string> lines = Lines;
			float w = 0f;
			foreach (string l in lines) w = Math.Max(w, parentText.font.Measure(l));
			w *= fontScale;
			float h = lines.Count * parentText.font.lineHeight * fontScale;
			float left = alignMode == UITextAlignMode.Center ? -w / 2f : alignMode == UITextAlignMode.Right ? -w : 0f;
			float top = verticalAlignMode == UITextVerticalAlignMode.Middle ? h / 2f : verticalAlignMode == UITextVerticalAlignMode.Bottom ? h : 0f;
			return new Box(left, top, w, h);
		}
	}
}
