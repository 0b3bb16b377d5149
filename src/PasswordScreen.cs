/*
 * Entry gate: when OK is pressed, the typed text is compared with blah and level is loaded on a
 * match; each miss clears the field, and Update quits once misses reach maxErrors.
 */
using UnityEngine;

public class PasswordScreen : MonoBehaviour 
{
	public string level;
	public string blah;
	public int maxErrors;

	private string informed; 
	private int timesMissed;

	public Rect rctField;
	public Rect rctLbl;
	public Rect rctBtn;

	void Start ()
	{
		timesMissed = 0;
		informed = string.Empty;
		rctField = RectUtility.PropToRect(rctField);
		rctLbl = RectUtility.PropToRect(rctLbl);
		rctBtn = RectUtility.PropToRect(rctBtn);
	}

	void Update ()
	{
		// With maxErrors at 0, this quits on the first frame.
		if(timesMissed >= maxErrors)
			Application.Quit();
	}

	void OnGUI ()
	{
		GUI.Label(rctLbl, "Password");
		informed = GUI.PasswordField(rctField, informed, '*');
		if(GUI.Button(rctBtn, "OK"))
		{
			if(informed.Equals(blah))
				Application.LoadLevel(level);
			else {
				informed = string.Empty;
				timesMissed++;
			}
		}
	}
}
