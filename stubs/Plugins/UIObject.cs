// Stand-in for the UIToolkit plug-in: UIObject, the base of its sprites, texts and containers (a 2D transform in UI space, anchored positioning, tweens).
using System;
using UnityEngine;

/// <summary>
/// UI space: x to the right and y up from the top-left corner of the screen, so a point 100 pixels down
/// has y = -100; z is the depth, lower z drawn in front. Positions and scales follow the parent UIObject
/// (rotation is kept as a value and not applied to frames).
/// </summary>
public class UIObject
{
	/// <summary>An object's box around its origin, in its own unscaled space: left and top edges (y up), size.</summary>
	internal struct Box
	{
		public float left, top, w, h;
		public Box (float left, float top, float w, float h) { this.left = left; this.top = top; this.w = w; this.h = h; }
	}

	Vector3 localPos;
	Vector3 localScl = Vector3.one;
	Vector3 euler;
	UIObject parentObj;
	bool hiddenFlag;
	bool refreshing;
	/// <summary>The last positionFrom*/pixelsFrom* call, applied again when the size or scale changes.</summary>
	internal Action anchor;
	internal bool updatesSuspended;

	public object userData;
	/// <summary>When true, a change of scale keeps the object where its last positionFrom* call put it.</summary>
	public bool autoRefreshPositionOnScaling = true;

	// ---- what subclasses supply ----

	internal virtual Box LocalBox { get { return new Box(0f, 0f, 0f, 0f); } }
	/// <summary>The part that is drawn (a progress bar draws less than its box).</summary>
	internal virtual Box DrawBox { get { return LocalBox; } }
	/// <summary>The toolkit that draws this object; null for containers and spacers.</summary>
	internal virtual UIToolkit Manager { get { return null; } }
	internal virtual float alpha { get { return 1f; } set {} }
	public virtual Color color { get { return Color.white; } set {} }
	public virtual bool hidden { get { return hiddenFlag; } set { hiddenFlag = value; } }

	// ---- transform ----

	public UIObject parentUIObject {
		get { return parentObj; }
		set {
			if (value == parentObj) return;
			for (UIObject p = value; p != null; p = p.parentObj)
				if (p == this) throw new ArgumentException("A UIObject cannot be its own ancestor.");
			Vector3 world = position;
			parentObj = value;
			SetWorld(world);
		}
	}

	public Vector3 localPosition {
		get { return localPos; }
		set { localPos = value; anchor = null; }
	}

	public Vector3 position {
		get {
			if (parentObj == null) return localPos;
			Vector3 pp = parentObj.position;
			Vector2 ps = parentObj.WorldScale;
			return new Vector3(pp.x + ps.x * localPos.x, pp.y + ps.y * localPos.y, pp.z + localPos.z);
		}
		set { SetWorld(value); anchor = null; }
	}

	void SetWorld (Vector3 world) {
		if (parentObj == null) { localPos = world; return; }
		Vector3 pp = parentObj.position;
		Vector2 ps = parentObj.WorldScale;
		localPos = new Vector3(
			ps.x != 0f ? (world.x - pp.x) / ps.x : localPos.x,
			ps.y != 0f ? (world.y - pp.y) / ps.y : localPos.y,
			world.z - pp.z);
	}

	/// <summary>The depth relative to the parent; lower is in front.</summary>
	public float zIndex {
		get { return localPos.z; }
		set { localPos.z = value; }
	}

	public Vector3 localScale {
		get { return localScl; }
		set {
			localScl = value;
			if (autoRefreshPositionOnScaling) RefreshAnchor();
		}
	}
	public Vector3 scale { get { return localScale; } set { localScale = value; } }

	public Vector3 eulerAngles { get { return euler; } set { euler = value; } }

	internal Vector2 WorldScale {
		get {
			Vector2 s = new Vector2(localScl.x, localScl.y);
			for (UIObject p = parentObj; p != null; p = p.parentObj) { s.x *= p.localScl.x; s.y *= p.localScl.y; }
			return s;
		}
	}

