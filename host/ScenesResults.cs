// The start: after the mission. The results (EndMission) that each mission scene holds, the unlock
// popups (the NewContentController prefab that the scripts load from Resources), the ending in the
// final mission's scene, and the older version's GameOver scene.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static GameObject newContentPrefab;

		/// <summary>The results of a mission scene; the campaign's last main mission also plays the ending.</summary>
		static void Results (int missionID, FollowAirplane follow) {
			GameObject pilot = Obj("EjectedPilot");
			pilot.transform.position = PlayerStart;
			Add<MeshRenderer>(pilot);

			EndMission end = Add<EndMission>(Obj("EndMission"));
			end.ejectedPilot = pilot;
			end.backgroundRct = new Rect(10f, 6f, 80f, 88f);
			end.statsTextRct = new Rect(15f, 24f, 70f, 32f);
			end.leftColumnProp = new Rect(16f, 24f, 50f, 32f);
			end.rightColumnProp = new Rect(66f, 24f, 20f, 32f);
			end.bgColor = new Color(0f, 0f, 0f, 0.75f);
			end.textColor = Color.white;
			end.pointsColor = Color.green;
			end.titleColor = Color.white;
			end.goldColor = new Color(1f, 0.84f, 0f);
			end.failingColor = Color.red;
			end.textProp = 0.0033f;
			end.showStatsInterval = 0.3f;
			end.yOffset = 300f;
			end.badgeProp = 0.08f;
			end.statsTags = new[] { "ING_ST_KILLS", "ING_ST_SCORE", "ING_ST_STREAK", "ING_ST_ARMOR", "ING_ST_REWARD", "ING_ST_TOTAL" };
			end.badgeTags = new[] { "ING_RANK_0", "ING_RANK_1", "ING_RANK_2", "ING_RANK_3", "ING_RANK_4" };
			end.badgesFileNames = new[] { "badge0.png", "badge1.png", "badge2.png", "badge3.png", "badge4.png" };
			end.enemiesKilledBonus = 1000;
			end.killstreakBonus = 200;
			end.remainingArmorBonus = 500;

			// The camera views of the results: circling the plane, or watching the ejected pilot.
			Animation camAnim = follow.cam1.GetComponent<Animation>() ?? Add<Animation>(follow.cam1.gameObject);
			camAnim.AddClip(new AnimationClip("cameraRotating", 10f) { wrapMode = WrapMode.Loop }, "cameraRotating");
			camAnim.AddClip(new AnimationClip("cameraPilot", 4f) { wrapMode = WrapMode.ClampForever }, "cameraPilot");

			int final = 0;
			foreach (Mission m in Content.Missions()) if (!m.extraMission && m.missionID > final) final = m.missionID;
			end.endGame = missionID == final;
			if (end.endGame) {
				EndingSequence ending = Add<EndingSequence>(Obj("EndingSequence"));
				ending.sequence = Obj("EndingCamera");
				Add<Camera>(ending.sequence).depth = 40f;
				Animation anim = Add<Animation>(ending.sequence);
				anim.clip = new AnimationClip("ending", 8f);
				anim.playAutomatically = false;
			}

			Resources.Registered["NewContentController"] = NewContentPrefab();
		}

		/// <summary>The popups of unlocked airplanes and missions (asset, built once).</summary>
		static GameObject NewContentPrefab () {
			if (newContentPrefab == null) newContentPrefab = Engine.CreateAsset(() => {
				GameObject root = new GameObject("NewContentController");
				NewContentController c = root.AddComponent<NewContentController>();
				Campaign campaign = root.AddComponent<Campaign>();
				campaign.missions = new System.Collections.Generic.List<Mission>(Content.Missions());
				campaign.tipsText = Resources.Load("Tips", typeof(TextAsset)) as TextAsset;
				c.mPack = root.AddComponent<MissionPack>();
				c.mPack.vanillaCampaign = campaign;

				// The plane arrives in front of its own camera.
				GameObject airpWin = new GameObject("NewAirplane");
				airpWin.transform.SetParent(root.transform, false);
				airpWin.transform.position = new Vector3(0f, -5000f, 0f);
				NewAirplane airp = airpWin.AddComponent<NewAirplane>();
				PopupWindow(airp, airpWin, "newairplane-bg.png");
				airp.airplaneObj = new GameObject("AirplaneObj");
				airp.airplaneObj.transform.SetParent(airp.contentObj.transform, false);
				airp.airplaneObj.transform.localPosition = new Vector3(0f, 0f, 30f);
				Animation anim = airp.airplaneObj.AddComponent<Animation>();
				anim.AddClip(new AnimationClip("airplaneArrive", 1.5f), "airplaneArrive");
				anim.AddClip(new AnimationClip("airplaneIdle", 2f) { wrapMode = WrapMode.Loop }, "airplaneIdle");
				c.airplaneWindow = airp;

				// The mission's thumbnail on a small earth, growing in front of its own camera.
				GameObject missWin = new GameObject("NewMission");
				missWin.transform.SetParent(root.transform, false);
				missWin.transform.position = new Vector3(0f, -6000f, 0f);
				NewMission miss = missWin.AddComponent<NewMission>();
				PopupWindow(miss, missWin, "newmission-bg.png");
				GameObject earth = new GameObject("Earth");
				earth.transform.SetParent(miss.contentObj.transform, false);
				earth.transform.localPosition = new Vector3(0f, 0f, 30f);
				earth.transform.localScale = Vector3.one * 10f;
				earth.AddComponent<MeshRenderer>();
				miss.earth = earth.transform;
				miss.missionObj = new GameObject("MissionThumb");
				miss.missionObj.transform.SetParent(miss.contentObj.transform, false);
				miss.missionObj.transform.localPosition = new Vector3(0f, 6f, 25f);
				miss.missionObj.transform.localScale = new Vector3(8f, 6f, 1f);
				miss.missionObj.AddComponent<MeshRenderer>();
				miss.animationDuration = 1.2f;
				c.missionWindow = miss;
				return root;
			});
			return newContentPrefab;
		}

		static void PopupWindow (NewContentWindow win, GameObject go, string bg) {
			win.bgTexName = bg;
			win.blackoutTexName = "simplelifebar.png";
			win.bgPos = new UIScreenPosition { position = new Rect(20f, 10f, 60f, 80f) };
			win.blackoutPos = new UIScreenPosition { position = new Rect(0f, 0f, 100f, 100f) };
			win.textProp = 0.0018f;
			win.titleColor = new Color(1f, 0.84f, 0f);
			win.messageColor = Color.white;
			win.showTime = 0.5f;
			win.camProp = new Rect(30f, 35f, 40f, 40f);
			win.contentObj = new GameObject("Content");
			win.contentObj.transform.SetParent(go.transform, false);
			win.objCam = win.contentObj.AddComponent<Camera>();
			win.objCam.rect = new Rect(0.3f, 0.25f, 0.4f, 0.4f);
			win.objCam.clearFlags = CameraClearFlags.Depth;
			win.objCam.depth = 50f;
		}

		// ---- the older version's game over (opened on its own: --scene GameOver) ----

		static void BuildGameOver () {
			// Opened with no mission behind it: the profile loaded and a mission begun, as before a mission scene.
			if (Player.Instance.currentMission == null) {
				Player.Instance.LoadStatus();
				Player.Instance.NewMission();
			}
			MainCamera();
			GameObject go = Obj("GameOver");
			AudioSource stamp = Add<AudioSource>(go);
			stamp.playOnAwake = false;
			stamp.clip = Clip("stamp", 1f);
			GameOver over = Add<GameOver>(go);
			over.carimbo = Tex("gameover-stamp");
			over.pressButton = Tex("press-button");
			over.tapScreen = Tex("tap-screen");

			GameObject screen = Obj("GameOverScreen");
			Add<AudioSource>(screen).playOnAwake = false;
			GameOverScreen s = Add<GameOverScreen>(screen);
			s.win = new CGameOverObj { gameOverTex = Tex("gameover-win"), gameOverSound = Clip("win", 5f) };
			s.lost = new CGameOverObj { gameOverTex = Tex("gameover-lost"), gameOverSound = Clip("lost", 5f) };
		}
	}
}
