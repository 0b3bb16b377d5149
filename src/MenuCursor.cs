/*
 * Title menu drawn with IMGUI: menuItems become a centred column of 300-pixel buttons, selectable
 * by click or by the up/down buttons, and MenuAction maps the selected index to a screen. IMGUI
 * keyboard focus is forced to selectedIdx on each GUI pass so the cursor texture marks that
 * button.
 */
using UnityEngine;

public class MenuCursor : MonoBehaviour {
	public Texture2D background;
	public Texture2D highlight;
	public Texture2D cursor;
	public GUISkin titleSkin;

	public CMenuItem[] menuItems;

	[HideInInspector]
	public bool showButtons = true;

	private int selectedIdx;
	private int height = 50;

	public ProfileScreen profileScr;

	void Update () {
		// Keeps selectedIdx within 0 to menuItems.Length - 1.
		if(Input.GetButtonDown("downMenu") && selectedIdx < menuItems.Length -1)
			selectedIdx ++;
		if(Input.GetButtonDown("upMenu") && selectedIdx > 0)
			selectedIdx --;
	
		if(Input.GetButtonDown("Start") || Input.GetButtonDown("Fire2"))
			MenuAction();
	}

	void OnGUI ()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background, ScaleMode.StretchToFill);
		GUI.skin = titleSkin;
		if(showButtons) {
			for (int i = 0; i < menuItems.Length ; i++)
			{
				GUI.SetNextControlName("button" + i);
				int left = Screen.width / 2 - 150;
				int top = Screen.height / 3;
				// Button i sits at top + i * 55 (height 50 plus a 5-pixel gap); on a
				// 768-pixel-high screen, top is 256 and the third button starts at 256 + 110 =
				// 366.
				if(GUI.Button(new Rect(left, top + i *(height +5), 300, height), menuItems[i].name))
				{
					selectedIdx = i;
					MenuAction();
					showButtons = false;
				}
				if(GUI.GetNameOfFocusedControl() == "button" + i) {
					GUI.Label(new Rect(left - cursor.width, top + i * (height +5),cursor.width, height), cursor);

				}
			}
			GUI.skin = null;
			GUI.FocusControl("button" + selectedIdx);
		}
		else {
			GUI.Label(new Rect(Screen.width /2 - 50, Screen.height /2, 300, height), "Loading...");
		}
	}

	void MenuAction()
	{
		// Indices 0 to 3 open the profile loader, load the input or credits scene, or quit; any
		// other index does nothing.
		switch(selectedIdx)
		{
		case 0:
			profileScr.Show(ProfileScreen.screenStatus.LOAD);
			enabled =false;
			break;
		case 1:
			Application.LoadLevel("InputScreen");
			break;
		case 2:
			Application.LoadLevel("CreditsScreen");
			break;
		case 3:
			Application.Quit();
			break;
		default:
			break;
		}
	}
}

[System.Serializable]
public class CMenuItem
{
	public enum Type
	{
		Button,
		CheckBox,
		List
	}
	public string name;
	public Type type;
}