	/// <summary>Width and height with this object's own scale.</summary>
	public virtual float width { get { return LocalBox.w * Math.Abs(localScl.x); } }
	public virtual float height { get { return LocalBox.h * Math.Abs(localScl.y); } }

	/// <summary>The drawn frame in screen pixels, y measured from the top.</summary>
	internal Rect ScreenFrame { get { return FrameOf(DrawBox); } }
	internal Rect TouchFrame { get { return FrameOf(LocalBox); } }

	Rect FrameOf (Box b) {
		Vector3 wp = position;
		Vector2 ws = WorldScale;
		float x0 = wp.x + b.left * ws.x, x1 = x0 + b.w * ws.x;
		float y0 = wp.y + b.top * ws.y, y1 = y0 - b.h * ws.y;
		float left = Math.Min(x0, x1), top = Math.Max(y0, y1);
		return new Rect(left, -top, Math.Abs(x1 - x0), Math.Abs(y1 - y0));
	}

	/// <summary>Cuts the frame to the views of the scrolling layouts above; false when nothing is left.</summary>
	internal bool Clip (ref Rect frame) {
		for (UIObject p = parentObj; p != null; p = p.parentObj) {
			if (!(p is UIScrollableHorizontalLayout)) continue;
			Rect view = p.TouchFrame;
			float x0 = Math.Max(frame.xMin, view.xMin), x1 = Math.Min(frame.xMax, view.xMax);
			float y0 = Math.Max(frame.yMin, view.yMin), y1 = Math.Min(frame.yMax, view.yMax);
			if (x1 <= x0 || y1 <= y0) return false;
			frame = new Rect(x0, y0, x1 - x0, y1 - y0);
		}
		return true;
	}

	// ---- batching (layouts wait for endUpdates) ----

	public void beginUpdates () { updatesSuspended = true; }
	public void endUpdates () { updatesSuspended = false; UpdatesEnded(); }
	internal virtual void UpdatesEnded () {}

	// ---- positioning relative to the parent (or the screen), in fractions of its size ----

	internal void RefreshAnchor () {
		if (anchor == null || refreshing) return;
		refreshing = true;
		try { anchor(); } finally { refreshing = false; }
	}

	/// <summary>Called when the box changes size: the last positioning call is applied again.</summary>
	internal void SizeChanged () { RefreshAnchor(); }

	void Anchor (Action place) { anchor = place; place(); }

	Box ParentBox { get { return parentObj != null ? parentObj.LocalBox : new Box(0f, 0f, Screen.width, Screen.height); } }
	float ScaledW { get { return LocalBox.w * Math.Abs(localScl.x); } }
	float ScaledH { get { return LocalBox.h * Math.Abs(localScl.y); } }

	/// <summary>Moves the object so that its top-left corner is at (x, top) in the parent's space.</summary>
	internal void PlaceTopLeft (float x, float top) {
		Box b = LocalBox;
		localPos = new Vector3(x - b.left * Math.Abs(localScl.x), top - b.top * Math.Abs(localScl.y), localPos.z);
	}

	void PlaceFractions (float fromLeft, float fromTop, float alignX, float alignY) {
		// alignX/alignY: 0 = the object's left/top edge at the point, 0.5 = its centre, 1 = its right/bottom edge.
		Box p = ParentBox;
		float x = p.left + fromLeft * p.w - alignX * ScaledW;
		float top = p.top - fromTop * p.h + alignY * ScaledH;
		PlaceTopLeft(x, top);
	}

