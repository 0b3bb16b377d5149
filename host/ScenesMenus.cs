// The start: the scenes between the title and a mission: the mission select (a globe with the
// mission spots), the hangar (briefing, airplane store, weapons store, takeoff) and the loading
// screen. The shipped airplanes, weapons and missions come from Content.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The sprite-UI toolkits that UIManager hands out, under one "UI" object with its camera.</summary>
		static UIManager MenuToolkits () {
			// Builds the "UI" root, then four UIToolkit children, each stored in its own UIManager
			// slot; the hangar's store, plane menu and briefing below read those slots, so this
			// call has to come before them.
			GameObject go = Obj("UI");
			Add<UI>(go);
			UIManager ui = Add<UIManager>(go);
			ui.uiText = Add<UIToolkit>(Obj("UIText", go.transform));
			ui.uiGameplay = Add<UIToolkit>(Obj("UIGameplay", go.transform));
			ui.uiHangarEnd = Add<UIToolkit>(Obj("UIHangarEnd", go.transform));
			ui.screenInput = Add<UIToolkit>(Obj("ScreenInput", go.transform));
			return ui;
		}

		/// <summary>
		/// Adds an Animation and one empty clip per (name, length) pair, registered under that same
		/// name, so the clip can later be played by name; called with no pairs, the component gets
		/// no clips.
		/// </summary>
		static Animation Anim (GameObject go, params (string name, float length)[] clips) {
			Animation a = Add<Animation>(go);
			foreach (var c in clips) a.AddClip(new AnimationClip(c.name, c.length), c.name);
			return a;
		}

		/// <summary>
		/// Creates a named child at a local position with a uniform scale, plus a MeshRenderer
		/// whose shared material is a new material of the given name; the renderer is returned, and
		/// callers that need the object take its gameObject.
		/// </summary>
		static MeshRenderer Model (string name, Transform parent, Vector3 localPos, float scale, string material) {
			GameObject go = Obj(name, parent);
			go.transform.localPosition = localPos;
			go.transform.localScale = Vector3.one * scale;
			MeshRenderer r = Add<MeshRenderer>(go);
			r.sharedMaterial = new Material(material);
			return r;
		}

		/// <summary>
		/// Only the position is set here; callers fill in the TextMesh text and look.
		/// </summary>
		static TextMesh Text3D (string name, Transform parent, Vector3 localPos) {
			GameObject go = Obj(name, parent);
			go.transform.localPosition = localPos;
			return Add<TextMesh>(go);
		}

		/// <summary>A Button3D whose corners c00 (top left on screen) .. c11 sit half a size off its centre, for an object turned to face the camera (LookAt: local x runs to the screen's left).</summary>
		static Button3D Button3DAt (string name, Transform parent, Vector3 localPos, float halfW, float halfH) {
			// Worked: with halfW and halfH 0.8, as for the map spot, c00 sits at (0.8, 0.8) and
			// c11 at (-0.8, -0.8), a 1.6 by 1.6 square; c00 takes +halfW because, once the object
			// faces the camera, positive local x points to the screen's left.
			GameObject go = Obj(name, parent);
			go.transform.localPosition = localPos;
			Button3D b = Add<Button3D>(go);
			b.c00 = Obj("c00", go.transform).transform; b.c00.localPosition = new Vector3(halfW, halfH, 0f);
			b.c01 = Obj("c01", go.transform).transform; b.c01.localPosition = new Vector3(-halfW, halfH, 0f);
			b.c10 = Obj("c10", go.transform).transform; b.c10.localPosition = new Vector3(halfW, -halfH, 0f);
			b.c11 = Obj("c11", go.transform).transform; b.c11.localPosition = new Vector3(-halfW, -halfH, 0f);
			// The button's model is its own object, the one that holds the four corners.
			b.model = go;
			return b;
		}

		// ---- mission select ----

		static void BuildMissionScreen () {
			// The camera is placed 30 units down -z from the origin, the side toward which the
			// mission spots' directions point.
			Camera cam = MainCamera();
			cam.transform.position = new Vector3(0f, 0f, -30f);
			UISounds();
			Music("menu");

			WindowMessage window = Add<WindowMessage>(Obj("WindowMessage"));
			window.backGround = Tex("window-bg");

			// The globe: the parent tilts, the child spins (RotateDragSphere).
			GameObject earthObj = Obj("Earth");
			RotateDragSphere earth = Add<RotateDragSphere>(earthObj);
			// Earth, then Tilt, then Globe: the drag component sits on the root and gets the
			// innermost Globe as childObj.
			GameObject globe = Obj("Globe", Obj("Tilt", earthObj.transform).transform);
			Model("Model", globe.transform, Vector3.zero, 20f, "earth");
			earth.childObj = globe;
			earth.rotSpeed = 0.3f;
			earth.inertia = 5f;
			earth.centerSpeed = 0.5f;

			MInfoSelector selector = Add<MInfoSelector>(Obj("MInfoSelector"));
			// The selector's parent is the spinning Globe, and the earth model also hangs under
			// it.
			selector.parent = globe.transform;
			selector.lookAt = cam.transform;
			selector.earth = earth;
			// vanilla takes the spots prefab built by MissionSpots.
			selector.vanilla = MissionSpots();

			Transform canvas = Obj("Canvas").transform;
			SelectMission select = Add<SelectMission>(Obj("SelectMission"));
			select.mInfoSelector = selector;
			select.earth = earth;
			select.canvas = canvas.gameObject;
			// The canvas is both the screen's canvas and the only entry in toDeactivate.
			select.toDeactivate = new List<GameObject> { canvas.gameObject };
			Btn("Back", canvas, "MENU_BACK", select.Back);
			select.backBtnProp = new Rect(2, 2, 0, 12);
			select.textProp = new Rect(0, 45, 100, 10);
			select.textSizeProp = 0.04f;
			select.textStyle.alignment = TextAnchor.MiddleCenter;
			select.cameras = new[] { cam };
			select.fovConstant = 80f;
		}

		/// <summary>The mission spots prefab (MInfoContainer): one spot a shipped mission on the globe's face toward the camera.</summary>
		static GameObject MissionSpots () {
			// Engine.CreateAsset runs the builder and returns the object it yields. The container
			// gets one child spot per shipped mission, and missionInfos is sized to the mission
			// count, so entry i pairs spot i with mission i.
			return Engine.CreateAsset(() => {
				GameObject root = Obj("MissionSpots");
				MInfoContainer container = Add<MInfoContainer>(root);
				container.mInfoPref = MissionSpotPrefab();
				Mission[] missions = Content.Missions();
				// Spot i takes direction i; all three point toward -z. Worked: (-0.25, 0.15, -1)
				// has length about 1.042, so spot 0 lands near (-2.45, 1.47, -9.79), which is 10.2
				// units from the centre.
				Vector3[] dirs = { new Vector3(-0.25f, 0.15f, -1f), new Vector3(0.3f, -0.2f, -1f), new Vector3(0.1f, 0.45f, -1f) };
				container.missionInfos = new MInfo[missions.Length];
				for (int i = 0; i < missions.Length; i++) {
					GameObject spot = Obj("Spot" + i, root.transform);
					spot.transform.localPosition = dirs[i].normalized * 10.2f;
					// Every spot shares the target screen position (30, 50, 0), and its optional
					// mission is taken straight from the mission's extraMission.
					container.missionInfos[i] = new MInfo {
						transform = spot.transform, mission = missions[i],
						targetScrnPos = new Vector3(30f, 50f, 0f), optionalMission = missions[i].extraMission
					};
				}
				return root;
			});
		}

		/// <summary>One map spot (MissionInfo): the spot button with its progress text, the thumbnail and the dialog with name, reward, type and the Select button.</summary>
		static GameObject MissionSpotPrefab () {
			// Builds the prefab that MissionSpots hands to the container as mInfoPref.
			return Engine.CreateAsset(() => {
				GameObject root = Obj("MissionInfo");
				MissionInfo info = Add<MissionInfo>(root);
				Add<LookAtTarget>(root);
				info.centerSpeed = 0.5f;

				info.mapSpot = Button3DAt("Spot", root.transform, Vector3.zero, 0.8f, 0.8f);
				// The renderer and HideWhenInvisible go on the spot button's own object, so
				// spotRend is the renderer of the clickable spot itself.
				MeshRenderer spotRend = Add<MeshRenderer>(info.mapSpot.gameObject);
				spotRend.sharedMaterial = new Material("spot");
				info.spotRend = spotRend;
				info.renderHide = Add<HideWhenInvisible>(info.mapSpot.gameObject);
				info.progressTxt = Text3D("Progress", root.transform, Vector3.zero);
				info.thumb = Model("Thumb", root.transform, new Vector3(0f, 1.6f, 0f), 0.8f, "thumb");
				// Beside spotRend, MissionInfo keeps three more materials: locked, checked and
				// extra.
				info.lockedMaterial = new Material("spot-locked");
				info.checkedMaterial = new Material("spot-checked");
				info.freeMaterial = new Material("spot-extra");
				// Five badge textures, kept in order from badge0 to badge4.
				info.badgesTextures = new Texture[] { Tex("badge0"), Tex("badge1"), Tex("badge2"), Tex("badge3"), Tex("badge4") };

				GameObject dialog = Obj("Dialog", root.transform);
				// The dialog is moved 5 units along local -x. Under the facing rule of Button3DAt,
				// that is toward the screen's right of the spot.
				dialog.transform.localPosition = new Vector3(-5f, 0f, 0f);
				// The dialog gets two clips, showOut and showIn, each 0.3 seconds long.
				Anim(dialog, ("showOut", 0.3f), ("showIn", 0.3f));
				info.dialog = dialog;
				info.missionName = Text3D("Name", dialog.transform, new Vector3(0f, 2f, 0f));
				info.missionReward = Text3D("Reward", dialog.transform, new Vector3(0f, 1f, 0f));
				info.missionType = Text3D("Type", dialog.transform, new Vector3(0f, 0f, 0f));
				// The Select button is 3 by 1.2 units and sits 1.5 below the dialog's centre. Its
				// label is made as its child, so it moves with the button.
				info.selectMissison = Button3DAt("Select", dialog.transform, new Vector3(0f, -1.5f, 0f), 1.5f, 0.6f);
				info.selectTxt = Text3D("SelectTxt", info.selectMissison.transform, Vector3.zero);
				return root;
			});
		}

		// ---- hangar ----

		static void BuildHangarScreen () {
			// The hangar adds the weapon, plane and mission managers from Content before anything
			// else; the loading scene adds only the mission manager.
			Content.AddWeaponManager();
			Content.AddPlaneManager();
			Content.AddMissionManager();
			UIManager ui = MenuToolkits();
			UISounds();
			Music("menu");
			// The fade, with its 0.8 value, is passed to the hangar further down.
			FadeInOut fade = Fade(0.8f);

			// The lift with the plane spot, and the hangar camera that orbits it.
			GameObject lift = Obj("Lift");
			Anim(lift, ("down", 0.5f), ("up", 0.5f));
			GameObject planeSpot = Obj("PlaneSpot", lift.transform);
			Anim(planeSpot, ("takeoff", 3f));
			GameObject elevator = Obj("Elevator");
			// The elevator's Animation is added with no clips.
			Add<Animation>(elevator);

			Camera cam = MainCamera();
			cam.name = "HangarCamera";
			cam.transform.position = new Vector3(0f, 3f, -14f);
			// The orbit circles the plane spot at a distance of 14.
			MouseOrbitImproved orbit = Add<MouseOrbitImproved>(cam.gameObject);
			orbit.target = planeSpot.transform;
			orbit.distance = 14f;
			CamLookAt look = Add<CamLookAt>(cam.gameObject);
			look.target = planeSpot.transform;
			look.damping = 2f;
			// CamLookAt aims at the same spot but starts disabled; the Hangar is given both it and
			// the orbit.
			look.enabled = false;

			// The briefing has to be built before the Hangar, because hangar.followTgt copies the
			// briefing's FollowTargetLerp.
			BriefingScreen briefing = Briefing(ui);

			Hangar hangar = Add<Hangar>(Obj("Hangar"));
			hangar.orbitControll = orbit;
			hangar.camLook = look;
			hangar.followTgt = briefing.followTgt;
			hangar.upperCamPos = Obj("UpperCamPos").transform;
			hangar.lookCamPos = Obj("LookCamPos").transform;
			hangar.elevator = elevator;
			hangar.planeSpot = planeSpot;
			hangar.fade = fade;
			// upBtn gets an empty rect and no textures.
			hangar.upBtn = new TouchButton(new Rect(), null, null);
			hangar.takeOffBtnPos = new Rect(0, 80, 0, 18);
			hangar.backBtnPos = new Rect(2, 2, 0, 12);
			hangar.storeBtnPos = new Rect(2, 80, 0, 18);
			hangar.armsBtnPos = new Rect(20, 80, 0, 18);
			hangar.takeOffTex = Tex("takeoff"); hangar.takeOffOn = Tex("takeoff-on");
			hangar.backTex = Tex("back"); hangar.backTexOn = Tex("back-on");
			hangar.storeTex = Tex("store"); hangar.storeTexOn = Tex("store-on");
			hangar.armsTex = Tex("arms"); hangar.armsTexOn = Tex("arms-on");
			hangar.confirmProp = new Rect(20, 25, 60, 50);
			hangar.bgConfirm = Tex("confirm-bg");
			hangar.hangarMat = new Material("hangar");
			hangar.snd_error = Clip("error", 0.3f);
			// fontProp is 0.03, the same kind of size value the briefing and stores use.
			hangar.fontProp = 0.03f;

			// The hangar's own buttons, and the takeoff confirmation with no ammo.
			Transform canvas = Obj("HangarCanvas").transform;
			Btn("Back", canvas, "MENU_BACK", hangar.Back);
			Btn("TakeOff", canvas, "HANG_TAKEOFF", hangar.TakeOff);
			// The no-ammo confirmation is a child of the hangar canvas. It holds the message, a
			// second TakeOff wired to ConfirmTakeOff instead of TakeOff, and a Weapons button
			// wired to ShowWeaponStore; the hangar keeps it as confirmCanvas.
			GameObject confirm = Obj("ConfirmTakeOff", canvas);
			Label("Message", confirm.transform, "HANG_NO_AMMO");
			Btn("TakeOff", confirm.transform, "HANG_TAKEOFF", hangar.ConfirmTakeOff);
			Btn("Weapons", confirm.transform, "HANG_WPN", hangar.ShowWeaponStore);
			hangar.confirmCanvas = confirm;

			AirplaneStore store = Add<AirplaneStore>(Obj("AirplaneStore"));
			// The store's AudioSource is set not to play on awake.
			Add<AudioSource>(store.gameObject).playOnAwake = false;
			store.lockedTex = Tex("locked"); store.selectedTex = Tex("selected");
			store.planeIcnProp = new Rect(5, 72, 90, 20);
			// The plane strip has 3 buttons spaced 0.02 apart, with prev and next rects at either
			// edge.
			store.numButtns = 3;
			store.btnSpacing = 0.02f;
			store.prevBtnProp = new Rect(0, 75, 5, 15);
			store.nextBtnProp = new Rect(95, 75, 5, 15);
			store.buyBtnProp = new Rect(40, 60, 20, 10);
			store.backTex = Tex("back"); store.backPressTex = Tex("back-on"); store.selectTex = Tex("select");
			store.backProp = new Rect(2, 2, 0, 12);
			store.moneyProp = new Rect(70, 2, 28, 8);
			store.moneyTxtRct = new Rect(72, 3, 24, 18);
			store.centerMsgProp = new Rect(0, 10, 100, 60);
			store.centerArrowProp = new Rect(45, 40, 10, 10);
			store.descriptProp = new Rect(2, 15, 35, 40);
			store.descriptTextProp = new Rect(4, 17, 31, 36);
			store.infoProp = new Rect(63, 15, 35, 40);
			store.infoTextProp = new Rect(65, 17, 31, 36);
			store.priceProp = new Rect(2, 57, 35, 8);
			store.priceTxtRct = new Rect(4, 58, 31, 6);
			store.hangarObj = lift;
			store.planeSpot = planeSpot.transform;
			// Toolkit mapping: uiText is used for text, uiHangarEnd for airplane icons and
			// uiGameplay for hangar icons; AirplaneMenuSelection below uses the same mapping.
			store.toolkitText = ui.uiText;
			store.airplaneIcons = ui.uiHangarEnd;
			store.hangarIcons = ui.uiGameplay;
			store.snd_error = Clip("error", 0.3f);
			store.planeMaterial = new Material("plane");
			Transform storeCanvas = Obj("StoreCanvas").transform;
			store.canvas = storeCanvas.gameObject;
			Btn("Back", storeCanvas, "MENU_BACK", store.Back);
			// The store keeps the Buy and Select buttons that Btn returns; its Back button is not
			// kept.
			store.buy = Btn("Buy", storeCanvas, "HANG_BUY", store.Buy);
			store.select = Btn("Select", storeCanvas, "MENU_SELECT", store.SelectBtnAct);

			// The locked-plane window starts on its own (autoStart) and is handed to the store as
			// planeLockedWindow.
			NewContentWindow locked = Add<NewContentWindow>(Obj("PlaneLockedWindow"));
			locked.autoStart = true;
			locked.bgTexName = "window.png";
			locked.blackoutTexName = "simplelifebar.png";
			locked.bgPos.position = new Rect(20, 20, 60, 60);
			locked.blackoutPos.position = new Rect(0, 0, 100, 100);
			locked.textProp = 0.0025f;
			locked.titleColor = Color.white;
			locked.messageColor = Color.white;
			store.planeLockedWindow = locked;

			AirplaneMenuSelection menu = Add<AirplaneMenuSelection>(Obj("AirplaneMenuSelection"));
			menu.airplaneIcons = ui.uiHangarEnd;
			menu.textToolkit = ui.uiText;
			menu.hangarIcons = ui.uiGameplay;
			menu.horizontalLayoutPos = new Rect(0, 72, 100, 24);
			menu.buttonHeightProp = 0.18f;
			menu.animationTime = 0.3f;
			menu.animXAmnt = 1100;
			// One colour for each of the three plane generations.
			menu.firstGenCol = Color.white;
			menu.secondGenCol = new Color(0.8f, 0.9f, 1f);
			menu.thirdGenCol = new Color(1f, 0.85f, 0.6f);

			WeaponsStore weapons = Add<WeaponsStore>(Obj("WeaponsStore"));
			Add<AudioSource>(weapons.gameObject).playOnAwake = false;
			GameObject weaponCam = Obj("WeaponCamera");
			// The weapon store gets its own camera object, which the weapon models hang under.
			weapons.storeCam = Add<Camera>(weaponCam);
			weapons.planeIcnProp = new Rect(5, 78, 90, 16);
			weapons.numButtns = 5;
			weapons.weaponAreaProp = new Rect(2, 15, 30, 55);
			weapons.weaponBGProp = new Rect(17, 42, 30, 55);
			weapons.wpnAddProp = new Rect(0, 0, 40, 20);
			weapons.wpnRmvProp = new Rect(0, 50, 40, 20);
			weapons.infAmntProp = new Rect(50, 40, 50, 20);
			weapons.btnAmntProp = new Rect(60, 0, 40, 30);
			weapons.backProp = new Rect(2, 2, 0, 12);
			weapons.wpnMdls = new GameObject[5];
			// Five models, weapon0 to weapon4, all placed at the same local point 3 units along
			// the weapon camera's z. The array length matches numButtns and the five entries of
			// autoBuyAmmount.
			for (int i = 0; i < 5; i++) weapons.wpnMdls[i] = Model("WeaponModel" + i, weaponCam.transform, new Vector3(0f, 0f, 3f), 1f, "weapon" + i).gameObject;
			weapons.descriptProp = new Rect(66, 15, 32, 30);
			weapons.descriptTextProp = new Rect(68, 17, 28, 26);
			weapons.infoProp = new Rect(0, 15, 30, 40);
			weapons.priceProp = new Rect(66, 48, 32, 8);
			weapons.priceTxtProp = new Rect(68, 49, 28, 18);
			weapons.amntProp = new Rect(36, 60, 20, 18);
			weapons.wpnNameProp = new Rect(36, 15, 28, 18);
			weapons.buyAllProp = new Rect(0, 60, 0, 12);
			// Auto-buy amounts by weapon index: 2, 1, 1, 1, 3.
			weapons.autoBuyAmmount = new[] { 2, 1, 1, 1, 3 };
			weapons.buyAllSnd = Clip("buy-all", 0.6f);
			weapons.textToolkit = ui.uiText;
			weapons.hangarIcons = ui.uiGameplay;
			Transform weaponsCanvas = Obj("WeaponsCanvas").transform;
			weapons.canvas = weaponsCanvas.gameObject;
			Btn("Back", weaponsCanvas, "MENU_BACK", weapons.Back);
			Btn("BuyAll", weaponsCanvas, "HANG_BUY_ALL", weapons.BuyAll);
			// This TakeOff button calls the hangar's TakeOff, the same handler as the hangar
			// canvas's TakeOff button.
			Btn("TakeOff", weaponsCanvas, "HANG_TAKEOFF", hangar.TakeOff);

			// The promo of a plane that this version does not offer.
			AdMessage ad = Add<AdMessage>(Obj("AdMessage"));
			ad.siteURL = "https://www.example.com/aircombat";
			ad.playstoreURL = "market://details?id=com.example.aircombat.full";
			ad.amazonURL = "amzn://apps/android?p=com.example.aircombat.full";
			ad.itunesURL = "https://apps.example.com/aircombat-full";
			// The ad canvas holds a title label with no text key, one promo label kept in
			// messages, and GetIt and Back buttons.
			Transform adCanvas = Obj("AdCanvas").transform;
			ad.canvas = adCanvas.gameObject;
			ad.titleTxt = Label("Title", adCanvas, null);
			ad.messages = new[] { Label("Promo", adCanvas, "AD_FULL_VERSION").gameObject };
			Btn("GetIt", adCanvas, "AD_GET", ad.CenterBtnAct);
			Btn("Back", adCanvas, "MENU_BACK", ad.Back);
		}

		/// <summary>The briefing room: its camera (with the entry, exit and flyby clips), projector and notebook, and the Skip button.</summary>
		static BriefingScreen Briefing (UIManager ui) {
			GameObject camObj = Obj("BriefingCamera");
			// The camera starts at (0, 2, -40), which is 10 units behind the projector at (0, 2,
			// -30); that is the distance the orbit gets below.
			camObj.transform.position = new Vector3(0f, 2f, -40f);
			Add<Camera>(camObj);
			// Three clips: briefing_in (1 s), briefing_out (0.8 s) and briefing_flyby (1.5 s).
			Animation camAnim = Anim(camObj, ("briefing_in", 1f), ("briefing_out", 0.8f), ("briefing_flyby", 1.5f));
			FollowTargetLerp follow = Add<FollowTargetLerp>(camObj);
			MouseOrbitImproved briefLook = Add<MouseOrbitImproved>(camObj);
			// The camera object is left inactive at build time; BriefingScreen holds it as
			// cameraObj.
			camObj.SetActive(false);

			GameObject projector = Obj("Projector");
			projector.transform.position = new Vector3(0f, 2f, -30f);
			briefLook.target = projector.transform;
			briefLook.distance = 10f;

			BriefingScreen briefing = Add<BriefingScreen>(Obj("BriefingScreen"));
			briefing.cameraObj = camObj;
			briefing.cameraAnim = camAnim;
			briefing.projectorGroup = projector;
			briefing.followTgt = follow;
			briefing.camLook = briefLook;
			briefing.timeToTurnOn = 0.5f;
			briefing.projectorRend = Model("Screen", projector.transform, Vector3.zero, 4f, "projector");
			// The projector's screen is a child scaled 4, while the notebook is placed on its own
			// at (2, 1, -32).
			briefing.noteBookRend = Model("Notebook", null, new Vector3(2f, 1f, -32f), 1f, "notebook");
			briefing.msgInterval = 1.5f;
			briefing.typingInterval = 0.03f;
			// skipAllBtn gets an empty rect and no textures, like the hangar's upBtn.
			briefing.skipAllBtn = new TouchButton(new Rect(), null, null);
			briefing.toolkitText = ui.uiText;
			briefing.toolkitInGame = ui.uiGameplay;
			briefing.msgPosProp = new Rect(12, 72, 76, 22);
			briefing.msgBgProp = new Rect(10, 70, 80, 26);
			briefing.skipAllProp = new Rect(0, 2, 0, 12);
			Transform canvas = Obj("BriefingCanvas").transform;
			briefing.canvas = canvas.gameObject;
			Btn("Skip", canvas, "MENU_SKIP", briefing.SkipAll);
			return briefing;
		}

		// ---- loading ----

		static void BuildLoadingScreen () {
			// The loading scene sets up a camera, UI sounds, the sprite toolkits and the mission
			// manager before the Loading component.
			MainCamera();
			UISounds();
			MenuToolkits();
			Content.AddMissionManager();
			Loading loading = Add<Loading>(Obj("Loading"));
			loading.loadIcon = Tex("loading-icon");
			loading.msgPos = new Rect(10, 65, 80, 25);
			loading.loadIconPos = new Rect(88, 85, 0, 12);
			loading.rotateSpeed = 180f;
			loading.changeTime = 4f;
			// The background is scaled 10 and placed 10 units along z.
			loading.bgRenderer = Model("Background", null, new Vector3(0f, 0f, 10f), 10f, "loading-bg");
		}
	}
}
