/*
 * Title-screen options panel that loads StateKeeper values into uGUI controls in Start, writes
 * each change back, and saves when Back or a language change leaves it. The sound, music and
 * clouds toggles are inverted: isOn means the feature is off. The touch and accelerometer toggles
 * are kept exclusive by hand, and switching to the accelerometer can open AdjustAccelerometer,
 * which returns through BackFromCalibration. Counting music and clouds toggle changes sets cheat
 * flags on the tenth change.
 */
using UnityEngine;

public class OptionScreen : MonoBehaviour
{
	public TitleScreen titleScreen;
	public FadeInOut fade;
	public ConfirmDialog confirmDiag;
	public AdjustAccelerometer adjustAccel;

	public GameObject btnGroup;
	public UnityEngine.UI.Toggle sndTgl;
	public UnityEngine.UI.Toggle mscTgl;
	public UnityEngine.UI.Toggle atmTgl;
	public UnityEngine.UI.Toggle touchTgl;
	public UnityEngine.UI.Toggle accelTgl;
	public UnityEngine.UI.Toggle invtTgl;
	public UnityEngine.UI.Toggle expCtrlTgl;
	public UnityEngine.UI.Slider slider;
	public ChooseLanguage chooseLang;

	private Rect bgRct;
	private Rect controlSensBGRct;
	private Rect controlSliderRct;
	
	private bool waitingConfirm;
	private bool loading;

	private int cloudTouchCount;
	private int cloudTouchCount2;

	private float elapsedTime;

	private string version;

	private float lastTime;

	public string Version {
		get { return version; }
	}

	void Awake() {
		version = StateKeeper.Instance.Version;
	}
	void Start() {
		StateKeeper st = StateKeeper.Instance;
		SetOnDiffenrent(sndTgl, !st.SoundOn);
		SetOnDiffenrent(mscTgl, !st.MusicOn);
		SetOnDiffenrent(atmTgl, !st.UseClouds);
		SetOnDiffenrent(touchTgl, st.MMControl == MovementControl.TouchPad);
		SetOnDiffenrent(accelTgl, st.MMControl == MovementControl.Accelerometer);
		SetOnDiffenrent(invtTgl, st.invertY);
		SetOnDiffenrent(expCtrlTgl, st.advancedControls);
		slider.value = st.Sensitivity;
		btnGroup.SetActive(false);
		enabled = false;
	}

	public void Show() {
		btnGroup.SetActive(true);
		enabled = true;
	}

	
	/// <summary>
	/// Assigns only when the value differs; an assignment that changes isOn fires the toggle's
	/// value-changed listeners, so any wired handler runs during Start.
	/// </summary>
	private void SetOnDiffenrent(UnityEngine.UI.Toggle tgl, bool st) {
		if(tgl.isOn != st) {
			tgl.isOn = st;
		}
	}
	
	public void SoundToggle(bool val) {
		if(!val)
			SoundOn();
		else
			SoundOff();
	}
	
	private void SoundOn() {
		StateKeeper.Instance.SoundOn = true;
		AudioHolder.Instance.Click();
		AudioListener.volume = 1;
	}
	
	private void SoundOff() {
		StateKeeper.Instance.SoundOn = false;
		AudioHolder.Instance.Click();
		AudioListener.volume = 0;
	}
	
	public  void MusicTottle(bool val) {
		if(!val)
			MusicOn();
		else
			MusicOff();
		
		// Counts every music toggle change, on or off; exactly the tenth sets CheatPlanes and
		// CheatMoney, and the counter is never reset, so later changes do not repeat it.
		cloudTouchCount2++;
		if(cloudTouchCount2 == 10) {
			StateKeeper.Instance.CheatPlanes = true;
			StateKeeper.Instance.CheatMoney = true;
			AudioHolder.Instance.Confirm();
		}
	}
	
	private void MusicOn() {
		Debug.Log("MusicON");
		// Returns early when music is already on, so Play and the click are not repeated.
		if(StateKeeper.Instance.MusicOn)
			return;
		StateKeeper.Instance.MusicOn = true;
		MusicController.Instance.Play();
		
		AudioHolder.Instance.Click();
	}
	
	private void MusicOff() {
		StateKeeper.Instance.MusicOn = false;
		MusicController.Instance.Stop();
		AudioHolder.Instance.Click();
	}

