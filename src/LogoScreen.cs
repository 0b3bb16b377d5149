/*
 * Splash screen shown once per run: the static firstShow survives scene loads, so later instances
 * destroy themselves. After duration seconds the logo fades out and the title screen is shown; a
 * tap skips straight to the title without the fade.
 */
using UnityEngine;
using System.Collections;

public class LogoScreen : MonoBehaviour {
	public static bool firstShow = true;
	
	public float hProp;
	public float duration;
	public Texture logo;
	public Texture bg;
	public FadeInOut fade;
	public TitleScreen title;

	private bool ending;
	private Rect logoRct;
	private Rect bgRct;
	
	void Start () {
		if(!firstShow)
			Destroy(gameObject);
		else
			firstShow = false;
		fade.fadeIn();
		// Started by name so that Update can stop it with StopCoroutine(string).
		StartCoroutine("WaitToSkip");
		float height = hProp * Screen.height;
		logoRct.height = height;
		logoRct.width = height;
		logoRct.x = Screen.width * 0.5f - logoRct.width * 0.5f;
		logoRct.y = Screen.height * 0.5f - logoRct.height * 0.5f;
		bgRct = new Rect(0,0, Screen.width, Screen.height);
	}
	
	void Update () {
		if(Input.GetMouseButtonUp(0)) {
			// ending blocks a tap once the timed fade-out has begun or a skip has already run.
			if(ending) return;
			StopCoroutine("WaitToSkip");
			ending = true;
			ToTitle();
		}
	}

	void OnGUI() {
		GUI.DrawTexture(bgRct, bg);
		GUI.DrawTexture(logoRct, logo);
	}

	IEnumerator WaitToSkip() {
		yield return new WaitForSeconds(duration);
		End();
	}


	private void End() {
		ending = true;
		fade.fadeOut(new ChooseController.Callback(ToTitle));
	}

	private void ToTitle() {
		this.enabled = false;
		title.Show ();
	}
}
