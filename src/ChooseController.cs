/*
 * IMGUI panel where the player picks touch pad or accelerometer movement through two TouchButtons.
 * Picking one hides the panel, stores the choice in StateKeeper, plays a confirm sound, reruns
 * GameInput.Setup and calls the Callback given to Show. Callback is also the completion delegate
 * type that the other screens here use.
 */
using UnityEngine;

public class ChooseController : MonoBehaviour
{
	
	public Texture areaTexture;
	
	public Rect areaProp;
	private Rect areaRct;
	
	public Rect touchBtnProp;
	private Rect touchBtnRct;
	
	public Rect accelBtnProp;
	private Rect accelBtnRct;

	private Rect bgRct;
	
	public Rect textAreaProp;
	private Rect textAreaRct;

	public float textProp;
	public GUIStyle textStyle;
	
	public float btnSpacing;

	private string msg;
	
	public TouchButton touchBtn;
	public TouchButton accelBtn;
	
	public OptionScreen options;
	public AdjustAccelerometer adjustAccel;

	private Callback callback;

	// Use this for initialization
	void Start ()
	{
		bgRct = new Rect(0, 0, Screen.width, Screen.height);
		
		areaRct = RectUtility.PropToRect(areaProp);
		
		touchBtnRct = RectUtility.PropToRectHSqr(touchBtnProp);
		accelBtnRct = RectUtility.PropToRectHSqr(accelBtnProp);
		
		// Turns the proportion into pixels of the area width, overwriting the field, so Start must
		// run only once.
		btnSpacing = areaRct.width * btnSpacing;

		textAreaRct = RectUtility.PropToRect(textAreaProp);

		float midAreaX = areaRct.width * 0.5f;
		
		// Buttons are placed around half the area width measured from x 0: a 600 px area gives
		// 300, so a 100 px accel button spans 200 to 300 and the touch button 400 to 500.
		accelBtnRct.x = midAreaX - accelBtnRct.width;
		touchBtnRct.x = midAreaX + touchBtnRct.width;
		
		touchBtn.SetRectAndArea(touchBtnRct);
		touchBtn.onExit = ChoosedTouch;
		
		accelBtn.SetRectAndArea(accelBtnRct);
		accelBtn.onExit = ChoosedAccel;

		msg = Localization.GlobalStr("PROF_CHOOSE_CTRL");

		textStyle.fontSize = (int)(textProp * Screen.height);
		
		enabled = false;
	}
	
	public void Show (Callback call)
	{
		enabled = true;
		callback = call;
	}
	
	public void Hide ()
	{
		enabled = false;
	}
	
	private void ChoosedTouch ()
	{
		Hide();
		SetTouchScreen();
		// The callback is called without a check, so Show must have stored one first.
		callback();
	}
	
	private void ChoosedAccel ()
	{
		Hide();
		SetAccelerometer();
		callback();
    }
	
	private void SetTouchScreen ()
	{
		StateKeeper.Instance.MMControl = MovementControl.TouchPad;
		AudioHolder.Instance.Confirm();
		GameInput.Instance.Setup();
	}
	
	private void SetAccelerometer ()
	{
		StateKeeper.Instance.MMControl = MovementControl.Accelerometer;
		AudioHolder.Instance.Confirm();
		GameInput.Instance.Setup();
	}
	
	void OnGUI ()
	{
		GUI.DrawTexture(areaRct, areaTexture);
		
		GUI.DrawTexture(touchBtn.rect, touchBtn.texture);
		GUI.DrawTexture(accelBtn.rect, accelBtn.texture);
		
		GUI.Label(textAreaRct, msg, textStyle);
		
		touchBtn.CheckAndDrawOnGUI();
		accelBtn.CheckAndDrawOnGUI();
	}

	/// <summary>
	/// Callback takes no arguments and returns nothing.
	/// </summary>
	public delegate void Callback();
}
