// Stand-in for the UIToolkit plug-in: UISprite (an atlas frame drawn by a UIToolkit), UIButton (a sprite taking touches), UIProgressBar and UIUVRect.
using System;
using UnityEngine;

/// <summary>A frame of a toolkit's atlas, named by its file name.</summary>
public struct UIUVRect
{
	public readonly string filename;
	public UIUVRect (string filename) { this.filename = filename; }
	public override string ToString () { return filename; }
}

public class UISprite : UIObject
{
	internal readonly UIToolkit manager;
	internal UIUVRect frame;
	internal float baseWidth, baseHeight;
	Color tint = Color.white;
	bool originInCenter;

	internal UISprite (UIToolkit manager, string filename, int xPos, int yPos, int depth) {
		this.manager = manager;
		frame = new UIUVRect(filename);
		Vector2 size = UIToolkit.FrameSize(filename);
		baseWidth = size.x;
		baseHeight = size.y;
		position = new Vector3(xPos, -yPos, depth);
		manager.Register(this);
	}

	internal override UIToolkit Manager { get { return manager; } }

	/// <summary>The origin is the top-left corner until centerize() moves it to the centre.</summary>
	internal override Box LocalBox {
		get {
			return originInCenter
				? new Box(-baseWidth / 2f, baseHeight / 2f, baseWidth, baseHeight)
				: new Box(0f, 0f, baseWidth, baseHeight);
		}
	}

	/// <summary>The atlas frame shown.</summary>
	public UIUVRect uvFrame { get { return frame; } set { frame = value; } }

	/// <summary>The frame shown right now (a pressed button shows its highlighted frame).</summary>
	internal virtual string ShownFrame { get { return frame.filename; } }

	public override Color color { get { return tint; } set { tint = value; } }
	internal override float alpha { get { return tint.a; } set { tint.a = value; } }

	public void setSize (float width, float height) {
		baseWidth = width;
		baseHeight = height;
		SizeChanged();
	}

	/// <summary>Moves the origin to the centre of the sprite; the sprite stays where it is drawn.</summary>
	public void centerize () {
		if (originInCenter) return;
		Vector3 s = localScale;
		Vector3 p = localPosition;
		originInCenter = true;
		localPosition = new Vector3(p.x + baseWidth / 2f * Math.Abs(s.x), p.y - baseHeight / 2f * Math.Abs(s.y), p.z);
	}
}

public class UIButton : UISprite
{
	public event Action<UIButton> onTouchDown;
	public event Action<UIButton> onTouchUp;
	public event Action<UIButton> onTouchUpInside;

	/// <summary>Played through the toolkit when a touch comes down on the button.</summary>
	public AudioClip touchDownSound;
	/// <summary>The frame shown while a touch is held on the button.</summary>
	public UIUVRect highlightedUVframe;
	/// <summary>A disabled button takes no touches.</summary>
	public bool disabled;
	internal bool highlighted;

	UIButton (UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, int depth)
		: base(manager, filename, xPos, yPos, depth) {
		highlightedUVframe = new UIUVRect(highlightedFilename);
	}

	public static UIButton create (UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos) {
		return new UIButton(manager, filename, highlightedFilename, xPos, yPos, 1);
	}

	internal override string ShownFrame { get { return highlighted ? highlightedUVframe.filename : frame.filename; } }

	internal bool TakesTouches { get { return !hidden && !disabled && manager.Showing; } }

	internal void TouchBegan () {
		highlighted = true;
		if (touchDownSound != null) PluginClock.PlaySound(touchDownSound);
		Fire(onTouchDown);
	}

	internal void TouchMoved (bool inside) { highlighted = inside; }

	internal void TouchEnded (bool inside) {
		highlighted = false;
		if (inside) Fire(onTouchUpInside);
		Fire(onTouchUp);
	}

	void Fire (Action<UIButton> handlers) {
		if (handlers == null) return;
		foreach (Action<UIButton> h in handlers.GetInvocationList()) {
			try { h(this); } catch (Exception e) { Engine.ReportException(e); }
		}
	}
}

/// <summary>A sprite drawn over the fraction <see cref="value"/> of its full width.</summary>
public class UIProgressBar : UISprite
{
	readonly bool rightToLeft;
	float fullWidth;
	float fraction = 1f;

	UIProgressBar (UIToolkit manager, string filename, int xPos, int yPos, bool rightToLeft, int depth)
		: base(manager, filename, xPos, yPos, depth) {
		this.rightToLeft = rightToLeft;
		fullWidth = baseWidth;
	}

	public static UIProgressBar create (UIToolkit manager, string filename, int xPos, int yPos, bool rightToLeft, int depth) {
		return new UIProgressBar(manager, filename, xPos, yPos, rightToLeft, depth);
	}

	/// <summary>0..1; a right-to-left bar shrinks toward its right end.</summary>
	public float value {
		get { return fraction; }
		set { fraction = Mathf.Clamp01(value); }
	}

	/// <summary>Takes the sprite's current width as the width of a full bar.</summary>
	public void UpdateWidth () { fullWidth = baseWidth; }

	internal override Box DrawBox {
		get {
			Box b = LocalBox;
			float drawn = fullWidth * fraction;
			float left = rightToLeft ? b.left + fullWidth - drawn : b.left;
			return new Box(left, b.top, drawn, b.h);
		}
	}
}
