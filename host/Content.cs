// The shipped content shared by every scene, as the project's prefabs and packs would hold it: the
// airplanes (AirplanePack for PlaneManager), the five weapons (WeaponManager), the campaign of
// three missions with their texts and the tips (MissionPack for MissionManager). Prefabs are built
// once as assets (outside the scene) and kept for the whole run.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class Content
	{
		/// <summary>Scene of each mission, by mission id: 0 the DESTROY mission, 1 the DEFEND one (needs 0), 2 the extra one (needs 0 and 1).</summary>
		public static readonly string[] MissionScenes = { "Mission1", "Mission2", "Mission3" };

		/// <summary>Id of the free airplane (StateKeeper.freeAirplane).</summary>
		public const int FreeAirplane = 0;

		/// <summary>Weapon slots in AirplaneCombat's order (index into Weapons()).</summary>
		public const int Simple = 0, Multi = 1, Bomb = 2, AGM = 3, Rocket = 4;

		static GameObject[] airplanes;
		static Mission[] missions;
		static GameObject cockpit;

		static Texture2D Tex (string name) { return new Texture2D(1, 1) { name = name }; }

		static GameObject Child (string name, Transform parent, Vector3 localPos) {
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			go.transform.localPosition = localPos;
			return go;
		}

		// ---- airplanes ----

		/// <summary>The airplane prefabs (assets), index = Airplane.id: 0 "Hawk" free, 1 "Condor" not available in this version (shows the promo), 2 "Viper" to buy (needs mission 0; NewContentController announces only planes from 2 on).</summary>
		public static GameObject[] Airplanes () {
			if (airplanes == null) airplanes = new[] {
				Plane(0, "Hawk", Airplane.Generation.FIRST, true, 0f, 35f, 250f, 500f, 100f, new[] { 10, 4, 6, 4, 20 }),
				Plane(1, "Condor", Airplane.Generation.THIRD, false, 40000f, 60f, 340f, 750f, 200f, new[] { 20, 10, 12, 10, 40 }),
				Plane(2, "Viper", Airplane.Generation.SECOND, true, 15000f, 50f, 300f, 650f, 150f, new[] { 16, 8, 10, 8, 30 }),
			};
			return airplanes;
		}

		/// <summary>Mission prerequisites of each airplane (the pack's PlaneContainer.requisites), by airplane id.</summary>
		public static int[] PlaneRequisites (int id) { return id == 2 ? new[] { 0 } : new int[0]; }

		static GameObject Plane (int id, string name, Airplane.Generation gen, bool available, float price,
		                         float agility, float speed, float boost, float defense, int[] ammoLimit) {
			return Engine.CreateAsset(() => {
				GameObject root = new GameObject("Plane-" + name);
				root.tag = "Player";
				BoxCollider col = root.AddComponent<BoxCollider>();
				col.size = new Vector3(10f, 3f, 12f);
				Airplane a = root.AddComponent<Airplane>();
				a.id = id;
				a.pName = name;
				a.generation = gen;
				a.isAvailable = available;
				a.price = price;
				a.agility = agility;
				a.speed = speed;
				a.boostSpeed = boost;
				a.boostTime = 3f;
				a.boostCooldown = 5f;
				a.defense = defense;
				a.ammoLimit = ammoLimit;
				a.airplaneInfo = new AirplaneInfo { storeTextureName = "icon_" + name.ToLower() + ".png", pName = name, generation = gen, freeVersion = id == FreeAirplane };

				GameObject body = Child("Body", root.transform, Vector3.zero);
				body.AddComponent<MeshRenderer>();
				a.body = body;
				a.aileronL = Child("AileronL", body.transform, new Vector3(-4f, 0f, -2f)).transform;
				a.aileronR = Child("AileronR", body.transform, new Vector3(4f, 0f, -2f)).transform;
				a.rudder = Child("Rudder", body.transform, new Vector3(0f, 1.5f, -5f)).transform;
				a.elevator = Child("Elevator", body.transform, new Vector3(0f, 0f, -5f)).transform;

				FlameExaustor flame = Child("Exhaust", body.transform, new Vector3(0f, 0f, -6f)).AddComponent<FlameExaustor>();
				GameObject f = Child("Flame", flame.transform, Vector3.zero);
				Animation fa = f.AddComponent<Animation>();
				fa.AddClip(new AnimationClip("growOut", 0.3f), "growOut");
				fa.AddClip(new AnimationClip("idle", 1f) { wrapMode = WrapMode.Loop }, "idle");
				fa.AddClip(new AnimationClip("growIn", 0.3f), "growIn");
				flame.flames = new[] { f };
				a.flameExaustor = flame;

				a.LeftTrail = Child("LeftTrail", body.transform, new Vector3(-5f, 0f, -2f));
				a.RightTrail = Child("RightTrail", body.transform, new Vector3(5f, 0f, -2f));
				a.missileLaunchPos = new[] {
					Child("MissileL", root.transform, new Vector3(-2f, -0.5f, 0f)).transform,
					Child("MissileR", root.transform, new Vector3(2f, -0.5f, 0f)).transform,
				};
				a.cannonPos = new[] {
					Child("CannonL", root.transform, new Vector3(-1f, 0f, 4f)).transform,
					Child("CannonR", root.transform, new Vector3(1f, 0f, 4f)).transform,
				};
				a.cockpitPref = Cockpit();

				GameObject sounds = Child("Sounds", root.transform, Vector3.zero);
				sounds.AddComponent<AudioSource>().playOnAwake = false;
				return root;
			});
		}

		/// <summary>The cockpit prefab (asset) the airplanes instantiate (Airplane.cockpitPref).</summary>
		public static GameObject Cockpit () {
			if (cockpit == null) cockpit = Engine.CreateAsset(() => {
				GameObject root = new GameObject("Cockpit");
				root.transform.position = new Vector3(0f, 1f, 2f);
				Cockpit c = root.AddComponent<Cockpit>();
				c.camPos = Child("CamPos", root.transform, new Vector3(0f, 0.3f, 0f)).transform;
				c.panelTransf = Child("Panel", root.transform, new Vector3(0f, -0.2f, 0.6f)).transform;
				c.panelCam = Child("PanelCam", root.transform, Vector3.zero).AddComponent<Camera>();
				c.panelMovement = new Vector3(5f, 0f, 5f);
				return root;
			});
			return cockpit;
		}

		/// <summary>Adds "PlaneManager" (with its AirplanePack of Airplanes()) to the scene and returns it; it lives in its scene only.</summary>
		public static PlaneManager AddPlaneManager (Transform parent = null) {
			GameObject go = new GameObject("PlaneManager");
			if (parent != null) go.transform.SetParent(parent, false);
			AirplanePack pack = go.AddComponent<AirplanePack>();
			GameObject[] planes = Airplanes();
			pack.vanillaAirplanes = new PlaneContainer[planes.Length];
			for (int i = 0; i < planes.Length; i++) {
				PlaneContainer c = go.AddComponent<PlaneContainer>();
				c.airplane = planes[i].GetComponent<Airplane>();
				c.requisites = PlaneRequisites(i);
				pack.vanillaAirplanes[i] = c;
			}
			PlaneManager pm = go.AddComponent<PlaneManager>();
			pm.pack = pack;
			return pm;
		}

		// ---- weapons ----

		/// <summary>The five weapons as new containers, in AirplaneCombat's slot order: simple missile, multi missile, bomb, AGM, rocket (prefab left null: MissilePool launches them).</summary>
		public static CAmmoContainer[] Weapons () {
			return new[] {
				Weapon(Simple, "Missile", "WPN_MISSILE_DESC", AmmoType.GUIDED_MISSILE, TargetType.ANY, 100, 1, 0.5f, false),
				Weapon(Multi, "Multi Missile", "WPN_MULTI_DESC", AmmoType.GUIDED_MISSILE, TargetType.ANY, 250, 4, 1.5f, true),
				Weapon(Bomb, "Bomb", "WPN_BOMB_DESC", AmmoType.BOMB, TargetType.GROUND, 150, 1, 1f, false),
				Weapon(AGM, "AGM", "WPN_AGM_DESC", AmmoType.GUIDED_MISSILE, TargetType.GROUND, 300, 1, 1.5f, false),
				Weapon(Rocket, "Rockets", "WPN_ROCKET_DESC", AmmoType.UNGUIDED_MISSILE, TargetType.ANY, 50, 1, 0.2f, false),
			};
		}

		static CAmmoContainer Weapon (int id, string name, string tag, AmmoType type, TargetType target, int price, int hitable, float cooldown, bool multi) {
			return new CAmmoContainer {
				id = id, aName = name, discTag = tag, discription = "", type = type, targetType = target,
				price = price, maxAmount = 10, hitableAmount = hitable, cooldown = cooldown, isMulti = multi,
				usesCamera = id == AGM || id == Bomb, storeTexture = Tex("store_" + name.ToLower().Replace(' ', '_'))
			};
		}

		/// <summary>Adds "WeaponManager" with Weapons(); it keeps itself across loads, and a later one destroys itself.</summary>
		public static WeaponManager AddWeaponManager () {
			WeaponManager wm = new GameObject("WeaponManager").AddComponent<WeaponManager>();
			wm.weapons = Weapons();
			return wm;
		}

		// ---- campaign ----

		/// <summary>The three mission prefabs (assets), index = missionID: DESTROY "Mission1", DEFEND "Mission2" (needs 0), extra "Mission3" (needs 0 and 1, unlock message until their average rank is 4).</summary>
		public static Mission[] Missions () {
			if (missions == null) {
				missions = new Mission[MissionScenes.Length];
				for (int i = 0; i < missions.Length; i++) {
					int id = i;
					missions[i] = Engine.CreateAsset(() => new GameObject("Mission" + (id + 1))).AddComponent<Mission>();
					SetMission(missions[i], id);
				}
			}
			return missions;
		}

		/// <summary>Fills a Mission with the shipped data of the mission with this id (also for a mission scene's own Mission): type, difficulty, prerequisites, reward, scene, texts file "MissionNStr" (M_NAME, M_BF1..3, M_SUCCESS, M_FAILED), briefing slides.</summary>
		public static void SetMission (Mission m, int id) {
			m.missionID = id;
			m.type = id == 1 ? MissionType.DEFEND : MissionType.DESTROY;
			m.difficult = id == 0 ? Difficult.EASY : id == 1 ? Difficult.MEDIUM : Difficult.HARD;
			m.prerequisite = id == 0 ? new List<int>() : id == 1 ? new List<int> { 0 } : new List<int> { 0, 1 };
			m.extraMission = id == 2;
			m.reward = id == 0 ? 5000 : id == 1 ? 8000 : 12000;
			m.scene = MissionScenes[id];
			m.timeLimitSec = id == 1 ? 300 : 0;
			m.localizedStrings = Resources.Load("Mission" + (id + 1) + "Str", typeof(TextAsset)) as TextAsset;
			m.successMessage = new AvtMessage { tag = "M_SUCCESS" };
			m.failedMessage = new AvtMessage { tag = "M_FAILED" };
			m.briefingMessages = new[] {
				new BriefingMessage { textureOffset = new Vector2(0f, 0.5f) },
				new BriefingMessage { textureOffset = new Vector2(0.5f, 0.5f) },
				new BriefingMessage { textureOffset = new Vector2(0f, 0f) },
			};
			m.briefingSlides = Tex("briefing" + (id + 1));
			m.thumbnail = new Material("thumb" + (id + 1)) { mainTexture = Tex("thumb" + (id + 1)) };
			m.LocalizeStrings();
		}

		/// <summary>Adds "MissionManager" with its MissionPack and Campaign (Missions() and the tips file "Tips") to the scene; currentMission is the given one (a mission scene's own Mission).</summary>
		public static MissionManager AddMissionManager (Mission current = null) {
			GameObject go = new GameObject("MissionManager");
			Campaign campaign = go.AddComponent<Campaign>();
			campaign.missions = new List<Mission>(Missions());
			campaign.tipsText = Resources.Load("Tips", typeof(TextAsset)) as TextAsset;
			MissionPack pack = go.AddComponent<MissionPack>();
			pack.vanillaCampaign = campaign;
			MissionManager mm = go.AddComponent<MissionManager>();
			mm.pack = pack;
			mm.currentMission = current;
			return mm;
		}
	}
}
