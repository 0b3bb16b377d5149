// The start: the enemies and the mission rules of the mission scenes. The DESTROY mission (Mission1)
// holds what the scripts offer: a bunker target and a boss with its life bar, a tank, a path
// vehicle, a timed wave, a proximity group and a SAM site; the DEFEND mission (Mission2) holds the
// convoy to escort, its bombers, the timer, a tank by the start and an air-defence zone. Both have
// their mission area; the extra mission (Mission3) has its timer.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static GameObject guidedMissile, bombBlast;

		/// <summary>Mission1 (DESTROY): two targets past the hill, the boss among them; the other enemies further north.</summary>
		static void PlaceDestroyMission () {
			MissionBasics(new Vector3(0f, 1500f, 3500f), new Vector3(8000f, 3000f, 14000f));

			GameObject bunker = EnemyBody("AmmoBunker", new Vector3(200f, 5f, 2500f), 180f, new Vector3(20f, 10f, 20f));
			Target(bunker, "Ammo Bunker", 100f, 800, false);
			GameObject boss = EnemyBody("CommandPost", new Vector3(-150f, 10f, 3800f), 180f, new Vector3(40f, 20f, 40f));
			Target(boss, "Command Post", 200f, 2000, true);

			Tank("Tank", new Vector3(0f, 0f, 4200f), 180f);

			GameObject jeep = EnemyBody("Jeep", new Vector3(400f, 1.5f, 2000f), 0f, new Vector3(3f, 3f, 5f));
			jeep.AddComponent<Rigidbody>().isKinematic = true;
			DamageReceiver jeepDr = Add<DamageReceiver>(jeep);
			jeepDr.hitPoints = 50f;
			VehicleAI vehicle = Add<VehicleAI>(jeep);
			EnemySetup(vehicle, "Jeep", TargetType.GROUND, 300);
			vehicle.render = jeep.GetComponent<MeshRenderer>();
			vehicle.distance = 4000;
			vehicle.randomForce = new Vector3(5f, 10f, 5f);
			vehicle.randomRotation = new Vector3(2f, 2f, 2f);
			Follow(jeep, 15f, true, Path("JeepPath", new Vector3(400f, 1.5f, 2400f), new Vector3(800f, 1.5f, 2400f), new Vector3(800f, 1.5f, 2000f), new Vector3(400f, 1.5f, 2000f)));

			// Reinforcements 20 s in, and an ambush that wakes when the player comes within 1500.
			TimedPrecashedContainer wave = Add<TimedPrecashedContainer>(Obj("Wave1"));
			wave.timeToSpwan = 20f;
			wave.objects = new[] { Tank("WaveTankW", new Vector3(-300f, 0f, 5200f), 180f).gameObject, Tank("WaveTankE", new Vector3(300f, 0f, 5200f), 180f).gameObject };
			wave.msg = Msg("M_WAVE1", AvtMessage.Icon.AWACS, true);

			GameObject ambush = Obj("Ambush");
			ProximityActivation prox = Add<ProximityActivation>(Obj("AmbushTrigger"));
			prox.transform.position = new Vector3(0f, 0f, 6300f);
			prox.distance = 1500f;
			prox.objectGroup = ambush;
			prox.enemies = new EnemyAI[] { Tank("AmbushTankW", new Vector3(-200f, 0f, 6300f), 180f, ambush.transform), Tank("AmbushTankE", new Vector3(200f, 0f, 6300f), 180f, ambush.transform) };

			SamSite(new Vector3(0f, 0f, 7500f));

			TimedMessage radio = Add<TimedMessage>(Obj("RadioBriefing"));
			radio.time = 1f;
			radio.message = Msg("M_RADIO1", AvtMessage.Icon.AWACS, false);
		}

		/// <summary>Mission2 (DEFEND): the convoy heading east to the front, two bomber waves after it, the timer; a tank by the start and an air-defence zone to the north.</summary>
		static void PlaceDefendMission () {
			MissionBasics(new Vector3(0f, 1500f, 2000f), new Vector3(9000f, 3000f, 11000f));

			const float convoySpeed = 12f, bomberSpeed = 80f, routeZ = 600f;
			Vector3 convoyStart = new Vector3(300f, 2f, routeZ);
			GameObject convoy = Obj("Convoy");
			convoy.tag = "DefendTarget";
			convoy.transform.position = convoyStart;
			Add<BoxCollider>(convoy).size = new Vector3(8f, 4f, 30f);
			Add<MeshRenderer>(convoy);
			DeffendTarget defend = Add<DeffendTarget>(convoy);
			defend.life = 100;
			defend.showMessage = true;
			defend.messages = new[] { Msg("M_DEF_HIT1", AvtMessage.Icon.CIVIL, false), Msg("M_DEF_HIT2", AvtMessage.Icon.CIVIL, true) };
			defend.deathMessage = Msg("M_DEF_DEAD", AvtMessage.Icon.CIVIL, true);
			defend.deathMessage.priorityMsg = true;
			// Arrival at the front line completes the mission (MissionManager.FollowerArrived).
			PathFollower convoyPath = Follow(convoy, convoySpeed, false, Path("ConvoyPath", new Vector3(1200f, 2f, routeZ), new Vector3(2100f, 2f, routeZ)));
			convoyPath.dontChangeY = true;
			convoyPath.callbackAtArrival = GameObject.Find("MissionManager");

			Timer(3);

			// Each bomber flies south across the route where the convoy is when it gets there and
			// drops its two bombs (hidden over the convoy) when the convoy passes under it.
			float[] spawn = { 25f, 65f };
			for (int i = 0; i < spawn.Length; i++) {
				float startZ = 3000f;
				float crossing = spawn[i] + (startZ - routeZ) / bomberSpeed;
				float x = convoyStart.x + convoySpeed * crossing;
				// The wave first, so it hides the bomber before the bomber wakes.
				TimedPrecashedContainer wave = Add<TimedPrecashedContainer>(Obj("BomberWave" + (i + 1)));
				wave.timeToSpwan = spawn[i];
				wave.msg = Msg("M_WAVE" + (i + 1), AvtMessage.Icon.AWACS, true);
				GameObject bomber = EnemyBody("Bomber" + (i + 1), new Vector3(x, 120f, startZ), 180f, new Vector3(30f, 6f, 20f));
				bomber.AddComponent<Rigidbody>().isKinematic = true;
				Add<DamageReceiver>(bomber).hitPoints = 60f;
				VehicleAI ai = Add<VehicleAI>(bomber);
				EnemySetup(ai, "Bomber", TargetType.AIR, 1000);
				ai.velo = 40f;
				ai.render = bomber.GetComponent<MeshRenderer>();
				ai.distance = 6000;
				Follow(bomber, bomberSpeed, false, Path("BomberPath" + (i + 1), new Vector3(x, 120f, -3000f)));

				GameObject release = Obj("BombRelease", bomber.transform);
				release.layer = zoneLayer;
				BoxCollider zone = Add<BoxCollider>(release);
				zone.isTrigger = true;
				zone.size = new Vector3(60f, 240f, 60f);
				zone.center = new Vector3(0f, -110f, 0f);
				OnTriggerToggle drop = Add<OnTriggerToggle>(release);
				drop.tagToTest = "DefendTarget";
				drop.toggleOnce = new List<GameObject> { Bomb(convoy, new Vector3(0f, 100f, -6f)), Bomb(convoy, new Vector3(0f, 100f, 6f)) };

				wave.objects = new[] { bomber };
			}

			Tank("Tank", new Vector3(0f, 0f, 1100f), 180f);

			// Enemy air defence north of the start: guided missiles while the player stays inside.
			GameObject sam = Obj("AirDefenceZone");
			sam.layer = zoneLayer;
			sam.transform.position = new Vector3(0f, 800f, 4500f);
			BoxCollider samZone = Add<BoxCollider>(sam);
			samZone.isTrigger = true;
			samZone.size = new Vector3(3000f, 1600f, 3000f);
			Add<AudioSource>(sam).clip = Clip("sam-alarm", 2f);
			OnTriggerMissile launcher = Add<OnTriggerMissile>(sam);
			launcher.missile = GuidedMissile();
			launcher.launchPos = new Vector3(200f, 60f, 900f);
			launcher.shootInterval = 1.2f;
			launcher.warningMsg = new MessageGroup { messages = new[] { Msg("PM_SAM_ZONE", AvtMessage.Icon.AWACS, true) } };
			launcher.incomingMsg = new MessageGroup { messages = new[] { Msg("PM_INC_MISS", AvtMessage.Icon.AWACS, false) } };

			TimedMessage radio = Add<TimedMessage>(Obj("RadioBriefing"));
			radio.time = 1f;
			radio.message = Msg("M_RADIO1", AvtMessage.Icon.AWACS, false);
		}

		// ---- shared ----

		/// <summary>The mission area (a trigger box) and the point enemy guns aim at (on the plane); the compass arrow turns with the plane.</summary>
		static void MissionBasics (Vector3 areaCenter, Vector3 areaSize) {
			Transform player = GameObject.Find("Player").transform;
			GameObject aim = Obj("EnemyAimTarget", player);
			aim.tag = "enemyAimTgt";
			Transform arrow = GameObject.Find("ArrowPointer").transform;
			arrow.SetParent(player, false);

			GameObject area = Obj("MissionArea");
			area.layer = zoneLayer;
			area.transform.position = areaCenter;
			BoxCollider box = Add<BoxCollider>(area);
			box.isTrigger = true;
			box.size = areaSize;
			Add<AudioSource>(area).clip = Clip("area-alarm", 2f);
			MissionArea rules = Add<MissionArea>(area);
			rules.timeToAlert = 5;
			rules.alerts = new[] { Msg("PM_OUTSIDE", AvtMessage.Icon.AWACS, true), Msg("PM_OUTSIDE2", AvtMessage.Icon.AWACS, true) };
			rules.missionAborted = Msg("PM_ABORTED", AvtMessage.Icon.AWACS, false);
		}

		/// <summary>The mission's timer: it fails the scene's mission when it runs out.</summary>
		static void Timer (int minutes) {
			TimeCountDown timer = Add<TimeCountDown>(Obj("TimeCountDown"));
			timer.minutes = minutes;
			timer.seconds = 0;
			timer.mission = GameObject.Find("Mission").GetComponent<Mission>();
		}

		static AvtMessage Msg (string tag, AvtMessage.Icon icon, bool warning) {
			return new AvtMessage { tag = tag, icon = icon, duration = 3f, warningMsg = warning };
		}

		/// <summary>A ground or air enemy's body: tagged "Enemy" on the enemies' layer, with its box, mesh, radar marker and lock-on camera.</summary>
		static GameObject EnemyBody (string name, Vector3 pos, float heading, Vector3 size, Transform parent = null) {
			GameObject go = Obj(name, parent);
			go.tag = "Enemy";
			go.layer = enemyLayer;
			go.transform.position = pos;
			go.transform.rotation = Quaternion.Euler(0f, heading, 0f);
			Add<BoxCollider>(go).size = size;
			Add<MeshRenderer>(go);
			EnemyCamera(go, Mathf.Max(size.x, size.z) * 2f);
			GameObject marker = Obj("RadarMarker", go.transform);
			Add<MeshRenderer>(marker);
			Add<MinimapMarker>(marker);
			return go;
		}

		static void EnemySetup (EnemyAI ai, string name, TargetType type, int reward) {
			ai.enemyName = name;
			ai.type = type;
			ai.reward = reward;
		}

		/// <summary>A mission target (a bunker's AI); the boss shows its life bar.</summary>
		static MissionTarget Target (GameObject go, string name, float hitPoints, int reward, bool boss) {
			Add<Rigidbody>(go).isKinematic = true;
			MissionTarget t = Add<MissionTarget>(go);
			t.hitPoints = hitPoints;
			t.isMissionTarget = true;
			t.isBoss = boss;
			t.fallAndDie = false;
			t.explosionType = ExplosionPool.ExplosionType.huge;
			EnemySetup(Add<Bunker>(go), name, TargetType.GROUND, reward);
			return t;
		}

		/// <summary>A tank facing the given heading: its turret gun fires the pool's enemy bullets at the player within 700.</summary>
		static TankAI Tank (string name, Vector3 pos, float heading, Transform parent = null) {
			GameObject go = EnemyBody(name, pos, heading, new Vector3(6f, 4f, 8f), parent);
			Add<Rigidbody>(go).isKinematic = true;
			DamageReceiver dr = Add<DamageReceiver>(go);
			dr.hitPoints = 100f;
			dr.fallAndDie = false;
			GameObject gun = Obj("Turret", go.transform);
			gun.transform.localPosition = new Vector3(0f, 3f, 2f);
			AudioSource gunSound = Add<AudioSource>(gun);
			gunSound.playOnAwake = false;
			gunSound.loop = true;
			gunSound.clip = Clip("tank-gun", 1f);
			Add<PathFollower>(go);
			TankAI tank = Add<TankAI>(go);
			EnemySetup(tank, "Tank", TargetType.GROUND, 500);
			tank.machinegun = gun.transform;
			tank.shootDistance = 700f;
			tank.accuracy = 0.5f;
			tank.shootInterval = 0.25f;
			return tank;
		}

		static Transform[] Path (string name, params Vector3[] points) {
			Transform root = Obj(name).transform;
			Transform[] wpts = new Transform[points.Length];
			for (int i = 0; i < points.Length; i++) {
				wpts[i] = Obj("Waypoint" + (i + 1), root).transform;
				wpts[i].position = points[i];
			}
			return wpts;
		}

		static PathFollower Follow (GameObject go, float speed, bool loop, Transform[] wpts) {
			PathFollower f = go.GetComponent<PathFollower>() ?? Add<PathFollower>(go);
			f.wpts = wpts;
			f.speed = speed;
			f.loop = loop;
			f.wptPrecision = 5f;
			f.smoothRotation = false;
			return f;
		}

		/// <summary>A bomb hidden above the defended target: once shown it falls and hurts the target.</summary>
		static GameObject Bomb (GameObject target, Vector3 localPos) {
			GameObject go = Obj("EnemyBomb", target.transform);
			go.transform.localPosition = localPos;
			Add<SphereCollider>(go).radius = 2f;
			Add<MeshRenderer>(go);
			Add<Rigidbody>(go);
			EnemieBomb b = Add<EnemieBomb>(go);
			b.targetTag = "DefendTarget";
			b.damage = 35;
			b.explosion = BombBlast();
			b.fire = BombBlast();
			go.SetActive(false);
			return go;
		}

		static Transform BombBlast () {
			if (bombBlast == null) bombBlast = Engine.CreateAsset(() => {
				GameObject go = new GameObject("BombBlast");
				go.tag = "Particle";
				ParticleSystem ps = go.AddComponent<ParticleSystem>();
				ps.duration = 2f;
				return go;
			});
			return bombBlast.transform;
		}

		/// <summary>The missile OnTriggerMissile fires (asset): chases the player's plane and blows up on contact.</summary>
		static GameObject GuidedMissile () {
			if (guidedMissile == null) guidedMissile = Engine.CreateAsset(() => {
				GameObject go = new GameObject("GuidedMissile");
				go.layer = enemyAmmoLayer;
				SphereCollider col = go.AddComponent<SphereCollider>();
				col.radius = 2f;
				col.isTrigger = true;
				go.AddComponent<MeshRenderer>();
				MissileGuided m = go.AddComponent<MissileGuided>();
				m.speed = 420f;
				m.damage = 25f;
				m.lifeTime = 10f;
				m.explosion = Explosion("Explosion", 1.5f);
				return go;
			});
			return guidedMissile;
		}

		/// <summary>A SAM site: an enemy whose range (a trigger) launches a pooled enemy missile each time the player flies in.</summary>
		static void SamSite (Vector3 pos) {
			GameObject site = EnemyBody("SamSite", pos, 180f, new Vector3(10f, 6f, 10f));
			Add<Rigidbody>(site).isKinematic = true;
			Add<DamageReceiver>(site).hitPoints = 80f;
			EnemySetup(Add<Bunker>(site), "SAM Site", TargetType.GROUND, 700);
			Transform rail = Obj("LaunchRail", site.transform).transform;
			rail.localPosition = new Vector3(0f, 6f, 0f);
			rail.localRotation = Quaternion.Euler(-60f, 0f, 0f);

			GameObject range = Obj("SamRange", site.transform);
			range.layer = zoneLayer;
			BoxCollider zone = Add<BoxCollider>(range);
			zone.isTrigger = true;
			zone.size = new Vector3(2400f, 2000f, 2400f);
			OnTriggerToggle launch = Add<OnTriggerToggle>(range);
			launch.tagToTest = "Player";
			launch.toggleAction.AddListener(() => MissilePool.Instance.EnemyLaunch(MissilePool.Type.ENEMY_SIMPLE, rail, null, 150f));
		}
	}
}
