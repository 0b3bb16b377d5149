/*
 * Immediate-mode options screen that redraws its rows every GUI event, reading and writing
 * StateKeeper directly: sound, music, clouds, control scheme, inverted Y, sensitivity and a
 * profile reset. Each on/off pair styles its buttons with the skin's OnButton or OffButton style
 * according to the current value, so the active choice is highlighted. Start scales the minimum
 * control sizes from a 1024x768 reference, and OK saves the settings and loads the title scene.
 */
using UnityEngine;

public class InputMenu : MonoBehaviour {
	public Texture2D background;
	public Texture2D cursor;
	public GUISkin customSkin;

	private float minWidth = 100;
	private float minHeight = 50;

	/// <summary>
	/// Scales minWidth and minHeight by the screen's ratio to 1024x768; on a 2048x1536 screen both
	/// ratios are 2, giving minWidth 200 and minHeight 100. This runs once, so a later resolution
	/// change is not reflected.
	/// </summary>
	void Start() {
		float xRatio, yRatio;
		float height = Screen.height;
		float width = Screen.width;
		yRatio = height / 768f;
		xRatio = width / 1024f;

		minHeight = yRatio * minHeight;
		minWidth = xRatio * minWidth;
	}

	void OnGUI() {
		GUI.skin = customSkin;
		Rect rct = new Rect(0, 0, Screen.width, Screen.height);
		if(background != null) {
			GUI.DrawTexture(rct, background);
		}
		// The group starts at 30% of the screen on each axis and spans half of it, so every layout
		// row is placed inside that box.
		GUI.BeginGroup(new Rect(Screen.width * 0.3f,Screen.height * 0.3f,Screen.width * 0.5f,Screen.height * 0.5f));
		GUILayout.BeginHorizontal();
		GUILayout.Label("Sound:", GUILayout.MinWidth(minWidth), GUILayout.MinHeight(minHeight));
		GUIStyle estilo = GUI.skin.GetStyle(StateKeeper.Instance.SoundOn ? "OnButton" : "OffButton") ;
		if( GUILayout.Button("On", estilo,GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight)))
			StateKeeper.Instance.SoundOn = true;
		estilo = GUI.skin.GetStyle(!StateKeeper.Instance.SoundOn ? "OnButton" : "OffButton") ;
		if(GUILayout.Button("Off", estilo ,GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight)))
			StateKeeper.Instance.SoundOn = false;
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label ("Music:", GUILayout.MinWidth(minWidth), GUILayout.MinHeight(minHeight));
		estilo = GUI.skin.GetStyle(StateKeeper.Instance.MusicOn ? "OnButton" : "OffButton") ;
		if(GUILayout.Button("On", estilo ,GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight))) {
			StateKeeper.Instance.MusicOn = true;
			// Besides storing the flag, the music buttons send MusicPlay or MusicStop to the
			// GameObject of the first AudioSource found in the scene; SendMessage calls that
			// method on each component of that object.
			AudioSource audiorsc = GameObject.FindObjectOfType(typeof(AudioSource)) as AudioSource;
			audiorsc.gameObject.SendMessage("MusicPlay");
		}
		estilo = GUI.skin.GetStyle(!StateKeeper.Instance.MusicOn ? "OnButton" : "OffButton") ;
		if(GUILayout.Button("Off", estilo,GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight))) {
			StateKeeper.Instance.MusicOn = false;
			AudioSource audiorsc = GameObject.FindObjectOfType(typeof(AudioSource)) as AudioSource;
			audiorsc.gameObject.SendMessage("MusicStop");
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label ("Clouds Effect:", GUILayout.MinWidth(minWidth), GUILayout.MinHeight(minHeight));
		estilo = GUI.skin.GetStyle(StateKeeper.Instance.UseClouds? "OnButton" : "OffButton") ;
		if(GUILayout.Button("On", estilo,GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight)))
			StateKeeper.Instance.UseClouds = true;
		estilo = GUI.skin.GetStyle(!StateKeeper.Instance.UseClouds? "OnButton" : "OffButton") ;
		if(GUILayout.Button("Off", estilo,GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight)))
			StateKeeper.Instance.UseClouds = false;
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("Controls:", GUILayout.MinWidth(minWidth), GUILayout.MinHeight(minHeight));
		estilo = GUI.skin.GetStyle(StateKeeper.Instance.MMControl == MovementControl.TouchPad? "OnButton" : "OffButton") ;
		if(GUILayout.Button("Touch", estilo, GUILayout.MinWidth(minWidth), GUILayout.MinHeight(minHeight)))
			StateKeeper.Instance.MMControl = MovementControl.TouchPad;
		estilo = GUI.skin.GetStyle(StateKeeper.Instance.MMControl == default(MovementControl)? "OnButton" : "OffButton") ;
		if(GUILayout.Button("Accelerometer", estilo,GUILayout.MinWidth(minWidth), GUILayout.MinHeight(minHeight)))
			StateKeeper.Instance.MMControl = MovementControl.Accelerometer;
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		estilo = GUI.skin.GetStyle(StateKeeper.Instance.invertY? "OnButton" : "OffButton") ;
		if(GUILayout.Button("Invert Vertical Control", estilo,GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight)))
			StateKeeper.Instance.invertY = !StateKeeper.Instance.invertY;
		
		if(GUILayout.Button("Reset Player Status"))
			Player.Instance.ClearProfiles();
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Sensitivity:", GUILayout.MinWidth(minWidth), GUILayout.MinHeight(minHeight));
		// The slider is fed the stored value and its result is written straight back, keeping
		// sensitivity between 0.01 and 1.0.
		StateKeeper.Instance.Sensitivity = GUILayout.HorizontalSlider(StateKeeper.Instance.Sensitivity, 0.01f, 1.0f, GUILayout.MinWidth(150), GUILayout.MinHeight(minHeight));
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("OK", GUILayout.MinWidth(minWidth), GUILayout.MinHeight(minHeight))) {
			StateKeeper.Instance.Save();
			Application.LoadLevel(StateKeeper.Instance.TitleScreenName);
		}
		GUILayout.EndHorizontal();
		GUI.EndGroup();
		// Restores the default skin so that other OnGUI code is not drawn with customSkin.
		GUI.skin = null;

	}

}
