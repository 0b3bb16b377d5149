// Stand-in for the UIToolkit plug-in: UIToolkit, the sprite manager of one texture atlas (adds sprites, takes touches for its buttons), and the list of what is on screen for the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>One visible sprite, button, progress bar or text, as the host prints it.</summary>
public struct UIElementInfo
{
	/// <summary>"sprite", "button", "bar" or "text".</summary>
	public string kind;
	/// <summary>The atlas frame shown, or the text (lines joined by '\n').</summary>
	public string name;
	/// <summary>Screen pixels, y measured from the top.</summary>
	public Rect frame;
	public Color color;
	public float depth;
	/// <summary>Rotation about the screen axis, in degrees.</summary>
	public float rotation;
	/// <summary>A button held down by a touch.</summary>
	public bool pressed;
	public bool disabled;
	/// <summary>The fill of a progress bar, 0..1.</summary>
	public float value;

	public override string ToString () {
		CultureInfo ci = CultureInfo.InvariantCulture;
		string label = kind == "text" ? "\"" + name.Replace("\n", "\\n") + "\"" : name;
		string s = string.Format(ci, "{0} {1} at {2:0},{3:0} size {4:0}x{5:0}", kind, label, frame.x, frame.y, frame.width, frame.height);
		if (kind == "bar") s += string.Format(ci, " value {0:0.##}", value);
		if (pressed) s += " pressed";
		if (disabled) s += " disabled";
		if (color.a < 0.995f) s += string.Format(ci, " alpha {0:0.##}", color.a);
		if (Math.Abs(rotation) > 0.5f) s += string.Format(ci, " rotated {0:0}", rotation);
		return s;
	}
}

public class UIToolkit : MonoBehaviour
{
	static readonly List<UIToolkit> toolkits = new List<UIToolkit>();
	static readonly List<UIScrollableHorizontalLayout> scrollViews = new List<UIScrollableHorizontalLayout>();

	/// <summary>Pixel sizes of atlas frames by file name; the stand-in ships no atlas, so the host may fill it.</summary>
	public static readonly Dictionary<string, Vector2> frameSizes = new Dictionary<string, Vector2>();
	/// <summary>The size of a frame that frameSizes does not name (a blank placeholder).</summary>
	public static Vector2 missingFrameSize = new Vector2(64f, 64f);
	/// <summary>How far (pixels) a touch on a scrolling layout must move across before it scrolls.</summary>
	const float ScrollSlop = 10f;

	readonly List<UIObject> elements = new List<UIObject>();
	bool enlisted;

	void Awake () { Enlist(); }
	void OnDestroy () { toolkits.Remove(this); }

	void Enlist () {
		PluginClock.Ensure();
		if (!toolkits.Contains(this)) toolkits.Add(this);
		enlisted = true;
	}

	internal void Register (UIObject element) {
		if (!enlisted) Enlist();
		elements.Add(element);
	}

	/// <summary>Drops every toolkit, scrolling layout and touch: the engine was reset.</summary>
	internal static void Forget () {
		toolkits.Clear();
		scrollViews.Clear();
		tracks.Clear();
	}

	internal static void Register (UIScrollableHorizontalLayout view) { scrollViews.Add(view); }

	/// <summary>Its sprites are drawn only while the toolkit's object is alive and active.</summary>
	internal bool Showing { get { return this != null && gameObject.activeInHierarchy; } }

	internal static Vector2 FrameSize (string filename) {
		return filename != null && frameSizes.TryGetValue(filename, out Vector2 size) ? size : missingFrameSize;
	}

	public UISprite addSprite (string filename, int xPos, int yPos) { return addSprite(filename, xPos, yPos, 1); }
	public UISprite addSprite (string filename, int xPos, int yPos, int depth) {
		return new UISprite(this, filename, xPos, yPos, depth);
	}

	public UIUVRect uvRectForFilename (string filename) { return new UIUVRect(filename); }

	// ---- what is on screen ----

	static IEnumerable<UIToolkit> Live () {
		toolkits.RemoveAll(t => t == null);
		return toolkits.ToArray();
	}

