using UnityEngine;

/// <summary>
/// Immediate-mode message popup: a title and a text over a background, closed by a tap anywhere;
/// layout rects are percents of the screen converted at start.
/// </summary>
public class WindowMessage : MonoBehaviour {

	private static WindowMessage instance;
	public static WindowMessage Instance {
		get { return instance; }
	}

	public delegate void WindowAction();

	public GUIStyle titleStyle = new GUIStyle();
	public GUIStyle textStyle = new GUIStyle();
	// Font size as a fraction of the screen height; the title is drawn 1.5 times larger.
	public float textPropSize = 0.04f;
	public Texture backGround;

	// Percent rects of the screen
	public Rect bgProp = new Rect(20, 25, 60, 50);
	public Rect titleProp = new Rect(25, 28, 50, 10);
	public Rect textProp = new Rect(25, 40, 50, 32);

	private Rect bgRct;
	private Rect titleRct;
	private Rect textRct;

	private bool showing;
	private string title;
	private string text;
	private WindowAction callback;

	void Awake () {
		instance = this;
	}

	void Start () {
		bgRct = RectUtility.PropToRect(bgProp);
		titleRct = RectUtility.PropToRect(titleProp);
		textRct = RectUtility.PropToRect(textProp);

		int size = (int)(textPropSize * Screen.height);
		textStyle.fontSize = size;
		titleStyle.fontSize = (int)(size * 1.5f);
	}

	/// <summary>
	/// Shows the message until a tap; then call, if not null, is called.
	/// </summary>
	public void Show (string title, string text, WindowAction call) {
		this.title = title;
		this.text = text;
		callback = call;
		showing = true;
	}

	void OnGUI () {
		if (!showing) return;

		if (backGround) GUI.DrawTexture(bgRct, backGround); else GUI.Box(bgRct, string.Empty);
		GUI.Label(titleRct, title, titleStyle);
		GUI.Label(textRct, text, textStyle);

		// The press that opened the window began before this button was drawn, so it cannot close it.
		if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GUIStyle.none)) {
			// Cleared before the callback so that it may show another message.
			showing = false;
			if (callback != null) {
				callback();
			}
		}
	}
}
