/*
 * Draws a touch HUD through Unity's immediate-mode GUI with per-button textures. Start scales the
 * 1024x768 rects to the screen, builds a TouchButton per control wired to boost, camera, machine
 * gun, weapon, weapon cycling and pause, and keeps them in buttons. Update feeds every touch to
 * every button, and OnGUI paints each button's current texture plus a coloured ammo label. Weapon
 * cycling here steps a local weaponIndex over the five texture rows instead of reading the missile
 * ID from AirplaneCombat.
 */
using UnityEngine;

public class ScreenInput1 : MonoBehaviour {

	private static ScreenInput instance;

	public bool showDebug;

	public static ScreenInput Instance {
		get { return instance; }
	}

	// Textures
	public Texture agm65, agm65Pressed;
	public Texture boost, boostPressed;
	public Texture bomb, bombPressed;
	public Texture camerat, cameratPressed;
	public Texture guidedMissiles, guidedMissilesPressed;
	public Texture machinegun, machinegunPressed;
	public Texture multiMissiles, multiMissilesPressed;
	public Texture nuclearMissile, nuclearMissilePressed;
	public Texture nextWeapon, nextWeaponPressed;
	public Texture prevWeapon, prevWeaponPressed;
	public Texture pause, pausePressed;
	public Texture radar, radarSweep;

	// Positions
	public Rect boostPos;
	public Rect cameraPos;
	public Rect machinegunPos;
	public Rect weaponsPos;
	public Rect nextWeaponPos;
	public Rect prevWeaponPos;
	public Rect pausePos;
	public Rect radarPos;
	public Rect ammoPos;

	// Style
	public GUIStyle ammoStyle;

	// Airplane Combat Reference
	private AirplaneCombat airplaneCombat;

	// Weapons
	private Texture[,] weapons;
	/// <summary>
	/// weapons holds one row per weapon, column 0 the normal texture and column 1 the pressed one;
	/// weaponIndex selects the row shown on the weapon button.
	/// </summary>
	private int weaponIndex;

	private TouchButton[] buttons;

	public GUIText degubTxt;

	// Buttons
	private TouchButton boost_btn;
	private TouchButton camera_btn;
	private TouchButton machinegun_btn;
	private TouchButton weapons_btn;
	private TouchButton nextweapon_btn;
	private TouchButton prevweapon_btn;
	private TouchButton pause_btn;

