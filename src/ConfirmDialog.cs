/*
 * Shows a yes/no prompt drawn with Unity's immediate-mode GUI. Start turns the proportional rects
 * into pixel rects through RectUtility, scales both fonts to screen height and fetches the
 * localized button labels. Confirm stores the message and two callbacks, then enables the
 * component and raises the confirming flag. While that flag is set, OnGUI draws the background,
 * the message and two buttons every GUI pass, and a press runs the matching callback.
 */
using UnityEngine;

public class ConfirmDialog : MonoBehaviour 
{
	public GUIStyle btnStyle;
	public GUIStyle labelStyle;
	public float textPropSize;
	public Texture backGround;
	
	// width | height proportions
	public Rect bgProp;
	public Rect msgProp;
	public Rect yesProp;
	public Rect noProp;
	
	private Rect bgRct;
	private Rect msgRct;
	private Rect yesRct;
	private Rect noRct;
	
    private bool confirming = false;
    private string msg;
	
	private ConfirmAction yesAct;
	private ConfirmAction noAct;
	private string yes;
	private string no;
	
	public delegate void ConfirmAction();
	
	// Use this for initialization
	void Start () 
	{
		SetupButtons();
	}
	
	private void SetupButtons()
	{
		bgRct = RectUtility.PropToRect(bgProp);
		msgRct = RectUtility.PropToRect(msgProp);
		yesRct = RectUtility.PropToRect(yesProp);
		noRct = RectUtility.PropToRect(noProp);
		
		// Font size is a fraction of the screen height, so 0.05 on a 720 pixel screen gives 36 for
		// both the buttons and the label.
		int size = (int)(textPropSize *Screen.height);
		btnStyle.fontSize = size;
		labelStyle.fontSize = size;
		
		yes = Localization.GlobalStr("MENU_YES");
		no = Localization.GlobalStr("MENU_NO");
	}
    
    public void Confirm (string message, ConfirmAction yes, ConfirmAction no)
    {
        // Enabling the component lets Unity call OnGUI again; a component's first enable also runs
        // Start, which fills in the rects and labels.
        enabled = true;
        yesAct = yes;
        noAct = no;
        msg = message;
        confirming = true;
    }
    
    private void Choose ()
    {
        confirming = false;
        enabled = false;
    }
    
    private void Foo ()
    {
        Debug.Log("Foo");
    }
    
    private void Bar ()
    {
        Debug.Log("Bar");
    }
    
// Update is called once per frame
void Update () 
{
	if(!confirming)
		return;
}

void OnGUI ()
{
	if(!confirming)
		return;
	
	GUI.DrawTexture( bgRct, backGround);
    GUI.Label( msgRct, msg, labelStyle);
    if(GUI.Button( yesRct, yes, btnStyle)) 
    {
        // The flag is cleared before the callback runs, so a callback that calls Confirm again
        // leaves the new prompt showing.
        confirming = false;
        yesAct();
    }
    
    if(GUI.Button( noRct, no, btnStyle)) 
    {
        confirming = false;
        noAct();
    }
}
}