	/// <summary>Every sprite, button, progress bar and text drawn now: not hidden, not fully transparent,
	/// on an active toolkit, inside the view of any scrolling layout and at least partly on screen.
	/// Sorted top to bottom, then left to right.</summary>
	public static List<UIElementInfo> VisibleElements () {
		List<UIElementInfo> res = new List<UIElementInfo>();
		Rect screen = new Rect(0f, 0f, Screen.width, Screen.height);
		foreach (UIToolkit tk in Live()) {
			if (!tk.Showing) continue;
			foreach (UIObject e in tk.elements) {
				if (e.hidden || e.color.a <= 0.001f) continue;
				Rect frame = e.ScreenFrame;
				if (frame.width <= 0f || frame.height <= 0f || !frame.Overlaps(screen) || !e.Clip(ref frame)) continue;
				UIElementInfo info = new UIElementInfo {
					frame = frame, color = e.color, depth = e.position.z, rotation = e.eulerAngles.z
				};
				if (e is UITextInstance t) {
					if (string.IsNullOrWhiteSpace(t.text)) continue;
					info.kind = "text";
					info.name = string.Join("\n", t.Lines);
				} else if (e is UISprite s) {
					info.name = s.ShownFrame;
					info.kind = s is UIButton ? "button" : s is UIProgressBar ? "bar" : "sprite";
					if (s is UIButton b) { info.pressed = b.highlighted; info.disabled = b.disabled; }
					if (s is UIProgressBar p) info.value = p.value;
				} else continue;
				res.Add(info);
			}
		}
		res.Sort((a, b) => a.frame.y != b.frame.y ? a.frame.y.CompareTo(b.frame.y) : a.frame.x.CompareTo(b.frame.x));
		return res;
	}

	// ---- touches ----

	sealed class Track {
		public UIButton button;
		public UIScrollableHorizontalLayout view;
		public Vector2 start, last;
		public bool scrolling;
	}
	static readonly Dictionary<int, Track> tracks = new Dictionary<int, Track>();

	static bool Inside (UIObject o, Vector2 p) {
		Rect frame = o.TouchFrame;
		return o.Clip(ref frame) && frame.Contains(p);
	}

	/// <summary>The front-most (lowest depth) button under the point that takes touches.</summary>
	static UIButton ButtonAt (Vector2 p) {
		UIButton best = null;
		foreach (UIToolkit tk in Live()) {
			if (!tk.Showing) continue;
			foreach (UIObject e in tk.elements)
				if (e is UIButton b && b.TakesTouches && Inside(b, p) && (best == null || b.position.z <= best.position.z)) best = b;
		}
		return best;
	}

	static UIScrollableHorizontalLayout ViewAt (Vector2 p) {
		UIScrollableHorizontalLayout best = null;
		foreach (UIScrollableHorizontalLayout v in scrollViews.ToArray())
			if (v.TakesTouches && Inside(v, p) && (best == null || v.position.z <= best.position.z)) best = v;
		return best;
	}

	/// <summary>Reads this frame's touches: a touch beginning on a button presses it (onTouchDown); lifting
	/// it calls onTouchUpInside when still on the button, then onTouchUp. A touch dragged across a
	/// scrolling layout scrolls it and lets go of the button it began on.</summary>
	internal static void ProcessTouches () {
		scrollViews.RemoveAll(v => v.Orphaned);
		HashSet<int> seen = new HashSet<int>();
		int count = Input.touchCount;
		for (int i = 0; i < count; i++) {
			Touch touch = Input.GetTouch(i);
			seen.Add(touch.fingerId);
			Vector2 p = new Vector2(touch.position.x, Screen.height - touch.position.y);
			Track track;
			switch (touch.phase) {
			case TouchPhase.Began:
				if (tracks.TryGetValue(touch.fingerId, out track)) Release(track, false);
				track = new Track { button = ButtonAt(p), view = ViewAt(p), start = p, last = p };
				tracks[touch.fingerId] = track;
				if (track.button != null) track.button.TouchBegan();
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				if (!tracks.TryGetValue(touch.fingerId, out track)) break;
				if (track.view != null && !track.scrolling && Math.Abs(p.x - track.start.x) > ScrollSlop) {
					track.scrolling = true;
					Release(track, false);
				}
				if (track.scrolling) track.view.ScrollBy(p.x - track.last.x);
				else if (track.button != null) track.button.TouchMoved(track.button.TakesTouches && Inside(track.button, p));
				track.last = p;
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				if (!tracks.TryGetValue(touch.fingerId, out track)) break;
				tracks.Remove(touch.fingerId);
				Release(track, touch.phase == TouchPhase.Ended && track.button != null && track.button.TakesTouches && Inside(track.button, p));
				break;
			}
		}
		// A finger that vanished without an end phase lets go outside.
		foreach (int id in new List<int>(tracks.Keys))
			if (!seen.Contains(id)) { Release(tracks[id], false); tracks.Remove(id); }
	}

	static void Release (Track track, bool inside) {
		UIButton b = track.button;
		track.button = null;
		if (b != null) b.TouchEnded(inside);
	}
}
