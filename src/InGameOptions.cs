/*
 * In-game options panel that mirrors the shared StateKeeper settings into uGUI toggles and a
 * slider, writes user changes back, and plays feedback sounds. Show opens it and stores a callback
 * that Back runs after hiding it. Escape in Update calls Back, which only happens while the
 * component is enabled. Choosing the accelerometer hides the panel and opens AdjustAccelerometer,
 * whose callback BackFromCalibration brings it back. The starting flag stays true during Start so
 * that toggle handlers fired by its own isOn assignments are ignored.
 */
using UnityEngine;
using System;
public class InGameOptions : MonoBehaviour {
public GameObject optionsCanvas;
public AdjustAccelerometer adjustAccel;
public UnityEngine.UI.Toggle tchTgl;
public UnityEngine.UI.Toggle accTgl;
public UnityEngine.UI.Toggle advTgl;
public UnityEngine.UI.Toggle invTgl;
public UnityEngine.UI.Text accelTxt;
public UnityEngine.UI.Slider sensSlider;
	public float[] stdPos;
	private Action backEvt;
	private bool starting;
	void Start () {
		starting = true;
		accTgl.isOn = StateKeeper.Instance.MMControl == MovementControl.Accelerometer;
		tchTgl.isOn = StateKeeper.Instance.MMControl == MovementControl.TouchPad;
		invTgl.isOn = StateKeeper.Instance.invertY;
		advTgl.isOn = StateKeeper.Instance.advancedControls;
		sensSlider.value = StateKeeper.Instance.Sensitivity;
		if(accTgl.isOn)
			accelTxt.text = Localization.GlobalStr("OPT_CALIBRATE");
		else
			accelTxt.text = Localization.GlobalStr("OPT_ACCEL");
		// Disabled and hidden until Show; a disabled component gets no Update calls, so Escape
		// does nothing meanwhile.
		enabled = false;
		optionsCanvas.SetActive(false);
		starting = false;
	}


	private void Reposition() {
		advTgl.gameObject.SetActive(false);
		RectTransform rt = tchTgl.GetComponent<RectTransform>();
		Vector3 pos = rt.localPosition;
		// stdPos must hold at least three x positions, used in order for the touch, accelerometer
		// and invert toggles.
		pos.x = stdPos[0];
		rt.localPosition = pos;
		rt = accTgl.GetComponent<RectTransform>();
		pos = rt.localPosition;
		pos.x = stdPos[1];
		rt.localPosition = pos;
		rt = invTgl.GetComponent<RectTransform>();
		pos = rt.localPosition;
		pos.x = stdPos[2];
		rt.localPosition = pos;
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Back();
		}
	}

	public void Show(Action callback) {
		backEvt = callback;
		enabled = true;
		optionsCanvas.SetActive(true);
	}

	public void Back() {
		// Does nothing before the first Show, since backEvt is only set there.
		if(backEvt != null) {
			enabled = false;
			optionsCanvas.SetActive(false);
			backEvt();
		}
	}
	public void ToggleInvert(bool val) {
		if(starting) return;
		StateKeeper.Instance.invertY = val;
		AudioHolder.Instance.Click();
	}

	private void ShowCalibration() {
		adjustAccel.Show(new ChooseController.Callback(BackFromCalibration)); 
		enabled = false;
		optionsCanvas.SetActive(false);
		AudioHolder.Instance.Click();
	}

	public void ToggleTouch(bool val) {
		if(starting) return;
		// Only the switch-on event acts; turning the toggle off is ignored here and in
		// ToggleAccel.
		if (val)
			SetTouchScreen();
	}
	
	public void ToggleAccel(bool val) {
		if(starting) return;
		if (val)
			SetAccelerometer();
	}
	private void SetAccelerometer()
	{
		StateKeeper.Instance.MMControl = MovementControl.Accelerometer;
		GameInput.Instance.Setup();
		AudioHolder.Instance.Confirm();
		optionsCanvas.SetActive(false);
		adjustAccel.Show(new ChooseController.Callback(BackFromCalibration)); 
		enabled = false;
		// The label reads OPT_CALIBRATE while the accelerometer mode is active and OPT_ACCEL
		// otherwise, matching the choice made in Start.
		accelTxt.text = Localization.GlobalStr("OPT_CALIBRATE");
	}
	private void BackFromCalibration() {
		AudioHolder.Instance.Confirm();
		optionsCanvas.SetActive(true);
		this.enabled = true;
	}
	private void SetTouchScreen() {
		StateKeeper.Instance.MMControl = MovementControl.TouchPad;
		AudioHolder.Instance.Click();
		accelTxt.text = Localization.GlobalStr("OPT_ACCEL");
	}

	public void ToggleAdv(bool val) {
		if(starting) return;
		StateKeeper.Instance.advancedControls = val;
		AudioHolder.Instance.Click();
	}
	public void SetSensitivity(float val) {
		StateKeeper.Instance.Sensitivity = val;
	}
}