	void Start () {

		// Weapons
		weapons = new Texture[5, 2];
		weapons[0, 0] = guidedMissiles;
		weapons[0, 1] = guidedMissilesPressed;
		weapons[1, 0] = multiMissiles;
		weapons[1, 1] = multiMissilesPressed;
		weapons[2, 0] = bomb;
		weapons[2, 1] = bombPressed;
		weapons[3, 0] = agm65;
		weapons[3, 1] = agm65Pressed;
		weapons[4, 0] = nuclearMissile;
		weapons[4, 1] = nuclearMissilePressed;
		weaponIndex = 0;

		// Runs first because ammoPos and every TouchButton are built from the scaled rects.
		ResizeRects ();

		// Overwrites the inspector value: the ammo label sits 60% across the weapon button's top
		// edge, at 30% of its size. Weapon rect (100, 500, 100, 100) gives (160, 500, 30, 30).
		ammoPos = new Rect(weaponsPos.x + weaponsPos.width * 0.6f, weaponsPos.y,
		                   weaponsPos.width * 0.3f, weaponsPos.height * 0.3f);

		// Radar Resize
		RadarCamera.Instance.ResizeRadar (radarPos, ScreenResizeProportion());

		// Initialize Buttons
		boost_btn = new TouchButton(boostPos, boost, boostPressed);
		boost_btn.onEnter = BoostEnter;
		boost_btn.onExit = BoostExit;

		camera_btn = new TouchButton(cameraPos, camerat, cameratPressed);
		camera_btn.onEnter = CameraEnter;
		// The camera switches on release through SwitchCamera; CameraEnter only writes debug text.
		camera_btn.onExit = SwitchCamera.Instance.SwitchCam;

		machinegun_btn = new TouchButton(machinegunPos, machinegun, machinegunPressed);
		GameObject player = GameObject.Find("Player");
		// The machine gun is wired only when an object named Player exists; otherwise its handlers
		// stay unset.
		if (player) {
			MachineGun mg = player.GetComponent<MachineGun>();
			machinegun_btn.onEnter = mg.StartShooting;
			machinegun_btn.onExit = mg.StopShooting;
		}

		// Starts on row 0 to match weaponIndex 0.
		weapons_btn = new TouchButton(weaponsPos, weapons[0, 0], weapons[0, 1]);
		weapons_btn.onEnter = AirplaneCombat.Instance.Shoot;
		weapons_btn.onExit = WeaponExit;

		nextweapon_btn = new TouchButton(nextWeaponPos, nextWeapon, nextWeaponPressed);
		nextweapon_btn.onEnter = AirplaneCombat.Instance.NextAmmo;
		nextweapon_btn.onExit = NextWeaponExit;

		prevweapon_btn = new TouchButton(prevWeaponPos, prevWeapon, prevWeaponPressed);
		prevweapon_btn.onEnter = AirplaneCombat.Instance.PrevAmmo;
		prevweapon_btn.onExit = PrevWeaponExit;

		pause_btn = new TouchButton(pausePos, pause, pausePressed);
		// Pause acts on release only.
		pause_btn.onExit = GameController.Instance.TogglePause;

		// Update walks this array; a new button must be added here to receive touches, and drawn
		// in OnGUI separately.
		buttons = new TouchButton[7];
		buttons[0] = boost_btn;
		buttons[1] = camera_btn;
		buttons[2] = machinegun_btn;
		buttons[3] = weapons_btn;
		buttons[4] = nextweapon_btn;
		buttons[5] = prevweapon_btn;
		buttons[6] = pause_btn;

		degubTxt.gameObject.SetActive(showDebug);

		// Found by tag, while the machine gun's Player is found by name; OnGUI reads its current
		// missile on every repaint.
		airplaneCombat = GameObject.FindGameObjectWithTag("Player").GetComponent<AirplaneCombat>();
	}

	void Update () {
		// Every touch is tested against every button, so two touches make 14 CheckTouch calls a
		// frame.
		if (Input.touches.Length > 0) {
			foreach (Touch touch in Input.touches) {
				foreach (TouchButton btn in buttons) {
					btn.CheckTouch(touch);
				}
			}
		}

		// Releasing the comma key steps to the next weapon icon, like the next-weapon button.
		if (Input.GetKeyUp(KeyCode.Comma)) {
			NextWeaponExit();
		}
	}

	void OnGUI () {
		// OnGUI runs for several events per frame; drawing only on Repaint paints each texture
		// once.
		if (Event.current.type == EventType.Repaint) {
			GUI.DrawTexture (boostPos, boost_btn.texture);
			GUI.DrawTexture (cameraPos, camera_btn.texture);
			GUI.DrawTexture (machinegunPos, machinegun_btn.texture);
			GUI.DrawTexture (nextWeaponPos, nextweapon_btn.texture);
			GUI.DrawTexture (prevWeaponPos, prevweapon_btn.texture);
			GUI.DrawTexture (pausePos, pause_btn.texture);
			GUI.DrawTexture (weaponsPos, weapons_btn.texture);

			// Enough is tested before exhausting, the reverse of ScreenInput, so green wins when
			// both hold. GUI.color is reset afterwards so later GUI drawing isn't tinted.
			if (airplaneCombat.CurrentMissile.IsAmmoEnough) {
				GUI.color = Color.green;
			} else if (airplaneCombat.CurrentMissile.IsAmmoExhausing) {
				GUI.color = Color.yellow;
			} else {
				GUI.color = Color.red;
			}
			GUI.Label(ammoPos, airplaneCombat.CurrentMissile.amount.ToString(), ammoStyle);
			GUI.color = Color.white;
		}
	}

	void PausePressed () {
		degubTxt.text = "Pause Pressed";
	}

