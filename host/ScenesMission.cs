// The start: the mission scenes. The shipped missions' scenes share one build, MissionScene: the
// player's plane, the controllers, the HUD and touch input, the pools, the cameras; each scene then
// places its enemies.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Each mission scene passes its ID (0, 1 or 2) to the shared build first; whatever is
		/// placed afterwards uses the layers and managers that build sets up.
		/// </summary>
		static void BuildMission1 () { MissionScene(0); PlaceTestEnemy(); PlaceDestroyMission(); }
		static void BuildMission2 () { MissionScene(1); PlaceDefendMission(); }
		static void BuildMission3 () { MissionScene(2); PlaceTestEnemy(); Timer(1); }

		/// <summary>Where the player starts: low over the ground, heading north (+z).</summary>
		static readonly Vector3 PlayerStart = new Vector3(0f, 45f, 0f);

		// The project's layers (named on first use) and its layer collision matrix: nobody's shots
		// touch their own side.
		static int playerLayer, playerAmmoLayer, enemyLayer, enemyAmmoLayer, terrainLayer, zoneLayer;

		/// <summary>
		/// Returns the layer's index if the name already exists. Otherwise it claims the first
		/// empty slot from 8 upward, so a later call with the same name returns the same index.
		/// </summary>
		static int Layer (string name) {
			int l = LayerMask.NameToLayer(name);
			if (l >= 0) return l;
			// Worked: on a table where 8 and up are all empty, MissionLayers gets Player 8,
			// PlayerAmmo 9, Enemy 10, EnemyAmmo 11, Terrain 12, Minimap 13 and Zones 14.
			for (l = 8; l < 32 && LayerMask.LayerNames[l] != ""; l++) {}
			LayerMask.LayerNames[l] = name;
			return l;
		}

		/// <summary>
		/// Runs at the start of every mission scene. The layer fields are static, and a repeat run
		/// finds the names already set, so it gets the same indices back.
		/// </summary>
		static void MissionLayers () {
			playerLayer = Layer("Player");
			playerAmmoLayer = Layer("PlayerAmmo");
			enemyLayer = Layer("Enemy");
			enemyAmmoLayer = Layer("EnemyAmmo");
			terrainLayer = Layer("Terrain");
			Layer("Minimap");
			// Pairs that never collide: the player and its own shots, enemies and theirs, and the
			// default layer 0 and enemy shots.
			Physics.IgnoreLayerCollision(playerLayer, playerAmmoLayer);
			Physics.IgnoreLayerCollision(enemyLayer, enemyAmmoLayer);
			Physics.IgnoreLayerCollision(0, enemyAmmoLayer);
			// The mission's zones (area, air defence) are for the planes, not for what they fire.
			zoneLayer = Layer("Zones");
			Physics.IgnoreLayerCollision(zoneLayer, playerAmmoLayer);
			Physics.IgnoreLayerCollision(zoneLayer, enemyAmmoLayer);
			// The airplane prefabs fly on the player's layer.
			foreach (GameObject plane in Content.Airplanes()) SetLayer(plane, playerLayer);
		}

		static void SetLayer (GameObject go, int layer) {
			// Every descendant is set too, including inactive ones, so a prefab's hidden parts
			// also end up on the layer.
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = layer;
		}

		/// <summary>The parts every mission scene holds: player, controllers, HUD, input, pools, cameras.</summary>
		static void MissionScene (int missionID) {
			// Layers come first, because the terrain, player, hitbox and ammo built below read the
			// layer fields; before the first MissionLayers call those fields are still 0.
			MissionLayers();
			UISounds();
			MusicController music = Music("mission");

			// Opened on its own (as in the editor) the scene's WeaponManager carries half of each
			// weapon; coming from the hangar the kept one is used and this one removes itself.
			WeaponManager weapons = Content.AddWeaponManager();
			// Each container keeps half its maximum; for example, a maxAmount of 40 gives 20.
			foreach (CAmmoContainer c in weapons.weapons) c.amount = c.maxAmount / 2;

			// The UI is built before TouchInput and the plane manager, since TouchInput reads its
			// toolkits.
			UIManager ui = MissionUI();
			PlaneManager planes = Content.AddPlaneManager();

			GameObject light = Obj("Directional light");
			Add<Light>(light).type = LightType.Directional;
			light.transform.rotation = Quaternion.Euler(50f, -30f, 0f);

			GameObject ground = Obj("Terrain");
			ground.tag = "Terrain";
			ground.layer = terrainLayer;
			// The ground box is 40000 by 10 by 40000 and centred at y -5, so its top lies at y 0;
			// the player starts 45 above it.
			Add<BoxCollider>(ground).size = new Vector3(40000f, 10f, 40000f);
			ground.transform.position = new Vector3(0f, -5f, 0f);

			// The player: the rig that flies (MoverController) and the plane that follows it.
			GameObject mover = Obj("PlayerMover");
			mover.transform.position = PlayerStart;
			// The rig's body is kinematic and has no gravity.
			Rigidbody moverBody = Add<Rigidbody>(mover);
			moverBody.useGravity = false;
			moverBody.isKinematic = true;
			Add<AudioSource>(mover).playOnAwake = false;
			MoverController mc = Add<MoverController>(mover);
			mc.boostAudio = Clip("boost", 2f);
			// All three masks hold only the terrain layer; with Terrain on layer 12, each one is 1
			// << 12 = 4096.
			mc.altitudeMask = 1 << terrainLayer;
			mc.detectCollision = 1 << terrainLayer;
			mc.aimAssistMask = 1 << terrainLayer;

			// The plane is built after the mover because it copies the mover's position and takes
			// the mover as its AirplaneMotion target.
			GameObject player = PlayerPlane(mover);

			// The camera rig is built after the plane because it places itself from the plane's
			// position.
			FollowAirplane follow = CameraRig(player.transform);

			// Radar (top right) and minimap (big view toggled by the radar button), before the
			// touch input that sizes its buttons from them.
			GameObject minimap = Obj("MinimapCamera");
			minimap.transform.position = new Vector3(0f, 6000f, 0f);
			minimap.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			Camera minimapCam = Add<Camera>(minimap);
			minimapCam.orthographic = true;
			// An orthographic size of 3000 shows 6000 units top to bottom, drawn into the middle
			// 60% of the screen (0.2 to 0.8 on each axis) at depth 20.
			minimapCam.orthographicSize = 3000f;
			minimapCam.rect = new Rect(0.2f, 0.2f, 0.6f, 0.6f);
			minimapCam.depth = 20f;
			Add<MinimapCamera>(minimap);

			GameObject radar = Obj("RadarCamera");
			radar.transform.position = new Vector3(0f, 7500f, 0f);
			Camera radarCam = Add<Camera>(radar);
			radarCam.orthographic = true;
			// An orthographic size of 1500 shows a 3000-unit-tall area; no viewport rect is set
			// here.
			radarCam.orthographicSize = 1500f;
			radarCam.depth = 20f;
			Add<RadarCamera>(radar);

			ScreenInput input = TouchInput(ui);
			// The mover controller reads the touch input built just above.
			mc.screenInput = input;

			Add<GameInput>(Obj("GameInput"));
			Hud();

			// Pools: bullets, missiles and bombs, explosions.
			GameObject ammo = Obj("AmmoPool");
			Add<AudioSource>(ammo).playOnAwake = false;
			AmmoPool ammoPool = Add<AmmoPool>(ammo);
			ammoPool.ammoHitSnds = new[] { Clip("hit1", 0.2f), Clip("hit2", 0.2f) };
			// Pool sizes: 60 player bullets and 40 enemy bullets, each set from the shared prefab
			// that Bullet returns.
			ammoPool.playerBulletAmmount = 60;
			ammoPool.playerBulletPref = Bullet(true).transform;
			ammoPool.enemyBulletAmmount = 40;
			ammoPool.enemyBulletPref = Bullet(false).transform;

			GameObject pool = Obj("MissilePool");
			Add<AudioSource>(pool).clip = Clip("launch", 1f);
			MissilePool missiles = Add<MissilePool>(pool);
			// MissilePrefabs fills the pool's seven prefab slots.
			MissilePrefabs(missiles);

			ExplosionPool explosions = Add<ExplosionPool>(Obj("ExplosionPool"));
			explosions.simpleExp = Explosion("Explosion", 1.5f);
			// Both ExplosionPool slots use prefabs cached by Explosion, with lengths of 1.5 s and
			// 3 s.
			explosions.hugeExp = Explosion("HugeExplosion", 3f);

			// Lock-on, enemy cameras, path followers, bomb aim.
			GameObject lockObj = Obj("LockTarget");
			Add<AudioSource>(lockObj).playOnAwake = false;
			Add<LockTarget>(lockObj).lockedSound = Clip("locked", 0.5f);
			Add<EnemyCameraControl>(Obj("EnemyCameraControl"));
			Add<EnemyManager>(Obj("EnemyManager"));
			BombAimController bombAim = Add<BombAimController>(Obj("BombAim"));
			bombAim.aimPointprefab = BombAimPoint();
			bombAim.distance = 400f;
			// The bomb aim point is placed using terrain hits only, within a distance of 400.
			bombAim.mask = 1 << terrainLayer;

			GameController game = Add<GameController>(Obj("GameController"));
			game.missionTime = 600f;
			game.music = music;
			// PauseMenus fills the game's eventSystem, inGameMenu, adjustAccel, inOptions and
			// confirmDial.
			PauseMenus(game);

			Mission mission = Add<Mission>(Obj("Mission"));
			Content.SetMission(mission, missionID);
			// The Mission is first set up for this ID, then parented under the object that
			// Content.AddMissionManager returns, with its local pose kept.
			mission.transform.SetParent(Content.AddMissionManager(mission).transform, false);
			Results(missionID, follow);
		}

		// ---- the sprite UI ----

		static UIManager MissionUI () {
			// Built like MenuToolkits, but the fourth toolkit is named "UIScreenInput" and the
			// three enemy colours are also set.
			GameObject go = Obj("UIManager");
			Add<UI>(go);
			UIManager ui = Add<UIManager>(go);
			ui.uiText = Add<UIToolkit>(Obj("UIText", go.transform));
			ui.uiGameplay = Add<UIToolkit>(Obj("UIGameplay", go.transform));
			ui.uiHangarEnd = Add<UIToolkit>(Obj("UIHangarEnd", go.transform));
			ui.screenInput = Add<UIToolkit>(Obj("UIScreenInput", go.transform));
			ui.enemyNameColor = Color.white;
			ui.enemyLifeNormColor = Color.green;
			ui.enemyLifeDangerColor = Color.red;
			return ui;
		}

		/// <summary>
		/// Wraps a rect in a UIScreenPosition.
		/// </summary>
		static UIScreenPosition At (float x, float y, float w, float h) {
			return new UIScreenPosition { position = new Rect(x, y, w, h) };
		}

		/// <summary>The touch controls: the stick on the left, the buttons on the right, pause top left, radar top right.</summary>
		static ScreenInput TouchInput (UIManager ui) {
			GameObject go = Obj("ScreenInput");
			ScreenInput input = Add<ScreenInput>(go);
			input.uiToolkitText = ui.uiText;
			input.uiIcons = ui.screenInput;
			input.uiGameplay = ui.uiGameplay;
			// Pause sits top left and the camera button further right; boost has two positions,
			// right and left; machine gun, weapons, weapon change and ammo are grouped on the
			// right.
			input.pausePos = At(1f, 2f, 8f, 10f);
			input.cameraPos = At(60f, 2f, 8f, 10f);
			input.boostPos = At(86f, 50f, 12f, 16f);
			input.boostPosLeft = At(2f, 70f, 12f, 16f);
			input.machinegunPos = At(86f, 72f, 12f, 16f);
			input.weaponsPos = At(72f, 76f, 12f, 16f);
			input.changeWeaponPos = At(64f, 72f, 7f, 10f);
			input.ammoPos = At(72f, 70f, 12f, 5f);
			// The radar position is a plain Rect, not wrapped by At like the others.
			input.radarPos = new Rect(0f, 10f, 170f, 170f);
			input.boostFadingColor = new Color(1f, 0.6f, 0.6f);
			VirtualJoystickRegion stick = Add<VirtualJoystickRegion>(go);
			// The stick lives on the ScreenInput object itself, in a region on the left side with
			// radius 10.
			stick.region = new Rect(0f, 40f, 40f, 60f);
			stick.radius = 10f;
			return input;
		}

		static void Hud () {
			HUD hud = Add<HUD>(Obj("HUD"));
			hud.lifeProp = new Rect(0f, 1f, 0f, 12f);
			hud.targetDestBottomProp = new Rect(0f, 0f, 30f, 8f);
			hud.targetDestY = 0.3f;
			hud.msgDuration = 2.5f;
			hud.tgtStarttLifeCol = Color.green;
			hud.tgtEndLifeCol = Color.red;
			hud.hudStatsCol = Color.green;

			ScoreManager score = Add<ScoreManager>(Obj("ScoreManager"));
			score.textColor = Color.yellow;
			score.comboInterval = 1.5f;
			score.textScale = 0.013f;
			score.animDuration = 0.3f;
			score.appearDuration = 0.3f;
			score.messageDuration = 2f;
			// The score text is offset by negative amounts on both x and y.
			score.positionPerc = new Rect(-0.2f, -0.2f, 0f, 0f);
			score.startAnimScale = Vector3.one;
			// Score messages animate from scale 1 up to 1.3 on x and y.
			score.targetScale = new Vector3(1.3f, 1.3f, 1f);

			GameObject avatar = Obj("AvatarPlayback");
			Add<AudioSource>(avatar).playOnAwake = false;
			AvatarPlayback playback = Add<AvatarPlayback>(avatar);
			playback.imgPropRct = new Rect(1f, 14f, 0f, 12f);
			playback.txtSpace = 0.1f;
			playback.txtXSize = 4f;

			PilotMessages pilot = Add<PilotMessages>(Obj("PilotMessages"));
			// Warning flags: incoming missile, hard hit, outside the map, mission completed,
			// mission failed and death are warnings; a plain hit and a target destroyed are not.
			pilot.incomingMissile = Radio("PM_INC_MISS", AvtMessage.Icon.AWACS, true);
			pilot.planeHit = Radio("PM_HIT", AvtMessage.Icon.PILOT, false);
			pilot.planeHitHard = Radio("PM_HIT_HARD", AvtMessage.Icon.PILOT, true);
			pilot.targetDestroyed = Radio("PM_TGT_DEST", AvtMessage.Icon.AWACS, false);
			pilot.playerOutsideMap = Radio("PM_OUTSIDE", AvtMessage.Icon.AWACS, true);
			pilot.missionCompleted = Radio("PM_MISS_COMP", AvtMessage.Icon.AWACS, true);
			pilot.missionFailed = Radio("PM_MISS_FAIL", AvtMessage.Icon.AWACS, true);
			pilot.death = Radio("PM_DEATH", AvtMessage.Icon.PILOT, true);

			Add<ArrowPointerController>(Obj("ArrowPointer"));
		}

		static MessageGroup Radio (string tag, AvtMessage.Icon icon, bool warning) {
			// Each radio event is a group holding a single message, shown for 2.5 seconds, with
			// the given tag, icon and warning flag.
			return new MessageGroup { messages = new[] { new AvtMessage { tag = tag, icon = icon, duration = 2.5f, warningMsg = warning } } };
		}

		/// <summary>The pause menu, the in-game options and their dialogs (uGUI and IMGUI).</summary>
		static void PauseMenus (GameController game) {
			// A single canvas holds both the pause menu and the options panel, and one EventSystem
			// object is given to both the game and the menu.
			Transform canvas = Obj("Canvas").transform;
			GameObject events = Obj("EventSystem");
			game.eventSystem = events;

			InGameMenu menu = Add<InGameMenu>(Obj("InGameMenu"));
			menu.canvasMenu = Obj("PauseMenu", canvas);
			menu.evtSystem = events;
			Btn("Resume", menu.canvasMenu.transform, "MENU_RESUME", menu.Back);
			Btn("Options", menu.canvasMenu.transform, "MENU_OPTIONS", menu.Options);
			Btn("Quit", menu.canvasMenu.transform, "MENU_QUIT", menu.Quit);
			game.inGameMenu = menu;

			// The same calibration component goes to the game and to the options.
			AdjustAccelerometer adjust = Calibration();
			game.adjustAccel = adjust;

			InGameOptions opt = Add<InGameOptions>(Obj("InGameOptions"));
			opt.optionsCanvas = Obj("InGameOptions", canvas);
			Transform o = opt.optionsCanvas.transform;
			opt.adjustAccel = adjust;
			opt.tchTgl = Tgl("Touch", o, "OPT_TOUCH", opt.ToggleTouch);
			opt.accTgl = Tgl("Tilt", o, "OPT_ACCEL", opt.ToggleAccel);
			// The touch and tilt toggles are grouped together.
			Group(opt.tchTgl, opt.accTgl);
			// accelTxt is the Text found inside the tilt toggle, so it can only be read after Tgl
			// has built that toggle.
			opt.accelTxt = opt.accTgl.GetComponentInChildren<Text>();
			opt.advTgl = Tgl("Advanced", o, "OPT_ADVANCED", opt.ToggleAdv);
			opt.invTgl = Tgl("Invert", o, "OPT_INVERT", opt.ToggleInvert);
			opt.sensSlider = Sld("Sensitivity", o, "OPT_SENSITIVITY", opt.SetSensitivity);
			// Three standard positions: -200, 0 and 200.
			opt.stdPos = new[] { -200f, 0f, 200f };
			Btn("Back", o, "MENU_BACK", opt.Back);
			game.inOptions = opt;

			game.confirmDial = Dialog();
		}

		// ---- the player ----

		/// <summary>"Player": the plane (from PlaneManager, parented here at Start) with its machine gun, weapons and damage effects, following the rig.</summary>
		static GameObject PlayerPlane (GameObject mover) {
			GameObject player = Obj("Player");
			player.tag = "Player";
			player.layer = playerLayer;
			player.transform.position = mover.transform.position;
			// The player's body is not kinematic, unlike the mover's, but it also has no gravity.
			Rigidbody body = Add<Rigidbody>(player);
			body.useGravity = false;
			Add<AudioSource>(player).playOnAwake = false;

			// Enemy fire hits the plane through this trigger.
			GameObject hitbox = Obj("DestructiveCollider", player.transform);
			hitbox.tag = "DestructiveCollider";
			hitbox.layer = playerLayer;
			SphereCollider hit = Add<SphereCollider>(hitbox);
			// The hit trigger is a sphere of radius 6, on the player's layer.
			hit.radius = 6f;
			hit.isTrigger = true;

			AirplaneMotion motion = Add<AirplaneMotion>(player);
			motion.target = mover;
			// The plane follows the mover with a damping of 30.
			motion.damp = 30f;
			motion.hitParticleRange = new Vector3(3f, 1f, 4f);
			// The four effect particle systems are children of the plane, each a one-shot that
			// does not play on awake.
			motion.damageSmoke = Particles("DamageSmoke", player.transform);
			motion.damageFire = Particles("DamageFire", player.transform);
			motion.groundHitParticle = Particles("GroundHit", player.transform);
			motion.metalHit = Particles("MetalHit", player.transform);
			GameObject crash = Obj("GroundHitSound", player.transform);
			AudioSource crashSound = Add<AudioSource>(crash);
			crashSound.playOnAwake = false;
			crashSound.clip = Clip("crash", 1f);
			motion.groundHitSound = crashSound;

			GameObject gunAudio = Obj("MachinegunAudio", player.transform);
			AudioSource gun = Add<AudioSource>(gunAudio);
			gun.playOnAwake = false;
			// The machine gun's sound loops; the gun fires at a rate of 20.
			gun.loop = true;
			gun.clip = Clip("machinegun", 1f);
			MachineGun mg = Add<MachineGun>(player);
			mg.fireRate = 20f;

			GameObject sounds = Obj("Sounds", player.transform);
			Add<AudioSource>(sounds).playOnAwake = false;
			AirplaneCombat combat = Add<AirplaneCombat>(player);
			// Clips for switching ammo and for an empty weapon.
			combat.switchAmmo = Clip("switch", 0.3f);
			combat.noAmmo = Clip("noammo", 0.3f);
			return player;
		}

		/// <summary>
		/// Sets up a one-shot system: it does not start on awake, does not loop, and runs for 1
		/// second.
		/// </summary>
		static ParticleSystem Particles (string name, Transform parent) {
			ParticleSystem ps = Add<ParticleSystem>(Obj(name, parent));
			ps.playOnAwake = false;
			ps.loop = false;
			ps.duration = 1f;
			return ps;
		}

		/// <summary>The chase camera and its views: outside (Main Camera), rear, cockpit (the plane's), with the sky and arrow cameras and the speed effect.</summary>
		static FollowAirplane CameraRig (Transform target) {
			GameObject rig = Obj("CameraRig");
			// Worked: the target starts at PlayerStart (0, 45, 0), so the rig starts at (0, 51,
			// -25). That is 25 behind and 6 above, the same values given as follow.distance and
			// follow.height.
			rig.transform.position = target.position - Vector3.forward * 25f + Vector3.up * 6f;
			GameObject tilt = Obj("Tilt", rig.transform);
			// Tilt and Pivot are each turned 180 degrees about z; the two turns cancel out, so
			// Pivot starts with the rig's orientation.
			tilt.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
			GameObject pivot = Obj("Pivot", tilt.transform);
			pivot.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);

			Camera main = MainCamera();
			// The main camera is moved under the pivot, keeping its local pose.
			main.transform.SetParent(pivot.transform, false);
			main.farClipPlane = 12000f;

			GameObject rear = Obj("RearCamera", pivot.transform);
			// The rear camera sits 45 ahead on local z and is turned 180 degrees to look back,
			// pitched down by 5.
			rear.transform.localPosition = new Vector3(0f, 2f, 45f);
			rear.transform.localRotation = Quaternion.Euler(5f, 180f, 0f);
			Camera rearCam = Add<Camera>(rear);
			rearCam.farClipPlane = 12000f;

			Camera cockpitCam = Add<Camera>(Obj("CockpitCamera", pivot.transform));
			// The cockpit camera starts disabled and gets a near plane of 0.1.
			cockpitCam.enabled = false;
			cockpitCam.nearClipPlane = 0.1f;
			cockpitCam.farClipPlane = 12000f;

			GameObject arrow = Obj("ArrowCamera", pivot.transform);
			Camera arrowCam = Add<Camera>(arrow);
			// The arrow camera clears only depth and draws at depth 5, on top of the scene.
			arrowCam.clearFlags = CameraClearFlags.Depth;
			arrowCam.depth = 5f;

			GameObject sky = Obj("SkyCamera", pivot.transform);
			Camera skyCam = Add<Camera>(sky);
			// The sky camera, at depth -10, draws before the others.
			skyCam.depth = -10f;

			FollowAirplane follow = Add<FollowAirplane>(rig);
			follow.target = target;
			follow.tiltObj = tilt.transform;
			follow.cam1 = main;
			follow.cam2 = rearCam;
			follow.arrowCam = arrowCam;
			follow.cockpitCam = cockpitCam;
			follow.skyCamTransf = sky.transform;
			follow.distance = 25f;
			follow.height = 6f;
			follow.distDamping = 40f;
			follow.rotationDamping = 10f;

			// The speed-lines effect hangs under the main camera, so it moves with it.
			GameObject effect = Obj("MovementEffect", main.transform);
			MovementEffect moveEffect = Add<MovementEffect>(effect);
			moveEffect.animName = "speedlines";
			moveEffect.inner = SpeedLines("Inner", effect.transform);
			moveEffect.outer = SpeedLines("Outer", effect.transform);
			return follow;
		}

		static GameObject SpeedLines (string name, Transform parent) {
			GameObject go = Obj(name, parent);
			Add<MeshRenderer>(go);
			Animation anim = Add<Animation>(go);
			anim.AddClip(new AnimationClip("speedlines", 1f) { wrapMode = WrapMode.Loop }, "speedlines");
			// The looping "speedlines" clip is also made the default clip.
			anim.clip = anim["speedlines"].clip;
			return go;
		}

		// ---- prefabs of the pools (assets, built once) ----

		static GameObject playerBullet, enemyBullet, explosionPrefab, hugeExplosionPrefab;
		static GameObject simpleMissile, multiMissile, rocket, trail, agm, bomb, enemyMissile;
		static Transform bombAimPoint;

		/// <summary>
		/// Each side's prefab is built once and cached in a static field, so later calls and later
		/// scenes get the same object back.
		/// </summary>
		static GameObject Bullet (bool player) {
			if (player && playerBullet != null) return playerBullet;
			if (!player && enemyBullet != null) return enemyBullet;
			GameObject prefab = Engine.CreateAsset(() => {
				GameObject go = new GameObject(player ? "PlayerBullet" : "EnemyBullet");
				go.tag = "tiro";
				// The layer comes from the layer fields, so MissionLayers must run before the
				// first build.
				go.layer = player ? playerAmmoLayer : enemyAmmoLayer;
				SphereCollider col = go.AddComponent<SphereCollider>();
				col.radius = 1f;
				col.isTrigger = true;
				go.AddComponent<MeshRenderer>();
				BulletController b = go.AddComponent<BulletController>();
				b.bulletType = player ? BulletType.Player : BulletType.Enemy;
				b.bulletSpeed = player ? 1000f : 1200f; // TankAI leads its aim for 1200
				// Player shots travel up to 1000 and deal 5 damage; enemy shots travel up to 800
				// and deal 2.
				b.maxDist = player ? 1000f : 800f;
				b.damage = player ? 5f : 2f;
				return go;
			});
			if (player) playerBullet = prefab; else enemyBullet = prefab;
			return prefab;
		}

		static GameObject Explosion (string name, float seconds) {
			bool huge = name.StartsWith("Huge");
			// The cache slot depends only on whether the name starts with "Huge". The name and
			// seconds therefore only count on the first build; a later call with other seconds
			// gets the first prefab.
			GameObject cached = huge ? hugeExplosionPrefab : explosionPrefab;
			if (cached != null) return cached;
			GameObject prefab = Engine.CreateAsset(() => {
				GameObject go = new GameObject(name);
				go.tag = "Particle";
				go.AddComponent<AudioSource>().playOnAwake = false;
				ExplosionController e = go.AddComponent<ExplosionController>();
				// Clip names are the prefab name plus "-far" or "-near", each lasting the
				// explosion's seconds.
				e.farSound = Clip(name + "-far", seconds);
				e.nearSound = Clip(name + "-near", seconds);
				e.distance = 600f;
				GameObject fx = new GameObject("Particles");
				fx.transform.SetParent(go.transform, false);
				ParticleSystem ps = fx.AddComponent<ParticleSystem>();
				ps.playOnAwake = false;
				ps.loop = false;
				ps.duration = seconds;
				e.particle = ps;
				return go;
			});
			if (huge) hugeExplosionPrefab = prefab; else explosionPrefab = prefab;
			return prefab;
		}

		static Transform BombAimPoint () {
			// Built once and cached as a Transform.
			if (bombAimPoint == null) bombAimPoint = Engine.CreateAsset(() => {
				GameObject go = new GameObject("BombAimPoint");
				go.AddComponent<MeshRenderer>().sharedMaterial = new Material("bomb-aim");
				return go;
			}).transform;
			return bombAimPoint;
		}

		static GameObject Child (string name, GameObject parent, Vector3 localPos) {
			GameObject go = new GameObject(name);
			// The child is parented without keeping world pose, then given its local position.
			go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = localPos;
			return go;
		}

		/// <summary>A pooled missile of the player's (or an enemy's): body with its flame, flight values.</summary>
		static T Missile<T> (string name, MissilePool.Type type, float maxSpeed, float accel, float lifetime, float damage) where T : MissileController {
			GameObject go = new GameObject(name);
			// Only the ENEMY_SIMPLE type counts as an enemy missile.
			bool enemy = type == MissilePool.Type.ENEMY_SIMPLE;
			go.layer = enemy ? enemyAmmoLayer : playerAmmoLayer;
			T m = go.AddComponent<T>();
			m.type = type;
			m.maxSpeed = maxSpeed;
			m.velocityAdd = accel;
			m.lifetime = lifetime;
			m.damage = damage;
			m.minAimDistance = 20f;
			m.explosionType = ExplosionPool.ExplosionType.simple;
			// Enemy missiles hit the player and terrain; all others hit layer 0, enemies and
			// terrain. Worked, with layers 8 to 12: enemy mask 256 | 4096 = 4352, player mask 1 |
			// 1024 | 4096 = 5121.
			m.mask = enemy ? 1 << playerLayer | 1 << terrainLayer : 1 | 1 << enemyLayer | 1 << terrainLayer;
			m.missile = Child("Body", go, Vector3.zero);
			m.missile.AddComponent<MeshRenderer>();
			// The flame sits 1.5 units behind the body on local z.
			m.flameRenderer = Child("Flame", m.missile, new Vector3(0f, 0f, -1.5f)).AddComponent<MeshRenderer>();
			m.flameRenderer.sharedMaterial = new Material("missile-flame");
			m.transf = go.transform;
			return m;
		}

		static void MissilePrefabs (MissilePool pool) {
			// All seven prefabs are built together the first time; later scenes skip this block
			// and only copy them into the new pool.
			if (simpleMissile == null) {
				simpleMissile = Engine.CreateAsset(() => Missile<MissileController>("Missile", MissilePool.Type.SIMPLE, 700f, 400f, 8f, 100f).gameObject);
				multiMissile = Engine.CreateAsset(() => {
					// The multi-missile carrier deals 0 damage itself and sends out 4 missiles,
					// 0.4 apart in time.
					MultiMissileController m = Missile<MultiMissileController>("MultiMissile", MissilePool.Type.MULTI, 500f, 200f, 8f, 0f);
					m.amount = 4;
					m.dispatchTime = 0.4f;
					return m.gameObject;
				});
				rocket = Engine.CreateAsset(() => {
					MissileController m = Missile<MissileController>("Rocket", MissilePool.Type.ROCKET, 800f, 500f, 6f, 60f);
					// The rocket flies free and also gets a Rocket component.
					m.isFreeFlight = true;
					m.gameObject.AddComponent<Rocket>();
					return m.gameObject;
				});
				agm = Engine.CreateAsset(() => {
					AirToGroundController m = Missile<AirToGroundController>("AGM", MissilePool.Type.AGM, 600f, 300f, 12f, 300f);
					m.camObj = Child("AGMCamera", m.gameObject, new Vector3(0f, 1f, -6f));
					Camera cam = m.camObj.AddComponent<Camera>();
					// The AGM's camera view covers the lower right of the screen at depth 30, over
					// the others, and starts inactive.
					cam.rect = new Rect(0.7f, 0.02f, 0.28f, 0.28f);
					cam.depth = 30f;
					m.camObj.SetActive(false);
					return m.gameObject;
				});
				bomb = Engine.CreateAsset(() => {
					// The bomb gets no speed or acceleration; a kinematic body and a trigger
					// sphere of radius 2 go on it instead, and it causes a huge explosion with
					// radius 60.
					Bomb b = Missile<Bomb>("Bomb", MissilePool.Type.BOMB, 0f, 0f, 20f, 150f);
					b.explosionType = ExplosionPool.ExplosionType.huge;
					b.explosionRadius = 60f;
					b.camHeigth = 150;
					b.launchSound = Clip("bomb-drop", 1f);
					b.gameObject.AddComponent<AudioSource>().playOnAwake = false;
					Rigidbody rb = b.gameObject.AddComponent<Rigidbody>();
					rb.isKinematic = true;
					rb.useGravity = false;
					SphereCollider col = b.gameObject.AddComponent<SphereCollider>();
					col.radius = 2f;
					col.isTrigger = true;
					b.animName = "fins";
					b.animObj = Child("Fins", b.missile, Vector3.zero);
					b.animObj.AddComponent<Animation>().AddClip(new AnimationClip("fins", 0.5f), "fins");
					GameObject cam = Child("BombCamera", b.gameObject, Vector3.zero);
					Camera c = cam.AddComponent<Camera>();
					// The bomb camera uses the same lower-right view and depth as the AGM camera,
					// with a filter texture, and starts inactive.
					c.rect = new Rect(0.7f, 0.02f, 0.28f, 0.28f);
					c.depth = 30f;
					cam.AddComponent<BombCameraController>().filterTex = Tex("bomb-cam-filter");
					cam.SetActive(false);
					b.camObj = cam.transform;
					return b.gameObject;
				});
				// The enemy missile is the slowest of the set: speed 350, acceleration 150, damage
				// 20.
				enemyMissile = Engine.CreateAsset(() => Missile<MissileControllerAI>("EnemyMissile", MissilePool.Type.ENEMY_SIMPLE, 350f, 150f, 8f, 20f).gameObject);
				trail = Engine.CreateAsset(() => {
					GameObject go = new GameObject("MissileTrail");
					go.AddComponent<MeshRenderer>().sharedMaterial = new Material("missile-trail");
					ParticleSystem ps = go.AddComponent<ParticleSystem>();
					ps.playOnAwake = false;
					return go;
				});
			}
			// The slots are filled on every call, from the cached prefabs.
			pool.simpleMissilePref = simpleMissile;
			pool.multiPref = multiMissile;
			pool.rocketPref = rocket;
			pool.AGM_Pref = agm;
			pool.bombPref = bomb;
			pool.enemySimplePref = enemyMissile;
			pool.trailPref = trail;
		}

		// ---- enemies ----

		/// <summary>One bunker on a hill straight ahead of the player's start, in the line of fire (the enemies' scenes may replace it).</summary>
		static void PlaceTestEnemy () {
			GameObject hill = Obj("Hill");
			hill.tag = "Terrain";
			hill.layer = terrainLayer;
			Add<BoxCollider>(hill).size = new Vector3(80f, 30f, 80f);
			// The hill box is 80 by 30 by 80 and centred at y 15, so it spans y 0 to 30 on top of
			// the ground.
			hill.transform.position = new Vector3(0f, 15f, 1500f);

			GameObject bunker = Obj("Bunker");
			bunker.tag = "Enemy";
			// The bunker box, 30 high and centred at y 45, sits on the hilltop from 30 to 60. It
			// is 1500 straight ahead on z, level with the player's start height of 45.
			bunker.transform.position = new Vector3(0f, 45f, 1500f);
			Add<BoxCollider>(bunker).size = new Vector3(30f, 30f, 30f);
			Add<Rigidbody>(bunker).isKinematic = true;
			DamageReceiver dr = Add<DamageReceiver>(bunker);
			dr.hitPoints = 100f;
			dr.fallAndDie = false;
			dr.explosionType = ExplosionPool.ExplosionType.huge;
			Bunker ai = Add<Bunker>(bunker);
			ai.enemyName = "Bunker";
			ai.type = TargetType.GROUND;
			ai.reward = 500;
			// The bunker's camera looks on from a distance of 60.
			EnemyCamera(bunker, 60f);

			// The radar marker is a child of the bunker, so it moves with it.
			GameObject marker = Obj("RadarMarker", bunker.transform);
			Add<MeshRenderer>(marker);
			Add<MinimapMarker>(marker);
		}

		/// <summary>The enemy's picture-in-picture camera (EnemyController), looking at it from the given distance.</summary>
		static EnemyController EnemyCamera (GameObject enemy, float distance) {
			GameObject go = Obj("EnemyCamera", enemy.transform);
			EnemyController ec = Add<EnemyController>(go);
			GameObject cam = Obj("EnemyView", go.transform);
			// Worked: with distance 60, the view sits at (0, 24, -60), since 0.4 of 60 is 24.
			cam.transform.localPosition = new Vector3(0f, distance * 0.4f, -distance);
			Camera c = Add<Camera>(cam);
			c.rect = new Rect(0.01f, 0.5f, 0.18f, 0.18f);
			// The picture-in-picture view is small and near the left edge, and starts disabled.
			c.enabled = false;
			ec.camObj = cam;
			return ec;
		}
	}
}