	public void InvertControl(bool val) {
		StateKeeper.Instance.invertY = val;
		AudioHolder.Instance.Click();
	}

	public void AtmToggle(bool val) {
		if(!val)
			AtmOn();
		else
			AtmOff();
		
		// Same scheme as the music counter, setting CheatMissions on the tenth clouds toggle
		// change.
		cloudTouchCount++;
		if(cloudTouchCount == 10) {
			StateKeeper.Instance.CheatMissions = true;
			AudioHolder.Instance.Confirm();
		}
	}
	
	private void AtmOn() {
		StateKeeper.Instance.UseClouds = true;
		AudioHolder.Instance.Click();
	}
	
	private void AtmOff() {
		StateKeeper.Instance.UseClouds = false;
		AudioHolder.Instance.Click();
	}
	
	public void TouchScreenTgl(bool val) {
		if(val) {
			SetTouchScreen();
			// Clearing the other toggle calls AccelTgl(false), which does nothing, so the pair
			// stays exclusive without looping.
			accelTgl.isOn = false;
		}
	}
	
	private void SetTouchScreen() {
		StateKeeper.Instance.MMControl = MovementControl.TouchPad;
		waitingConfirm = false;
		AudioHolder.Instance.Click();
		GameInput.Instance.Setup();
	}
	
	public void AccelTgl(bool val) {
		if(val) {
			// ConfirmAccel must run before SetAccelerometer because it checks the previous
			// MMControl; when that equals the enum's default value, no calibration is shown.
			ConfirmAccel();
			SetAccelerometer();
			touchTgl.isOn = false;
		}
	}
	
	private void SetAccelerometer() {
		StateKeeper.Instance.MMControl = MovementControl.Accelerometer;
		waitingConfirm = false;
		AudioHolder.Instance.Click();
		GameInput.Instance.Setup();
	}

	public void ToggleAdvControl(bool val) {
		StateKeeper.Instance.advancedControls = val;
		AudioHolder.Instance.Click();
	}
	
	public void Back() {
		btnGroup.SetActive(false);
		enabled =false;
		StateKeeper.Instance.Save();
		titleScreen.Show();
		AudioHolder.Instance.Cancel();
	}
	public void ChooseLang() {
		btnGroup.SetActive(false);
		enabled =false;
		chooseLang.Show(LanguageChoosed);
	}

	public void LanguageChoosed() {
		StateKeeper.Instance.Save();
		// Reloads the scene that is already loaded, rebuilding this screen from the saved
		// settings.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void SensibilityChanged(float sens) {
		StateKeeper.Instance.Sensitivity = sens;
	}

	private void ConfirmAccel() {
		if(StateKeeper.Instance.MMControl == default(MovementControl))
			return;
		
		ShowCalibration();
	}

	public void BackFromCalibration() {
		// Runs after calibration: it sets the accelerometer mode again and re-enables Escape
		// handling.
		fade.fadeIn();
		SetAccelerometer();
		this.enabled = true;
	}

	private void ShowCalibration() {
		fade.fadeIn();
		adjustAccel.Show(new ChooseController.Callback(BackFromCalibration)); 
		enabled = false;
		AudioHolder.Instance.Click();
	}
	
	public void ConfirmReset() {
		confirmDiag.Confirm(Localization.GlobalStr("OPT_RESET_PROF_CONF"),new ConfirmDialog.ConfirmAction(ConfirmedReset), new ConfirmDialog.ConfirmAction(DeniedReset));
		// waitingConfirm makes Update ignore Escape while the dialog is open; each dialog answer
		// clears it and shows the buttons again.
		waitingConfirm = true;
		btnGroup.SetActive(false);
		AudioHolder.Instance.Click();
	}
	
	private void DeniedReset() {
		waitingConfirm = false;
		btnGroup.SetActive(true);
		AudioHolder.Instance.Cancel();
	}


	private void ConfirmedReset() {
		Player.Instance.ClearProfiles();
		waitingConfirm = false;
		btnGroup.SetActive(true);
			AudioHolder.Instance.Confirm();
	}

	private void Update() {
		if(waitingConfirm)
			return;

		if(Input.GetKeyUp(KeyCode.Escape)) {
			Back();
		}

	}
}