	void BoostEnter () {
		degubTxt.text = "Boost Pressed";
		MoverController.Instance.Boost();
	}

	void BoostExit () {
		degubTxt.text = "Boost Released";
	}

	void CameraEnter () {
		degubTxt.text = "Camera Pressed";
	}

	void CameraExit () {
		degubTxt.text = "Camera Released";
	}

	void MachineGunEnter () {
		degubTxt.text = "MachineGun Pressed";
	}

	void MachineGunExit () {
		degubTxt.text = "MachineGun Released";
	}

	void WeaponEnter () {
		degubTxt.text = "Weapon Pressed";
	}

	void WeaponExit () {
		degubTxt.text = "Weapon Released";
	}

	void NextWeaponEnter () {
		degubTxt.text = "NExt Weapon Pressed";
	}

	void NextWeaponExit () {
		degubTxt.text = "Next Weapon Released";
		// Wraps forward over the table's rows: with five rows, index 4 goes back to 0.
		if (weaponIndex < weapons.GetLength(0) - 1) {
			weaponIndex++;
		} else {
			weaponIndex = 0;
		}
		weapons_btn.onNormal = weapons[weaponIndex, 0];
		weapons_btn.onPressed = weapons[weaponIndex, 1];
		weapons_btn.Reset();
	}

	void PrevWeaponEnter () {
		degubTxt.text = "Prev Weapon Pressed";
	}

	void PrevWeaponExit () {
		degubTxt.text = "Prev Weapon Released";
		degubTxt.text = "Next Weapon Released";
		// Wraps backward: index 0 goes to 4.
		if (weaponIndex > 0) {
			weaponIndex--;
		} else {
			weaponIndex = weapons.GetLength(0) - 1;
		}
		Debug.Log ("weaponIndex: " + weaponIndex);
		weapons_btn.onNormal = weapons[weaponIndex, 0];
		weapons_btn.onPressed = weapons[weaponIndex, 1];
		weapons_btn.Reset();
	}

	/// <summary>
	/// Same scaling as ScreenInput.ResizeRect: x by the width ratio, y and size by the height
	/// ratio, so buttons keep their authored aspect.
	/// </summary>
	private Rect ResizeRect (Rect orig) {
		Rect newRect;
		float heightRatio, widthRatio;
		float screenHeight = Screen.height;
		float screenWidth = Screen.width;
		heightRatio = screenHeight / 768f;
		widthRatio = screenWidth / 1024f;
		newRect = new Rect (orig.x * widthRatio, orig.y * heightRatio,
		                    orig.width * heightRatio, orig.height * heightRatio);
		return newRect;
	}

	private Rect ResizeRectProp (Rect orig) {
		Rect newRect;
		float heightRatio, widthRatio;
		float screenHeight = Screen.height;
		float screenWidth = Screen.width;
		heightRatio = screenHeight / 768f;
		widthRatio = screenWidth / 1024f;
		newRect = new Rect (orig.x * widthRatio, orig.y * heightRatio,
		                    orig.width * widthRatio, orig.height * heightRatio);
		return newRect;
	}

	private static Vector2 ScreenResizeProportion() {
		float heightRatio, widthRatio;
		float screenHeight = Screen.height;
		float screenWidth = Screen.width;
		heightRatio = screenHeight / 768f;
		widthRatio = screenWidth / 1024f;
		return new Vector2 (widthRatio, heightRatio);
	}

	/// <summary>
	/// ammoPos is not scaled here; Start derives it from the scaled weaponsPos.
	/// </summary>
	private void ResizeRects () {
		boostPos = ResizeRect (boostPos);
		cameraPos = ResizeRect (cameraPos);
		machinegunPos = ResizeRect (machinegunPos);
		weaponsPos = ResizeRect (weaponsPos);
		nextWeaponPos = ResizeRect (nextWeaponPos);
		prevWeaponPos = ResizeRect (prevWeaponPos);
		pausePos = ResizeRect (pausePos);
		radarPos = ResizeRect (radarPos);
	}
}
