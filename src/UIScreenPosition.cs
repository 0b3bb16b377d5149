using UnityEngine;

/// <summary>
/// Where a UIToolkit element sits, as a percent rect of the screen (see RectUtility.PropToRect):
/// new Rect(80,70,15,20) is 80% from the left, 70% from the top, 15% wide and 20% high.
/// </summary>
[System.Serializable]
public class UIScreenPosition
{
	public Rect position;

	/// <summary>
	/// The rect in screen pixels, y down from the top.
	/// </summary>
	public Rect GetRect() {
		return RectUtility.PropToRect(position);
	}

	/// <summary>
	/// Sizes the sprite (or button) to the rect and puts its top-left corner at the rect's.
	/// </summary>
	public void SetSizeAndPosition(UISprite sprite) {
		Rect r = GetRect();
		sprite.setSize(r.width, r.height);
		// pixelsFromTopLeft takes y before x.
		sprite.pixelsFromTopLeft((int)r.y, (int)r.x);
	}

	/// <summary>
	/// Puts the text's origin at the centre of the rect, on the screen, even when the text is
	/// parented to another element; its depth is kept.
	/// </summary>
	public void SetPosition(UITextInstance text) {
		Rect r = GetRect();
		// UIToolkit space has y up from the top edge, so a point below the top has a negative y.
		text.position = new Vector3(r.center.x, -r.center.y, text.position.z);
	}
}
