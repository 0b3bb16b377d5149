// The start: prints the screen as text for the `show` command.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class ScreenText
	{
		/// <summary>
		/// Builds one text snapshot: a header with the scene and game time, then a line for each
		/// recorded GUI entry, visible sprite-UI element, UI entry, shown 3D text and camera,
		/// closed by "==".
		/// </summary>
		public static string Show () {
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("== screen: " + Engine.CurrentScene + " at " + Time.time.ToString("0.00") + " s ==");
			foreach (GUIEntry e in GUIRecord.Entries) sb.AppendLine("gui " + e);
			foreach (UIElementInfo e in UIToolkit.VisibleElements()) sb.AppendLine("sprite-ui " + e);
			foreach (UIEntry e in UIRecord.List()) sb.AppendLine("ui " + e);
			foreach (TextMesh t in TextMesh.All()) {
				// 3D text is skipped when ShownBy returns null or the text is blank, and newlines
				// are escaped so each entry stays on one line.
				if (t.ShownBy(out Vector3 p) == null || string.IsNullOrWhiteSpace(t.text)) continue;
				sb.AppendLine("text3d \"" + t.text.Replace("\n", "\\n") + "\" at " + p.x.ToString("0") + "," + (Screen.height - p.y).ToString("0"));
			}
			// The views drawn now (lowest depth first): where each sits on the screen and where it looks.
			foreach (Camera c in Camera.allCameras) {
				Rect r = c.pixelRect;
				Vector3 e = c.transform.eulerAngles;
				// The pixel rect's y is turned into a top edge: on a 600-pixel screen, a rect at y
				// 0 with height 200 prints at 400. A pitch above 180 prints as negative, so 350
				// shows as -10.
				sb.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "camera {0} at {1:0},{2:0} size {3:0}x{4:0} fov {5:0} heading {6:0} pitch {7:0} local {8:0.#},{9:0.#},{10:0.#}",
					c.name, r.x, Screen.height - r.y - r.height, r.width, r.height, c.fieldOfView, Mathf.RoundToInt(e.y) % 360, Mathf.RoundToInt(e.x > 180f ? e.x - 360f : e.x),
					Tenths(c.transform.localPosition.x), Tenths(c.transform.localPosition.y), Tenths(c.transform.localPosition.z)));
			}
			sb.AppendLine("==");
			return sb.ToString();
		}

		/// <summary>
		/// Rounds to tenths; adding 0f turns -0 into 0, so -0.04 prints as 0 and not as -0.
		/// </summary>
		static float Tenths (float v) { return Mathf.Round(v * 10f) / 10f + 0f; }
	}
}
