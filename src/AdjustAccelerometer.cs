/*
 * Shows a panel with a localized calibration prompt and a centred TouchButton. When that button's
 * onExit fires, the accelerometer is calibrated, the panel disabled and the Show callback run. The
 * component is disabled from Start until Show enables it, so OnGUI draws nothing in between.
 */
using UnityEngine;

public class AdjustAccelerometer : MonoBehaviour {
	public Texture areaTexture;
	
	public float textPropSize;
	public GUIStyle textstyle;
	
	public Rect areaProp;
	
	public Rect btnProp;
	
	public Rect txtProp;
	
	protected string msg;
	
	protected Rect area;
	protected Rect btnRct;
	protected Rect bgRct;
	protected Rect txtRct;
	
	public TouchButton centerBtn;

	private ChooseController.Callback callback;

	// Use this for initialization
	void Start () {
		bgRct = new Rect(0, 0, Screen.width, Screen.height);
		
		area = RectUtility.PropToRect(areaProp);
		
		txtRct = RectUtility.PropToRect(txtProp);
		textstyle.fontSize = (int)(textPropSize * Screen.height);
		
		Rect btn = RectUtility.PropToRectHSqr(btnProp);
		// Centres the square button horizontally inside the panel area, not the screen.
		btn.x = area.x + area.width*0.5f - btn.width*0.5f;
		centerBtn.SetRectAndArea(btn);
		centerBtn.onExit = Calibrate;

		msg = Localization.GlobalStr("OPT_ACCEL_CAL");
		
		enabled = false;
	}
	
	public void Show(ChooseController.Callback call){
		callback = call;
		enabled = true;
	}
	
	void Calibrate(){
		GameInput.Instance.CalibrateAccelerometer();
		enabled = false;
		// The null check lets calibration finish even if Show never supplied a callback.
		if(callback != null)
			callback();
	}

	void OnGUI () {
		// A negative depth draws this GUI above scripts that use higher depth values.
		GUI.depth = -1100;
		
		// Draw area
		GUI.DrawTexture(area, areaTexture);
		
		// Text
		GUI.Label(txtRct, msg, textstyle);
		
		// Center Button
		centerBtn.CheckAndDrawOnGUI();
	}
}
