// Stand-in for the Unity engine: the legacy GUIElement/GUIText components (screen text placed by the transform's viewport position), listed in GUIRecord.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect () { return new Rect(0, 0, 0, 0); }
		public bool HitTest (Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	/// <summary>Text on the screen at the transform's x, y in viewport units (0..1 from the bottom-left) plus pixelOffset.</summary>
	public class GUIText : GUIElement
	{
		public string text = "";
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public Vector2 pixelOffset;
		public int fontSize;
		public FontStyle fontStyle;
		public Font font;
		public Color color = Color.white;
		public float lineSpacing = 1f;
		public bool richText = true;

		/// <summary>Screen rectangle with the origin at the bottom-left (as Unity gives it).</summary>
		public override Rect GetScreenRect () {
			GUIStyle st = new GUIStyle { fontSize = fontSize, fontStyle = fontStyle, font = font, richText = richText };
			Vector2 size = st.CalcSize(new GUIContent(text));
			Vector3 p = transform.position;
			float x = p.x * Screen.width + pixelOffset.x, y = p.y * Screen.height + pixelOffset.y;
			int col = (int)anchor % 3, row = (int)anchor / 3;
			// Column 0 (left): the point is the text's left edge; row 0 (upper): its top edge (y is up here).
			float left = x - col * size.x * 0.5f;
			float bottom = y - (2 - row) * size.y * 0.5f;
			return new Rect(left, bottom, size.x, size.y);
		}

		/// <summary>The GUITexts shown now, as GUIRecord entries (back to front by transform z).</summary>
		internal static List<GUIEntry> Entries () {
			List<KeyValuePair<float, GUIEntry>> found = new List<KeyValuePair<float, GUIEntry>>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					if (!(c is GUIText t) || t.destroyed || !t.enabled || string.IsNullOrEmpty(t.text)) continue;
					Rect r = t.GetScreenRect();
					Rect gui = new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height);
					found.Add(new KeyValuePair<float, GUIEntry>(t.transform.position.z, new GUIEntry {
						Kind = "GUIText", Rect = gui, Text = t.text, Script = "GUIText", Object = go.name, Color = t.color,
					}));
				}
			}
			found.Sort((a, b) => a.Key.CompareTo(b.Key));
			List<GUIEntry> res = new List<GUIEntry>();
			foreach (var kv in found) res.Add(kv.Value);
			return res;
		}
	}
}
