using UnityEngine;

/// <summary>
/// Turns rects given in percent of the screen (or of a container) into pixel rects:
/// new Rect(0,10,100,60) is full width, 10% from the top, 60% high.
/// </summary>
public static class RectUtility
{
	public static Rect PropToRect(Rect prop) {
		return PropToRect(prop, new Rect(0, 0, Screen.width, Screen.height));
	}

	public static Rect PropToRect(Rect prop, Rect container) {
		return new Rect(container.x + prop.x * container.width * 0.01f,
		                container.y + prop.y * container.height * 0.01f,
		                prop.width * container.width * 0.01f,
		                prop.height * container.height * 0.01f);
	}

	/// <summary>
	/// A square whose side is the pixel height of the rect.
	/// </summary>
	public static Rect PropToRectHSqr(Rect prop) {
		Rect r = PropToRect(prop);
		r.width = r.height;
		return r;
	}

	/// <summary>
	/// The same square, set against the right edge of the screen.
	/// </summary>
	public static Rect PropToRect_RightHSqr(Rect prop) {
		Rect r = PropToRectHSqr(prop);
		r.x = Screen.width - r.width - prop.x * Screen.width * 0.01f;
		return r;
	}

	/// <summary>
	/// GUI rect (y down from the top) to screen rect (y up from the bottom).
	/// </summary>
	public static Rect RectToScreen(Rect guiRect) {
		return new Rect(guiRect.x, Screen.height - guiRect.y - guiRect.height, guiRect.width, guiRect.height);
	}
}
