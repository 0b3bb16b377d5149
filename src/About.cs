/*
 * Shows an about panel with localized version and staff text, a centred logo and a row of four
 * icon buttons that open external links. Start converts the proportional rects into pixel rects,
 * builds the message once and then hides the panel. Show stores a callback and reactivates the
 * panel, and Back hides it and runs that callback. OnGUI lays the four buttons out left to right
 * from startBtnPos, moving along by one button width plus spacing for each.
 */
using UnityEngine;

public class About : MonoBehaviour {
	public string URLfacebook;
	public string URLtwitter;
	public string URLyoutybe;
	public string URLsite;

	public Texture bgArea;
	public Texture facebook;
	public Texture twitter;
	public Texture youtube;
	public Texture logo;
	public Texture webIcon;

	private Rect bgRct;

	public Rect bgAreaProp;
	private Rect bgAreaRct;
	
	private Rect btnRct;
	
	public Rect textAreaProp;
	private Rect textAreaRct;

	public Rect linkBtnProp;
	private Rect linkBtnRct;

	public Rect logoProp;
	private Rect logoRct;

	public Rect backProp;

	public float btnProp;
	public float spacing;
	private float startBtnPos;
	public float btnLinksH;

	public GUIStyle textStyle;
	public GUIStyle linkBtnStyle;
	public GUIStyle btnStyle;

	private string message;

	public float textFntProp;

	private ChooseController.Callback callback;

	void Start () {
		enabled = false;
		
		bgRct = new Rect(0, 0, Screen.width, Screen.height);
		
		bgAreaRct = RectUtility.PropToRect(bgAreaProp);
		
		textAreaRct = RectUtility.PropToRect(textAreaProp);

		logoRct = RectUtility.PropToRectHSqr(logoProp);
		// The logo keeps its size from the proportion but is always centred horizontally, whatever
		// x the proportion gave.
		logoRct.x = (Screen.width*0.5f) - logoRct.width*0.5f;

		float btnSide = btnProp * Screen.height;
		btnRct = new Rect(0, 0, btnSide, btnSide);
		// spacing comes in as a fraction of screen height and is overwritten here with pixels, so
		// running Start a second time would scale it twice.
		spacing *= Screen.height;
		btnRct.y = btnLinksH*Screen.height;
		// Centres a row of four buttons and three gaps by starting two widths and one and a half
		// gaps left of centre. Example: 1000 px wide, btnSide 80, spacing 20 gives 500 - 160 - 30 = 310.
		startBtnPos = (Screen.width*0.5f) - btnSide*2.0f - spacing*1.5f;

		linkBtnRct = RectUtility.PropToRect(linkBtnProp);
		linkBtnRct.x = (Screen.width*0.5f) - linkBtnRct.width*0.5f;

		message = string.Empty;
		message += Localization.GlobalStr("ABOUT_VERSION") + ": " + StateKeeper.Instance.Version;
		message += "\n\n" + Localization.GlobalStr("ABOUT_STAFF") + ":\n";
		message += Localization.GlobalStr("ABOUT_PM") + " - Paulo Lima\n";
		message += Localization.GlobalStr("ABOUT_GD") + " - Marta Costa\n";
		message += Localization.GlobalStr("ABOUT_PROG") + " - Jonas Reis";
		message += "\n\n" + Localization.GlobalStr("ABOUT_PERFM");
		message += "\n\n" + Localization.GlobalStr("ABOUT_MORE_INF");
		// Font size follows the text area height, e.g. textFntProp 0.05 with a 400 px tall area
		// gives 20; the link style copies it.
		textStyle.fontSize = (int) (textFntProp * textAreaRct.height);
		linkBtnStyle.fontSize = textStyle.fontSize;
		gameObject.SetActive(false);
	}

	public void Show(ChooseController.Callback call){
		callback = call;
		enabled = true;
		gameObject.SetActive(true);
	}

	public void Back(){
		gameObject.SetActive(false);
		// Relies on Show having stored a callback; a null one would throw here.
		callback();
	}
	
	void OnGUI (){
		GUI.DrawTexture(bgAreaRct, bgArea);

		GUI.Label(textAreaRct, message, textStyle);

		// x is reset each frame because every button below moves it on by width plus spacing.
		btnRct.x = startBtnPos;
		// The button has no label and only supplies the hit area and style; the icon is drawn over
		// it next.
		if(GUI.Button(btnRct, string.Empty, btnStyle)){
			Application.OpenURL(URLsite);
		}
		GUI.DrawTexture(btnRct, webIcon);
		btnRct.x += btnRct.width + spacing;

		if(GUI.Button(btnRct, string.Empty, btnStyle)){
			Application.OpenURL(URLfacebook);
		}
		GUI.DrawTexture(btnRct, facebook);
		btnRct.x += btnRct.width + spacing;

		if(GUI.Button(btnRct, string.Empty, btnStyle)){
			Application.OpenURL(URLtwitter);
		}
		GUI.DrawTexture(btnRct, twitter);
		btnRct.x += btnRct.width + spacing;

		if(GUI.Button(btnRct, string.Empty, btnStyle)){
			Application.OpenURL(URLyoutybe);
		}
		GUI.DrawTexture(btnRct, youtube);

		GUI.DrawTexture(logoRct, logo);
	}
}
