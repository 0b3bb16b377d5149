/*
 * Builds the in-flight touch HUD on UIToolkit and routes its buttons to flight, camera and combat
 * code. Start scales the radar to the screen, creates every button at the origin, places them
 * through the UIScreenPosition fields, then binds the fire and ammo delegates to AirplaneCombat
 * and the player's MachineGun. Touch-down events fire or change ammo; touch-up events read
 * AirplaneCombat.CurrentMissileID to swap the weapon icon and refresh the ammo count. Other
 * scripts reach the first awakened instance through Instance to animate boost, flash cooldown,
 * toggle the minimap, or pause and hide the HUD.
 */
using UnityEngine;
using Easing;

public class ScreenInput : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to run Awake; later instances leave it unchanged.
	/// </summary>
	private static ScreenInput instance;

	public bool showDebug;

	public UIToolkit uiToolkitText;
	public UIToolkit uiIcons;
	public UIToolkit uiGameplay;	
	private UIText uiText;

	public static ScreenInput Instance {
		get { return instance; }
	}

	public UISprite CompassSpt {
		get { return compass; }
	}
	
	// Positions
	public UIScreenPosition boostPos, boostPosLeft;
	public UIScreenPosition cameraPos;
	public UIScreenPosition machinegunPos;	
	public UIScreenPosition weaponsPos;
	public UIScreenPosition changeWeaponPos;
	public UIScreenPosition pausePos;
	public UIScreenPosition ammoPos;
	/// <summary>
	/// Authored for a 1024x768 screen; ResizeRects scales it in Start, then Start pads it by 10%
	/// for the radar button and compass.
	/// </summary>
	public Rect radarPos;
	/// <summary>
	/// Copied from the minimap camera's pixel rect and flipped to a top-left origin in ResizeRects.
	/// </summary>
	private Rect minimapPos;

	public Color boostFadingColor;

	// Airplane Combat Reference
	private AirplaneCombat airplaneCombat;
	
	// Weapons
	private string[,] weapons;	
	/// <summary>
	/// Rows of the weapons table are indexed by AirplaneCombat.CurrentMissileID, column 0 holding
	/// the normal sprite name and column 1 the pressed one; with five rows the ID has to stay
	/// within 0 to 4.
	/// </summary>
	private int weaponIndex;

	public GUIText degubTxt;

	// Actions
	private Actions machineOn;
	private Actions machineOff;
	private Actions weaponsOn;
	private Actions nextAmmo;
	private Actions prevAmmo;

	// Buttons
	private UIButton boost_btn;
	private UIButton camera_btn;
	private UIButton machinegun_btn;
	private UIButton weapons_btn;
	private UIButton nextweapon_btn;
	private UIButton prevweapon_btn;
	private UIButton pause_btn;
	private UIButton minimap_btn;
	private UIButton minimapSpt_btn;

	// Compass
	private UISprite compass;
	
	void Awake () {
		
		if (instance == null) {
			instance = this;
		}
	}
	
	void Start () {
		
		uiText = new UIText(uiToolkitText, "Arimo", "Arimo_0.png");
		// Weapons
        weapons = new string[5,2];
        weapons[0, 0] = "Guided_Missiles.png";
        weapons[0, 1] = "weaponsPRESSED.png";
        weapons[1, 0] = "Multi-Missiles.png";
        weapons[1, 1] = "weaponsPRESSED.png";
        weapons[2, 0] = "Bomb.png";
        weapons[2, 1] = "weaponsPRESSED.png";
        weapons[3, 0] = "AGM-65.png";
        weapons[3, 1] = "weaponsPRESSED.png";
        weapons[4, 0] = "UnguidedRocketsHUDicon.png";
        weapons[4, 1] = "weaponsPRESSED.png";
		weaponIndex = 0;
		
		// Must run before the radar and minimap setup below, which read the converted radarPos and
		// minimapPos.
		ResizeRects ();

		// Radar Resize
		RadarCamera.Instance.ResizeRadar (radarPos, ScreenResizeProportion());
		// The radar camera gets the unpadded rect; the button is grown by 10% and shifted by half
		// the growth so it stays centred on it. Example: width 200 gives offset 20, size 220 and x
		// moved left by 10.
		float sizeOffset = radarPos.width * 0.1f;
		radarPos.width += sizeOffset;
		radarPos.height += sizeOffset;
		radarPos.x -= .5f * sizeOffset;
		radarPos.y -= .5f * sizeOffset;
		minimap_btn = UIButton.create(uiGameplay, "Radar.png", "Radar.png",
		                              (int)radarPos.x, (int)radarPos.y);
		minimap_btn.setSize(radarPos.width, radarPos.height);
		minimap_btn.onTouchUpInside += MinimapEnter;

		// Minimap Sprite Button defaut size calculated		
		sizeOffset = minimapPos.width * 0.1f;
		// Same centred 10% padding for the minimap exit button, which sits on the hangar-end
		// toolkit and starts hidden until ShowMinimap.
		minimapPos.width += sizeOffset;
		minimapPos.height += sizeOffset;
		minimapPos.x -= .5f * sizeOffset;
		minimapPos.y -= .5f * sizeOffset;
		
		minimapSpt_btn = UIButton.create(UIManager.Instance.uiHangarEnd, "pilots_camera.png", "pilots_camera.png",
		                                 (int)minimapPos.x, (int)minimapPos.y);
		minimapSpt_btn.setSize(minimapPos.width, minimapPos.height);
		minimapSpt_btn.onTouchUpInside += MinimapExit;
		minimapSpt_btn.hidden = true;
		
		// Compass
		compass = uiGameplay.addSprite ("compass.png", (int)radarPos.x, (int)radarPos.y);
		// The compass shares the padded radar rect, is turned 90 degrees about z and drawn with
		// zIndex -1.
		compass.setSize(radarPos.width, radarPos.height);
		compass.centerize();
		compass.eulerAngles = Vector3.forward * 90f;
		compass.zIndex = -1;
		
		// Initialize Buttons
		boost_btn = UIButton.create(uiIcons, "Afterburner_Boost.png", "Afterburner_BoostPRESSED.png", 0, 0);
		// Buttons start at 0,0; SetPosition sizes and places them once all exist.
		boost_btn.onTouchDown += BoostEnter;
		boost_btn.onTouchUp += BoostExit;

		camera_btn = UIButton.create(uiIcons, "Camera.png", "CameraPRESSED.png", 0, 0);
		camera_btn.onTouchDown += CameraEnter;
		camera_btn.onTouchUp += CameraExit;

		machinegun_btn = UIButton.create(uiIcons, "Machinegun.png", "MachinegunPRESSED.png", 0, 0);

		machinegun_btn.onTouchDown += MachineGunEnter;
		machinegun_btn.onTouchUp += MachineGunExit;
		
		weapons_btn = UIButton.create(uiIcons, "Guided_Missiles.png", "weaponsPRESSED.png", 0, 0);
		weapons_btn.onTouchDown += WeaponEnter;
		weapons_btn.onTouchUp += WeaponExit;
		
		nextweapon_btn = UIButton.create(uiIcons, "Next_weapon.png", "Next_weapon_Pressed.png", 0, 0);
		nextweapon_btn.onTouchDown += NextWeaponEnter;
		nextweapon_btn.onTouchUp += NextWeaponExit;
		
		prevweapon_btn = UIButton.create(uiIcons, "Previous_weapon.png", "Previous_weapon_Pressed.png", 0, 0);
		prevweapon_btn.onTouchDown += PrevWeaponEnter;
		prevweapon_btn.onTouchUp += PrevWeaponExit;
		
		pause_btn = UIButton.create(uiIcons, "Pause.png", "PausePRESSED.png", 0, 0);
		pausePos.SetSizeAndPosition(pause_btn);
		pause_btn.onTouchUp += PausePressed;
		
		ammoAmnt = uiText.addTextInstance("00", 0, 0, 0, -1, Color.white, UITextAlignMode.Center,
		                                  UITextVerticalAlignMode.Middle);
		ammoAmnt.parentUIObject = weapons_btn;
		
		// SetPosition needs ammoAmnt, and SetDelegadesActions ends with SetAmmoText, which needs
		// both ammoAmnt and the cached airplaneCombat.
		SetPosition ();
		
		SetDelegadesActions ();
		
		// Set after SetPosition so the weapon button already has its screen width; a 100-pixel
		// button gives scale 0.55.
		ammoAmnt.textScale = weapons_btn.width * 0.0055f;
		
		// Without the touch pad the boost button takes the left-side spot, so the virtual joystick is
		// paused and switched off.
		if (StateKeeper.Instance.MMControl != MovementControl.TouchPad) {
			GetComponent<VirtualJoystickRegion>().OnPause();
			GetComponent<VirtualJoystickRegion>().enabled = false;
		}
		
	}

	void SetPosition () {

		cameraPos.SetSizeAndPosition(camera_btn);
		machinegunPos.SetSizeAndPosition(machinegun_btn);
		weaponsPos.SetSizeAndPosition(weapons_btn);

		// The next and previous weapon buttons share one size; next goes at the rect's top-left
		// and previous directly beneath it, one rect height lower.
		Rect changeWeaponRect = changeWeaponPos.GetRect();
		Rect changeWeaponRectPos = changeWeaponPos.position;
		nextweapon_btn.setSize(changeWeaponRect.width, changeWeaponRect.height);
		nextweapon_btn.pixelsFromTopLeft((int)changeWeaponRect.y, (int)changeWeaponRect.x);
		prevweapon_btn.setSize(changeWeaponRect.width, changeWeaponRect.height);
		prevweapon_btn.pixelsFromTopLeft((int)(changeWeaponRect.y + changeWeaponRect.height),
		                                 (int)changeWeaponRect.x);

		ammoPos.SetPosition (ammoAmnt);
		
		if (StateKeeper.Instance.MMControl != MovementControl.TouchPad) {			
			boostPosLeft.SetSizeAndPosition(boost_btn);
		} else {
			boostPos.SetSizeAndPosition(boost_btn);			
		}

		// Centred after placement; boostStartScale records the placed scale so ShrinkBoost can
		// tween back to it.
		boost_btn.centerize();
		boost_btn.autoRefreshPositionOnScaling = false;
		boostStartScale = boost_btn.scale;

	}

	/// <summary>
	/// Re-applies the boost placement and joystick state after the movement control setting
	/// changes; in touch pad mode the joystick is re-enabled and CalcLength recomputed.
	/// </summary>
	public void RecheckControls () {

		if (StateKeeper.Instance.MMControl != MovementControl.TouchPad) {			
			boostPosLeft.SetSizeAndPosition(boost_btn);
			GetComponent<VirtualJoystickRegion>().OnPause();
			GetComponent<VirtualJoystickRegion>().enabled = false;
		} else {
			boostPos.SetSizeAndPosition(boost_btn);
			GetComponent<VirtualJoystickRegion>().enabled = true;
			GetComponent<VirtualJoystickRegion>().CalcLength();
		}
		
		boost_btn.centerize();
	}
	
	#region Pause Button
	void PausePressed (UIButton btn) {
		GameController.Instance.TogglePause();
	}
	#endregion
	
	#region Minimap Button
	
	void MinimapEnter (UIButton btn) {
		ShowMinimap();
	}

	/// <summary>
	/// Swaps the radar for the minimap view: radar camera off, minimap camera toggled, and the exit
	/// button shown in place of the radar button and compass. HideMinimap reverses each step.
	/// </summary>
	public void ShowMinimap () {

		RadarCamera.Instance.targetCam.enabled = false;				
		MinimapCamera.Instance.ToggleCamera();
		minimapSpt_btn.hidden = false;
		minimap_btn.hidden = true;
		compass.hidden = true;
	}
	
	void MinimapExit (UIButton btn) {
		HideMinimap ();
	}	

	public void HideMinimap () {

		RadarCamera.Instance.targetCam.enabled = true;					
		MinimapCamera.Instance.ToggleCamera();
		minimapSpt_btn.hidden = true;
		minimap_btn.hidden = false;
		compass.hidden = false;
	}	

	Vector3 boostStartScale;

	#endregion
	
	#region Boost Button
	void BoostEnter (UIButton btn) {
		MoverController.Instance.StartBoost();
	}
	
	void BoostExit (UIButton btn) {
		MoverController.Instance.StopBoost();
	}

	/// <summary>
	/// Tweens the boost button to 1.5 times scale and red over time seconds; ShrinkBoost returns it
	/// to boostStartScale and white.
	/// </summary>
	public void GrowBoost (float time) {
		boost_btn.scaleTo(time, new Vector3(1.5f, 1.5f, 1.5f), Linear.easeIn);
		boost_btn.colorTo(time, Color.red, Linear.easeIn);
	}

	public void ShrinkBoost (float time) {
		boost_btn.scaleTo(time, boostStartScale, Linear.easeIn);
		boost_btn.colorTo(time, Color.white, Linear.easeIn);
	}

	public void BoostReady (bool ready) {
		boost_btn.color = ready ? Color.white : Color.red;
	}

	#endregion
	
	/// <summary>
	/// Flashes the weapon button from red back to white over t seconds.
	/// </summary>
	public void MissileCooldowm(float t) {
		weapons_btn.colorFromTo(t, Color.red, Color.white, Easing.Linear.easeIn);
	}

	public void BoostFading () {
		boost_btn.color = boostFadingColor;
	}
	
	#region CameraButton
	void CameraEnter (UIButton btn) {
	}

	/// <summary>
	/// The camera switches on release; pressing does nothing.
	/// </summary>
	void CameraExit (UIButton btn) {
		FollowAirplane.Instance.Switch();
	}
	#endregion
	
	#region MachineGun Button
	void MachineGunEnter (UIButton btn) {
		if (machineOn != null) machineOn ();
	}
	
	void MachineGunExit (UIButton btn) {
		if (machineOff != null) machineOff();
	}
	#endregion
	
	#region Weapon Button
	void WeaponEnter (UIButton btn) {
		// weaponsOn is set during Start, before any touch; the ammo text is refreshed right after
		// the shot.
		weaponsOn();
		SetAmmoText();
	}
	
	void WeaponExit (UIButton btn) {
		// On release the icon is set again from weaponIndex, so the pressed frame matches the
		// current weapon.
		weapons_btn.uvFrame = uiIcons.uvRectForFilename (weapons[weaponIndex, 0]);
		weapons_btn.highlightedUVframe = uiIcons.uvRectForFilename (weapons[weaponIndex, 1]);
	}
	#endregion
	
	#region NextWeapon Button
	/// <summary>
	/// Pressing changes the ammo in AirplaneCombat; releasing reads the new ID back through
	/// NextWeapon.
	/// </summary>
	void NextWeaponEnter (UIButton btn) {
		nextAmmo();
	}
	
	void NextWeaponExit (UIButton btn) {
		NextWeapon();
	}

	public void NextWeapon () {
		
		// The index comes from AirplaneCombat rather than a local counter, so the HUD follows
		// whichever missile is active. Example: ID 2 shows Bomb.png.
		weaponIndex = AirplaneCombat.Instance.CurrentMissileID;
		
		weapons_btn.uvFrame = uiIcons.uvRectForFilename (weapons[weaponIndex, 0]);
		weapons_btn.highlightedUVframe = uiIcons.uvRectForFilename (weapons[weaponIndex, 1]);
		
		SetAmmoText();
	}
	#endregion
	
	#region PrevWeapon Button
	void PrevWeaponEnter (UIButton btn) {
		prevAmmo();
	}
	
	void PrevWeaponExit (UIButton btn) {
		PrevWeapon();
	}
	
	public void PrevWeapon () {
		
		weaponIndex = AirplaneCombat.Instance.CurrentMissileID;
		
		weapons_btn.uvFrame = uiIcons.uvRectForFilename (weapons[weaponIndex, 0]);
		weapons_btn.highlightedUVframe = uiIcons.uvRectForFilename (weapons[weaponIndex, 1]);
		
		SetAmmoText();
	}
	#endregion
	
	// Ammo
	private UITextInstance ammoAmnt;
	
	/// <summary>
	/// Exhausting is tested before enough, so yellow wins if both hold; neither gives red. The
	/// amount is padded to two digits: 7 shows as 07, 123 stays 123.
	/// </summary>
	public void SetAmmoText() {		
		if (airplaneCombat.CurrentMissile.IsAmmoExhausing) {
			ammoAmnt.color = Color.yellow;
		} else if (airplaneCombat.CurrentMissile.IsAmmoEnough) {
			ammoAmnt.color = Color.white;
		} else {
			ammoAmnt.color = Color.red;
		}
		ammoAmnt.text = airplaneCombat.CurrentMissile.amount.ToString("00");
	}	
	
	private delegate void Actions();
	
	private void SetDelegadesActions() {
		// machineOn and machineOff are only set when a "Player" object exists. Without one, the
		// machine gun handlers do nothing.
		GameObject player = GameObject.Find("Player");
		
		if (player){
			MachineGun mg = player.GetComponent(typeof(MachineGun)) as MachineGun;
			machineOn = new Actions(mg.StartShooting);
			
			machineOff = new Actions(mg.StopShooting);
		}
		
		
		// Cached here because SetAmmoText reads airplaneCombat, and the weapon and ammo delegates
		// are bound to this instance.
		airplaneCombat = AirplaneCombat.Instance;
		weaponsOn = new Actions(airplaneCombat.Shoot);

		nextAmmo = new Actions(airplaneCombat.NextAmmo);
        prevAmmo = new Actions(airplaneCombat.PrevAmmo);
		
		SetAmmoText();
	}
	
	/// <summary>
	/// Hides every HUD element; the joystick is paused only in touch pad mode because Start already
	/// paused and disabled it otherwise.
	/// </summary>
	public void Deactivate () {
		if (StateKeeper.Instance.MMControl == MovementControl.TouchPad) {
			GetComponent<VirtualJoystickRegion>().OnPause();
		}
		
		boost_btn.hidden = true;
		camera_btn.hidden = true;
		machinegun_btn.hidden = true;
		weapons_btn.hidden = true;
		nextweapon_btn.hidden = true;
		prevweapon_btn.hidden = true;
		pause_btn.hidden = true;
		minimap_btn.hidden = true;
		minimapSpt_btn.hidden = true;
		ammoAmnt.hidden = true;
		compass.hidden = true;
	}
	
	/// <summary>
	/// Blanks the ammo counter while paused; OnUnpause rewrites it from the current missile.
	/// </summary>
	public void OnPause() {
		ammoAmnt.text = " ";
		if (StateKeeper.Instance.MMControl == MovementControl.TouchPad) {
			GetComponent<VirtualJoystickRegion>().OnPause();
		}
	}
	
	public void OnUnpause() {
		SetAmmoText();
		if (StateKeeper.Instance.MMControl == MovementControl.TouchPad) {
			GetComponent<VirtualJoystickRegion>().OnUnpause();
		}
	}
	
	/// <summary>
	/// Scales a rect authored for 1024x768: x by the width ratio, y, width and height by the height
	/// ratio, so sizes keep their aspect. At 1280x720 the ratios are 1.25 and 0.9375, so (100, 50,
	/// 80, 80) becomes (125, 46.875, 75, 75).
	/// </summary>
	private Rect ResizeRect (Rect orig) {

		Rect newRect;
		float screenHeight, screenWidth;
		float heightRatio, widthRatio;
		screenHeight = 768.0f;
		screenWidth = 1024.0f;
		heightRatio = Screen.height / screenHeight;
		widthRatio = Screen.width / screenWidth;
		newRect = new Rect (orig.x * widthRatio, orig.y * heightRatio,
		                    orig.width * heightRatio, orig.height * heightRatio);
		return newRect;
	}
	
	/// <summary>
	/// Like ResizeRect, but width follows the width ratio, so the rect stretches with the screen.
	/// </summary>
	private Rect ResizeRectProp (Rect orig) {
		Rect newRect;
		float screenHeight, screenWidth;
		float heightRatio, widthRatio;
		screenHeight = 768.0f;
		screenWidth = 1024.0f;
		heightRatio = Screen.height / screenHeight;
		widthRatio = Screen.width / screenWidth;
		newRect = new Rect (orig.x * widthRatio, orig.y * heightRatio,
		                    orig.width * widthRatio, orig.height * heightRatio);
		return newRect;
	}
	
	/// <summary>
	/// Returns (width ratio, height ratio) against 1024x768; the radar camera receives it alongside
	/// radarPos.
	/// </summary>
	private static Vector2 ScreenResizeProportion() {
		
		float screenHeight, screenWidth;
		float heightRatio, widthRatio;
		screenHeight = 768.0f;
		screenWidth = 1024.0f;
		heightRatio = Screen.height / screenHeight;
		widthRatio = Screen.width / screenWidth;
		return new Vector2 (widthRatio, heightRatio);
	}
	
	private void ResizeRects () {
		
		// Radar
		radarPos = ResizeRect (radarPos);
		// Right-aligns the radar with a gap of 10% of its width. Example: screen width 1280 and
		// rect width 75 give x = 1280 - 75 - 7.5 = 1197.5.
		radarPos.x = Screen.width - radarPos.width - 0.1f * radarPos.width;
		
		// Minimap
		minimapPos = MinimapCamera.Instance.Cam.pixelRect;			
		// Camera pixel rects count y from the bottom, while the buttons here are placed from the
		// top; at screen height 720, y 20 and height 200 give 500.
		minimapPos.y = Screen.height - minimapPos.y - minimapPos.height;
	}

}