	public void positionFromTopLeft (float percentFromTop, float percentFromLeft) {
		Anchor(() => PlaceFractions(percentFromLeft, percentFromTop, 0f, 0f));
	}
	public void positionFromTopRight (float percentFromTop, float percentFromRight) {
		Anchor(() => PlaceFractions(1f - percentFromRight, percentFromTop, 1f, 0f));
	}
	public void positionFromBottomLeft (float percentFromBottom, float percentFromLeft) {
		Anchor(() => PlaceFractions(percentFromLeft, 1f - percentFromBottom, 0f, 1f));
	}
	public void positionFromBottomRight (float percentFromBottom, float percentFromRight) {
		Anchor(() => PlaceFractions(1f - percentFromRight, 1f - percentFromBottom, 1f, 1f));
	}
	/// <summary>Top edge at the given fraction from the top, centred across (moved right by percentFromLeft).</summary>
	public void positionFromTop (float percentFromTop) { positionFromTop(percentFromTop, 0f); }
	public void positionFromTop (float percentFromTop, float percentFromLeft) {
		Anchor(() => PlaceFractions(0.5f + percentFromLeft, percentFromTop, 0.5f, 0f));
	}
	public void positionFromBottom (float percentFromBottom) {
		Anchor(() => PlaceFractions(0.5f, 1f - percentFromBottom, 0.5f, 1f));
	}
	public void positionFromLeft (float percentFromLeft) {
		Anchor(() => PlaceFractions(percentFromLeft, 0.5f, 0f, 0.5f));
	}
	public void positionFromRight (float percentFromRight) {
		Anchor(() => PlaceFractions(1f - percentFromRight, 0.5f, 1f, 0.5f));
	}
	/// <summary>Centre at the parent's centre, moved down by percentFromTop and right by percentFromLeft.</summary>
	public void positionFromCenter (float percentFromTop, float percentFromLeft) {
		Anchor(() => PlaceFractions(0.5f + percentFromLeft, 0.5f + percentFromTop, 0.5f, 0.5f));
	}
	public void positionCenter () { positionFromCenter(0f, 0f); }

	public void pixelsFromTopLeft (int pixelsFromTop, int pixelsFromLeft) {
		Anchor(() => { Box p = ParentBox; PlaceTopLeft(p.left + pixelsFromLeft, p.top - pixelsFromTop); });
	}
	public void pixelsFromBottomLeft (int pixelsFromBottom, int pixelsFromLeft) {
		Anchor(() => { Box p = ParentBox; PlaceTopLeft(p.left + pixelsFromLeft, p.top - p.h + pixelsFromBottom + ScaledH); });
	}

	// ---- tweens, run in game time by the toolkit ----

	static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
	static Color Lerp (Color a, Color b, float t) { return a + (b - a) * t; }

	public UIAnimation positionTo (float duration, Vector3 target, Func<float, float> ease) {
		return positionFromTo(duration, localPosition, target, ease);
	}
	public UIAnimation positionFromTo (float duration, Vector3 start, Vector3 target, Func<float, float> ease) {
		return UIAnimation.Run(this, "position", duration, ease, t => localPosition = Lerp(start, target, t));
	}
	public UIAnimation scaleTo (float duration, Vector3 target, Func<float, float> ease) {
		return scaleFromTo(duration, localScale, target, ease);
	}
	public UIAnimation scaleFromTo (float duration, Vector3 start, Vector3 target, Func<float, float> ease) {
		return UIAnimation.Run(this, "scale", duration, ease, t => localScale = Lerp(start, target, t));
	}
	public UIAnimation eulerAnglesFromTo (float duration, Vector3 start, Vector3 target, Func<float, float> ease) {
		return UIAnimation.Run(this, "eulerAngles", duration, ease, t => eulerAngles = Lerp(start, target, t));
	}
	public UIAnimation alphaTo (float duration, float target, Func<float, float> ease) {
		return alphaFromTo(duration, alpha, target, ease);
	}
	public UIAnimation alphaFromTo (float duration, float start, float target, Func<float, float> ease) {
		return UIAnimation.Run(this, "alpha", duration, ease, t => alpha = start + (target - start) * t);
	}
	public UIAnimation colorTo (float duration, Color target, Func<float, float> ease) {
		return colorFromTo(duration, color, target, ease);
	}
	public UIAnimation colorFromTo (float duration, Color start, Color target, Func<float, float> ease) {
		return UIAnimation.Run(this, "color", duration, ease, t => color = Lerp(start, target, t));
	}
}
