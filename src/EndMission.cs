/*
 * Builds and runs the end-of-mission results screen. Start converts the layout rects, allocates
 * the stat arrays and disables the component. MissionEnded, called from outside, localizes labels,
 * freezes gameplay, computes the score rows and creates the UI. It then starts the mission-clear
 * coroutine, possibly after an ending sequence, or the mission-failed one. The clear path reveals
 * the stats row by row, credits and saves the score, then waits for a click, showing unlocked
 * content first if there is any; the failed path offers a retry through the confirm dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndMission : MonoBehaviour
{
	static EndMission instance;

	public static EndMission Instance
	{
		get { return instance; }
	}

	public GameObject ejectedPilot;
	public GameObject badgesPref;

	//general background
	public Rect backgroundRct;

	//statistics
	public Rect statsTextRct;

	/// <summary>
	/// SetSizes converts these into leftColumnRect and rightColumnRect. Their x gives each column's
	/// left edge, and the left rect's y and height give the vertical span of the rows.
	/// </summary>
	public Rect leftColumnProp;		//stat description
	public Rect rightColumnProp;	//stat score

	Rect leftColumnRect;
	Rect rightColumnRect;

	public Color bgColor;
	public Color textColor;
	public Color pointsColor;
	public Color titleColor;
	public Color goldColor;
	public Color failingColor;

	public float textProp;
	float txtSize;

	float spacing;				//calculated from columns rect

	public float showStatsInterval;
	public float yOffset;
	public float badgeProp;

	/// <summary>
	/// Read by index: 0 kills, 1 mission score, 2 killstreak, 3 armor, 4 reward, 5 total. The
	/// reveal coroutine treats the last entry as the total, so the layout holds only with exactly
	/// six tags.
	/// </summary>
	public string[] statsTags;
	public string[] badgeTags;
	/// <summary>
	/// Parallel to badgeTags; badgeIndex selects one entry from both.
	/// </summary>
	public string[] badgesFileNames;

	string[] badgesNames;

	//stats
	string[] statsNames;		//left column
	string[] statsScores;		//right column

	//UI
	UIText uiText;
	UIText uiTextCentered;
	UISprite backgroundSpt;

	UITextInstance[] statsNamesInstances;
	UITextInstance[] statsScoresInstances;

	// opt
	List<UISprite> objectsToDeactivate;
	List<UITextInstance> textsToDeactivate;

	//other data
	int[] yPos;

	/// <summary>
	/// Accumulated by CalcScores and added to Player.Score only at the end of the clear sequence.
	/// </summary>
	int totalScoreEarned;
	int badgeIndex;
	//calculated bonuses
	public int enemiesKilledBonus;
	public int killstreakBonus;
	public int remainingArmorBonus;

	public OcclusionArea occlusion;
	public bool endGame;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
		}

		instance = this;
	}

	void Start()
	{
		ejectedPilot.SetActive(false);
		SetSizes();

		// Update stays off until MissionEnded enables the component.
		this.enabled = false;
		waitingConfirm = false;
	}

	public void MissionEnded()
	{
		// LocalizeText must run before CalcScores, which appends values to the localized
		// statsNames.
		LocalizeText();

		// Turn of enemies before the score is made final
		EnemyManager.Instance.gameObject.SetActive(false);

		MissilePool.Instance.Disable();

		// Enemies and missiles are stopped first so no kill can land after CalcScores reads the
		// mission figures.
		CalcScores();
		CreateUI();

		PrepareScreen();

		this.enabled = true;

		// Mission clear case
		if (Player.Instance.currentMission.success)
		{
			// The closing mission of a game not yet finished plays the ending sequence first and
			// passes it MissionClear to run afterwards.
			if (endGame && !Player.Instance.FinishedTheGame)
			{
				EndingSequence.Instance.Begin(MissionClear);
			}
			else
			{
				MissionClear();
			}
		}
		else	// Mission failed case
			MissionFailed();

		// These run straight away, while the result coroutines are still animating.
		Player.Instance.RemainingMissiles();
		Analytics.Instance.SendMissionResult(Player.Instance.currentMission);
	}

	bool waitingConfirm;

	void Update()
	{
		// waitingConfirm is set only at the end of the clear path, by CheckUnlockContent or
		// BackFromNewContent; the first left click then leaves the screen.
		if (waitingConfirm)
			if (Input.GetMouseButtonDown(0))
			{
				this.enabled = false;
				GameController.Instance.Load(false);
			}
	}

	void PrepareScreen()
	{
		MoverController.Instance.enabled = false;
		AirplaneMotion.Instance.enabled = false;
		AirplaneCombat.Instance.enabled = false;

		EnemyCameraControl.Instance.Disable();
		MinimapCamera.Instance.OnPause();
		AvatarPlayback.Instance.Disable();

		RadarCamera.Instance.gameObject.SetActive(false);

		ScreenInput.Instance.Deactivate();

		FollowAirplane.Instance.EndMission();
		ArrowPointerController.Instance.enabled = false;

		HUD.Instance.StopConstantWarning();
		HUD.Instance.Disable();
		LockTarget.Instance.Disable();
		ScoreManager.Instance.Disable();

		// A lost airplane plays the pilot camera animation over the ejected pilot and hides the
		// plane. Otherwise the plane is reset at height yOffset with no rotation, and the camera
		// is moved in its own space by 6 + yOffset up and 20 back before the rotating animation
		// plays.
		if (Player.Instance.CurrentMission.lostAirplane)
		{
			FollowAirplane.Instance.cam1.animation.Play("cameraPilot");

			ejectedPilot.SetActive(true);
			AirplaneMotion.Instance.gameObject.SetActive(false);
		}
		else
		{
			AirplaneMotion.Instance.transform.position = new Vector3(0f, yOffset, 0f);
			AirplaneMotion.Instance.ResetPlanePosition();
			AirplaneMotion.Instance.transform.rotation = Quaternion.identity;
			FollowAirplane.Instance.transform.Translate(0f, 6f + yOffset, -20f);

			FollowAirplane.Instance.cam1.animation.Play("cameraRotating");
		}

		MusicController.Instance.MissionEnded(Player.Instance.currentMission.success);
	}

	void LocalizeText()
	{
		// statsNames is allocated in SetSizes, so this needs Start to have run.
		for (int i = 0; i < statsTags.Length; i++)
			statsNames[i] = Localization.GlobalStr(statsTags[i]);

		badgesNames = new string[badgeTags.Length];

		for (int i = 0; i < badgeTags.Length; i++)
			badgesNames[i] = Localization.GlobalStr(badgeTags[i]);
	}

	void SetSizes()
	{
		// allocate memory
		statsTextRct = RectUtility.PropToRect(statsTextRct);
		leftColumnRect = RectUtility.PropToRect(leftColumnProp);
		rightColumnRect = RectUtility.PropToRect(rightColumnProp);

		// stats elements
		statsNames = new string[statsTags.Length];

		// position of elements for animations
		int statsNamesSize = statsNames.Length;
		yPos = new int[statsNamesSize];

		// ui elements
		statsNamesInstances = new UITextInstance[statsNamesSize];

		// columns data
		spacing = leftColumnRect.height / statsNamesSize;
		txtSize = textProp * leftColumnRect.height;
	}

	void CreateUI()
	{
		// background
		backgroundRct = RectUtility.PropToRect(backgroundRct);

		//UI
		backgroundSpt = UIManager.Instance.uiHangarEnd.addSprite("background.png", (int)backgroundRct.x, (int)backgroundRct.y);
		backgroundSpt.setSize(backgroundRct.width, backgroundRct.height);
		backgroundSpt.color = bgColor;
		backgroundSpt.zIndex = 20f;
		backgroundSpt.hidden = true;

		uiText = new UIText(UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
		uiText.alignMode = UITextAlignMode.Left;

		uiTextCentered = new UIText(UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
		uiTextCentered.alignMode = UITextAlignMode.Center;

		// Overwrites the proportion with a pixel size, so CreateUI runs once per screen. For
		// example, a width of 800 and 0.1 give 80-pixel badges.
		badgeProp = backgroundRct.width * badgeProp;
	}

	void MissionClear()
	{
		backgroundSpt.hidden = false;
		StartCoroutine("MissionClearStats");
	}

	IEnumerator MissionClearStats()
	{
		// Everything added to these lists is hidden while new content is shown and restored
		// afterwards.
		objectsToDeactivate = new List<UISprite>();
		textsToDeactivate = new List<UITextInstance>();

		// text
		UITextInstance mcomp = uiText.addTextInstance(MissionManager.Instance.CurrentMission.missionName + "\n\n" + Localization.GlobalStr("ING_MISS_CLEAR"), 0, 0, txtSize);
		mcomp.parentUIObject = backgroundSpt;
		mcomp.positionFromCenter(-0.4f, 0f);
		mcomp.color = titleColor;
		// opt
		objectsToDeactivate.Add(backgroundSpt);
		textsToDeactivate.Add(mcomp);

		//-------------------- STATS
		for (int i = 0; i < statsNames.Length - 1; i++)
		{
			yPos[i] = (int)(leftColumnRect.y + (spacing * i));
			// text
			statsNamesInstances[i] = uiText.addTextInstance(statsNames[i], (int)leftColumnRect.x, yPos[i], txtSize);
			statsNamesInstances[i].color = textColor;
			statsNamesInstances[i].zIndex = -10f;

			yield return new WaitForSeconds(showStatsInterval);

			// score
			statsScoresInstances[i] = uiText.addTextInstance(statsScores[i], (int)rightColumnRect.x, yPos[i], txtSize);
			statsScoresInstances[i].color = pointsColor;
			statsScoresInstances[i].scaleFromTo(showStatsInterval * 0.8f, new Vector3(1.5f, 1.5f, 1.5f), mcomp.scale, Easing.Circular.easeOut);

			yield return new WaitForSeconds(showStatsInterval);

			// opt
			textsToDeactivate.Add(statsNamesInstances[i]);
			textsToDeactivate.Add(statsScoresInstances[i]);
		}

		//-------------------- TOTAL SCORE
		int index = statsNames.Length - 1;
		yPos[index] = (int)(leftColumnRect.y + (spacing * index));

		statsNamesInstances[index] = uiText.addTextInstance(statsNames[index], (int)leftColumnRect.x, yPos[index], txtSize);
		statsNamesInstances[index].color = goldColor;

		statsScoresInstances[index] = uiText.addTextInstance(statsScores[index], (int)rightColumnRect.x, yPos[index], txtSize);
		statsScoresInstances[index].color = goldColor;
		statsScoresInstances[index].autoRefreshPositionOnScaling = false;
		statsScoresInstances[index].scaleTo(0.5f, new Vector3(1.5f, 1.5f, 1.5f), Easing.Bounce.easeOut);

		// opt
		textsToDeactivate.Add(statsNamesInstances[index]);
		textsToDeactivate.Add(statsScoresInstances[index]);

		//-------------------- BADGE & RANK
		mcomp = uiTextCentered.addTextInstance(Localization.GlobalStr("ING_RANK") + ": " + badgesNames[badgeIndex], 0, 0, txtSize);
		mcomp.parentUIObject = backgroundSpt;
		mcomp.positionFromCenter(0.13f, 0f);

		// opt
		textsToDeactivate.Add(mcomp);
		
		UIHorizontalLayout layout = new UIHorizontalLayout(0);
		layout.parentUIObject = backgroundSpt;
		layout.beginUpdates();
		// All badges are laid out in one row, and every one except the earned badge is faded to
		// 0.1 alpha.
		for (int i = 0; i < badgesFileNames.Length; i++)
		{
			// badges
			UISprite badge = UIManager.Instance.uiHangarEnd.addSprite(badgesFileNames[i], 0, 0);
			badge.setSize(badgeProp, badgeProp);
			badge.parentUIObject = backgroundSpt;

			// color
			if (i != badgeIndex)
			{
				Color col = badge.color;
				col.a = 0.1f;

				badge.color = col;
			}

			layout.addChild(badge);

			// opt
			objectsToDeactivate.Add(badge);
		}

		layout.zIndex = -10f;
		layout.positionFromCenter(0.175f, -0.3f);
		layout.endUpdates();

		yield return new WaitForSeconds(0.5f);

		//-------------------- MISSION COMPLETED
		mcomp = uiTextCentered.addTextInstance(endGame ? Localization.GlobalStr("ING_GAME_COMP") : Localization.GlobalStr("ING_MISS_COMP"), 0, 0, txtSize + (txtSize * 0.5f));
		mcomp.parentUIObject = backgroundSpt;
		mcomp.positionFromCenter(0.35f, 0f);

		mcomp.autoRefreshPositionOnScaling = false;
		mcomp.scaleFromTo(0.5f, new Vector3(1.5f, 1.5f, 1.5f), mcomp.scale, Easing.Bounce.easeOut);
		// opt
		textsToDeactivate.Add(mcomp);

		//-------------------- TOUCH
		yield return new WaitForSeconds(2f);

		mcomp = uiTextCentered.addTextInstance(Localization.GlobalStr("ING_TOUCH"), 0, 0, txtSize);
		mcomp.scaleFromTo(0.5f, new Vector3(1.5f, 1.5f, 1.5f), mcomp.scale, Easing.Circular.easeOut);
		mcomp.parentUIObject = backgroundSpt;
		mcomp.positionFromCenter(0.4f, 0f);
		// opt
		textsToDeactivate.Add(mcomp);

		// The score is credited and saved only here, after the full reveal sequence.
		Player.Instance.Score += totalScoreEarned;
		Player.Instance.AddMissionResult(badgeIndex);
		Player.Instance.SaveStatus();

		CheckUnlockContent();
	}

	void MissionFailed()
	{
		backgroundSpt.hidden = false;
		StartCoroutine("MissionFailing");
	}

	IEnumerator MissionFailing()
	{
		objectsToDeactivate = new List<UISprite>();
		objectsToDeactivate.Add(backgroundSpt);

		UITextInstance mcomp;

		//-------------------- MISSION FAILED
		mcomp = uiTextCentered.addTextInstance(Localization.GlobalStr("ING_M_FAIL"), 0, 0, txtSize + (txtSize * 0.5f));
		mcomp.parentUIObject = backgroundSpt;
		mcomp.color = failingColor;
		mcomp.positionCenter();

		mcomp.autoRefreshPositionOnScaling = false;
		mcomp.scaleFromTo(1.5f, new Vector3(1.5f, 1.5f, 1.5f), mcomp.scale, Easing.Circular.easeOut);

		// check retry
		yield return new WaitForSeconds(2f);
		// After two seconds the retry dialog takes over from the failed banner.
		CheckRetry();
	}

	void CheckUnlockContent()
	{
		// When content was unlocked, the whole results screen is hidden; BackFromNewContent
		// restores it and then arms the click wait.
		if (NewContentController.Instance.ContentUnlocked())
		{
			for (int i = 0; i < objectsToDeactivate.Count; i++)
			{
				objectsToDeactivate[i].hidden = true;
			}

			for (int i = 0; i < textsToDeactivate.Count; i++)
			{
				textsToDeactivate[i].hidden = true;
			}

			NewContentController.Instance.ShowNewContent(BackFromNewContent);
		}
		else
		{
			waitingConfirm = true;
		}
	}

	void BackFromNewContent()
	{
		for (int i = 0; i < objectsToDeactivate.Count; i++)
		{
			objectsToDeactivate[i].hidden = false;
		}

		for (int i = 0; i < textsToDeactivate.Count; i++)
		{
			textsToDeactivate[i].hidden = false;
		}

		waitingConfirm = true;
	}

	bool backedFromAd;

	void EndAd()
	{
		if (backedFromAd)
		{// guards against the ad returning twice
			return;
		}
		backedFromAd = true;

		Debug.Log("END AD");
		// Brings back the three UI roots that CheckRetry switches off, then continues on the
		// success or failure path.
		UIManager.Instance.uiGameplay.gameObject.SetActive(true);
		UIManager.Instance.uiText.gameObject.SetActive(true);
		UIManager.Instance.uiHangarEnd.gameObject.SetActive(true);

		if (Player.Instance.currentMission.success)
		{
			CheckUnlockContent();
		}
		else
		{
			CheckRetry();
		}
	}

	void CheckRetry()
	{
		// Hides every UI root so only the confirm dialog shows. ConfirmRetry reloads the current
		// level, and DeniedRetry leaves through GameController the same way a click on the clear
		// screen does.
		UIManager.Instance.uiGameplay.gameObject.SetActive(false);
		UIManager.Instance.uiText.gameObject.SetActive(false);
		UIManager.Instance.uiHangarEnd.gameObject.SetActive(false);

		GameController.Instance.confirmDial.Confirm(Localization.GlobalStr("ING_RETRY"), ConfirmRetry, DeniedRetry);
	}

	void ConfirmRetry()
	{
		WeaponManager.Instance.Retry();

		Application.LoadLevel(Application.loadedLevel);
	}

	void DeniedRetry()
	{
		this.enabled = false;
		GameController.Instance.Load(false);
	}

	void CalcScores()
	{
		Mission mis = MissionManager.Instance.CurrentMission;
		ScoreManager pts = ScoreManager.Instance;
		MissionResult res = Player.Instance.currentMission;

		statsScores = new string[statsNames.Length];
		statsScoresInstances = new UITextInstance[statsNames.Length];

		float prop = 0f;

		// A KillsProp of 0.75 with an enemiesKilledBonus of 1000 gives 750. "C" formats each score
		// as currency in the current culture.
		int killsBonus = (int)(mis.KillsProp * enemiesKilledBonus);

		totalScoreEarned = totalScoreEarned + killsBonus;
		statsNames[0] = statsNames[0] + "  " + mis.KillsBalance;		// append ratio
		statsScores[0] = killsBonus.ToString("C");

		// Stored as a percentage, so 0.75 becomes 75.
		res.enemiesDestroyed = (int)(100f * mis.KillsProp);
		//------------ SCORE

		totalScoreEarned = totalScoreEarned + pts.TotalMissionScore;
		statsScores[1] = pts.TotalMissionScore.ToString("C");
		//------------ KILLSTREAK
		int killstreak = pts.MaxMultiplier;

		statsNames[2] = statsNames[2] + "  " + killstreak;
		statsScores[2] = (killstreakBonus * killstreak).ToString("C");

		totalScoreEarned = totalScoreEarned + (killstreakBonus * killstreak);
		res.killstreak = pts.MaxMultiplier;
		//------------ ARMOR 
		prop = AirplaneMotion.Instance.LifePercent;
		float propNorm = AirplaneMotion.Instance.LifeNormalized;
		int bonus = (int)(propNorm * remainingArmorBonus);

		// A flawless run doubles the armor bonus: half of 400 gives 200, and full armor gives 800.
		if (propNorm == 1)
			bonus = bonus + bonus;

		statsNames[3] = statsNames[3] + "  " + (int)prop + "%";
		statsScores[3] = bonus.ToString("C");

		totalScoreEarned = totalScoreEarned + bonus;
		res.remainingArmour = (int)prop;
		//------------ REWARD

		statsScores[4] = mis.reward.ToString("C");
		totalScoreEarned = totalScoreEarned + mis.reward;
		//------------ TOTAL SCORE 

		statsScores[5] = totalScoreEarned.ToString("C");
		//------------ BADGE EARNED
		int badgeInd = (int)(mis.KillsProp * 3) + (int)(propNorm * 2) - 1;
		badgeIndex = badgeInd < 0 ? 0 : badgeInd;
	}
}
