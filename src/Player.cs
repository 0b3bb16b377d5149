/*
 * Holds one profile's progress and statistics and persists them in PlayerPrefs under keys that
 * begin with the profile id; for example, id 3 stores its score under "3score". A single lazily
 * created instance is shared through Instance. ResetStatus replaces that instance with a fresh
 * object that keeps the same id. Per-mission state lives in MissionResult objects: NewMission
 * starts one seeded from the stored rank, the current plane and the score, and AddMissionResult
 * records completion and rank under keys that include nextMissionID. Other methods check or set
 * one-time display flags, delete a profile's keys or all keys, and describe ammo as text.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player
{
	private static Player instance;
	/// <summary>
	/// Prefix of the PlayerPrefs keys this class builds; it stays 0 until a caller sets Id.
	/// </summary>
	private int id;
	private int planeIndex;

	/// <summary>
	/// Mission whose completion and rank keys both NewMission and AddMissionResult use. It must
	/// stay unchanged between starting a mission and recording its result.
	/// </summary>
	public int nextMissionID;

	public MissionResult currentMission;

	public MissionResult lastMission;

	public List<CAmmoContainer> ammo;

	private int[] ammoAmnt;

	private int missionsCompleted;

	private int deaths;

	private int bulletsShot;

	private int bulletsHit;

	private int missilesShot;

	private int missilesHit;

	private int shipsKilled;

	private int vehiclesKilled;

	private int planesKilled;

	/// <summary>
	/// Also serves as the player's money: NewMission snapshots it as startingMoney, and the money
	/// cheat in LoadStatus overwrites it.
	/// </summary>
	private int score;

	private int money;

	private int slotIndex;

	private int lastHintIndex;

	private bool finishedTheGame;

	public Player()
	{
		// A new profile starts with the plane and slot StateKeeper marks as free, the same
		// defaults LoadStatus uses when no key is stored.
		this.slotIndex = StateKeeper.Instance.freeAirplane;
		this.planeIndex = StateKeeper.Instance.freeAirplane;
	}

	public int Id
	{
		get
		{
			return this.id;
		}
		set
		{
			this.id = value;
		}
	}

	public MissionResult CurrentMission
	{
		get
		{
			return this.currentMission;
		}
		set
		{
			this.currentMission = value;
		}
	}

	public int PlaneIndex
	{
		get
		{
			return this.planeIndex;
		}
		set
		{
			this.planeIndex = value;
		}
	}

	public int BulletsHit
	{
		get
		{
			return this.bulletsHit;
		}
	}

	public int BulletsShot
	{
		get
		{
			return this.bulletsShot;
		}
	}

	public int Deaths
	{
		get
		{
			return this.deaths;
		}
	}

	public static Player Instance
	{
		get
		{
			if (Player.instance == null)
			{
				Player.instance = new Player();
			}
			return Player.instance;
		}
	}

	public int MissilesHit
	{
		get
		{
			return this.missilesHit;
		}
	}

	public int MissilesShot
	{
		get
		{
			return this.missilesShot;
		}
	}

	public int MissionsCompleted
	{
		get
		{
			return this.missionsCompleted;
		}
	}

	public int Money
	{
		get
		{
			return this.money;
		}
		set
		{
			this.money = value;
		}
	}

	public int PlanesKilled
	{
		get
		{
			return this.planesKilled;
		}
	}

	public int ShipsKilled
	{
		get
		{
			return this.shipsKilled;
		}
	}

	public int VehiclesKilled
	{
		get
		{
			return this.vehiclesKilled;
		}
	}

	public int Score
	{
		get
		{
			return this.score;
		}
		set
		{
			this.score = value;
		}
	}

	public Airplane PlayerPlane
	{
		get
		{
			// Not stored here; it always reads the current plane from PlaneManager.
			return PlaneManager.Instance.Airplane;
		}
	}

	public int SlotIndex
	{
		get
		{
			return this.slotIndex;
		}
		set
		{
			this.slotIndex = value;
		}
	}

	public bool LostAirplane
	{
		get
		{
			// False before any mission has been started.
			return this.currentMission != null && this.currentMission.lostAirplane;
		}
	}

	public int LastHintIndex
	{
		get
		{
			return this.lastHintIndex;
		}
		set
		{
			this.lastHintIndex = value;
		}
	}

	public bool FinishedTheGame
	{
		get
		{
			return this.finishedTheGame;
		}
		set
		{
			this.finishedTheGame = value;
		}
	}

	public void NewMission()
	{
		// The previous result is kept for one mission only.
		this.lastMission = this.currentMission;
		this.currentMission = new MissionResult();
		this.currentMission.missionID = this.nextMissionID;
		// Uses the stored rank, or 0 if none exists. For example, id 2 and mission 5 read the key
		// "2mrank5".
		this.currentMission.rank = PlayerPrefs.GetInt(this.id + "mrank" + this.nextMissionID, 0);
		this.currentMission.airplaneID = this.planeIndex;
		this.currentMission.startingMoney = this.score;
		this.currentMission.SetControlType();
	}

	public void AddMissionResult(int rank)
	{
		// Keeps the better rank. A stored 2 with a new 1 stays 2, so the rank written below never
		// drops.
		if (this.currentMission.rank < rank)
		{
			this.currentMission.rank = rank;
		}
		this.AddMissionResult(this.currentMission);
	}

	public void RemainingMissiles()
	{
		// Expects at least five containers, in the order read here.
		CAmmoContainer[] missiles = AirplaneCombat.Instance.missiles;
		this.currentMission.remMissiles = missiles[0].amount;
		this.currentMission.remMultis = missiles[1].amount;
		this.currentMission.remBombs = missiles[2].amount;
		this.currentMission.remAGM = missiles[3].amount;
		this.currentMission.remRockets = missiles[4].amount;
	}

	public void AddScore(int scr)
	{
		this.score += scr;
	}

	public void AddMissionResult(MissionResult mr)
	{
		// A failed mission counts as a death.
		if (mr.success)
		{
			this.missionsCompleted++;
			// The keys use nextMissionID rather than mr.missionID, so nextMissionID must still
			// name the mission being finished.
			PlayerPrefs.SetInt(this.id + "mcomp" + this.nextMissionID, 1);
			PlayerPrefs.SetInt(this.id + "mrank" + this.nextMissionID, mr.rank);
			UnityEngine.Debug.Log("mcomp: " + this.id + "mcomp" + this.nextMissionID);
			UnityEngine.Debug.Log("mrank: " + this.id + "mrank" + this.nextMissionID);
		}
		else
		{
			this.deaths++;
		}
	}

	public bool IsMissionCompleted(int missionid)
	{
		int completed = PlayerPrefs.GetInt(this.id + "mcomp" + missionid, 0);
		// Any stored value other than 1, including a missing key, counts as not completed.
		return completed == 1;
	}

	public void Save()
	{
		this.SaveStatus();
	}

	public void SaveStatus()
	{
		PlayerPrefs.SetInt(string.Empty + this.id + "planeIndex", this.planeIndex);
		PlayerPrefs.SetInt(string.Empty + this.id + "slotIndex", this.slotIndex);
		PlayerPrefs.SetInt(string.Empty + this.id + "missionsCompleted", this.missionsCompleted);
		PlayerPrefs.SetInt(string.Empty + this.id + "deaths", this.deaths);
		PlayerPrefs.SetInt(string.Empty + this.id + "bulletsShot", this.bulletsShot);
		PlayerPrefs.SetInt(string.Empty + this.id + "bulletsHit", this.bulletsHit);
		PlayerPrefs.SetInt(string.Empty + this.id + "missilesShot", this.missilesShot);
		PlayerPrefs.SetInt(string.Empty + this.id + "missilesHit", this.missilesHit);
		PlayerPrefs.SetInt(string.Empty + this.id + "shipsKilled", this.shipsKilled);
		PlayerPrefs.SetInt(string.Empty + this.id + "vehiclesKilled", this.vehiclesKilled);
		PlayerPrefs.SetInt(string.Empty + this.id + "planesKilled", this.planesKilled);
		PlayerPrefs.SetInt(string.Empty + this.id + "score", this.score);
		// The flag is stored as 0 or 1.
		PlayerPrefs.SetInt(string.Empty + this.id + "finishedGame", (!this.finishedTheGame) ? 0 : 1);
		// Writes the changes to disk now instead of waiting for the application to quit.
		PlayerPrefs.Save();
	}

	public void LoadStatus()
	{
		this.planeIndex = PlayerPrefs.GetInt(string.Empty + this.id + "planeIndex", StateKeeper.Instance.freeAirplane);
		this.slotIndex = PlayerPrefs.GetInt(string.Empty + this.id + "slotIndex", StateKeeper.Instance.freeAirplane);
		this.missionsCompleted = PlayerPrefs.GetInt(string.Empty + this.id + "missionsCompleted", 0);
		this.deaths = PlayerPrefs.GetInt(string.Empty + this.id + "deaths", 0);
		this.bulletsShot = PlayerPrefs.GetInt(string.Empty + this.id + "bulletsShot", 0);
		this.bulletsHit = PlayerPrefs.GetInt(string.Empty + this.id + "bulletsHit", 0);
		this.missilesShot = PlayerPrefs.GetInt(string.Empty + this.id + "missilesShot", 0);
		this.missilesHit = PlayerPrefs.GetInt(string.Empty + this.id + "missilesHit", 0);
		this.shipsKilled = PlayerPrefs.GetInt(string.Empty + this.id + "shipsKilled", 0);
		this.vehiclesKilled = PlayerPrefs.GetInt(string.Empty + this.id + "vehiclesKilled", 0);
		this.planesKilled = PlayerPrefs.GetInt(string.Empty + this.id + "planesKilled", 0);
		// A profile with no saved score starts with no money.
		this.score = PlayerPrefs.GetInt(string.Empty + this.id + "score", 0);
		this.finishedTheGame = PlayerPrefs.GetInt(string.Empty + this.id + "finishedGame", 0) != 0;
		// Applied after loading and only kept in memory until SaveStatus runs.
		if (StateKeeper.Instance.CheatMoney)
		{
			this.score = 5000000;
		}
	}

	public void LoadAmmo(CAmmoContainer[] cammos)
	{
		// Snapshots the amounts into a new array of the same length; an empty input gives an empty
		// array.
		this.ammoAmnt = new int[cammos.Length];
		for (int i = 0; i < cammos.Length; i++)
		{
			this.ammoAmnt[i] = cammos[i].amount;
		}
	}

	public void AddAmmoCheat()
	{
		// Needs ammo to be assigned, because foreach over a null list throws.
		foreach (CAmmoContainer cammoContainer in this.ammo)
		{
			cammoContainer.amount = 20;
		}
	}

	public void ResetAmmoo()
	{
		foreach (CAmmoContainer cammoContainer in this.ammo)
		{
			cammoContainer.amount = 0;
		}
	}

	public void ResetStatus()
	{
		if (this.ammo != null)
		{
			foreach (CAmmoContainer cammoContainer in this.ammo)
			{
				PlayerPrefs.DeleteKey(string.Empty + this.id + cammoContainer.aName + "amnt");
			}
		}
		PlayerPrefs.DeleteKey(string.Empty + this.id + "planeIndex");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "missionsCompleted");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "deaths");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "bulletsShot");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "bulletsHit");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "missilesShot");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "missilesHit");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "shipsKilled");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "vehiclesKilled");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "planesKilled");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "score");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "finishedGame");
		// Once this key is gone, ExistID reports the profile as missing.
		PlayerPrefs.DeleteKey("exist" + this.id);
		// Replaces the shared instance. References taken earlier still point to the old object.
		Player.instance = new Player();
		Player.instance.Id = this.id;
	}

	public void ClearProfiles()
	{
		PlayerPrefs.DeleteAll();
	}

	public void NewPlayer()
	{
		this.ResetStatus();
		// Must come after ResetStatus, because ResetStatus deletes this same key.
		PlayerPrefs.SetInt("exist" + this.id, 1);
	}

	public void DeletePlayer()
	{
		PlayerPrefs.DeleteKey(string.Empty + this.id + "planeIndex");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "missionsCompleted");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "deaths");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "bulletsShot");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "bulletsHit");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "missilesShot");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "missilesHit");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "shipsKilled");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "vehiclesKilled");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "planesKilled");
		PlayerPrefs.DeleteKey(string.Empty + this.id + "score");
		PlayerPrefs.DeleteKey("exist" + this.id);
		// Covers hangar slots 0–11 and ammo types 0–11 per slot, with keys such as
		// "pid3hid0aid5amnt".
		for (int i = 0; i < 12; i++)
		{
			PlayerPrefs.DeleteKey("pID_hangar" + i + "player" + this.id);
			PlayerPrefs.DeleteKey(this.id + "airpdisp" + i);
			for (int j = 0; j < 12; j++)
			{
				PlayerPrefs.DeleteKey(string.Concat(new object[]
				{
					"pid",
					this.id,
					"hid",
					i,
					"aid",
					j,
					"amnt"
				}));
			}
		}
		// Clears completion, rank and display flags for missions 0–16.
		for (int k = 0; k < 17; k++)
		{
			PlayerPrefs.DeleteKey(this.id + "mcomp" + k);
			PlayerPrefs.DeleteKey(this.id + "mrank" + k);
			PlayerPrefs.DeleteKey(this.id + "mdisp" + k);
		}
	}

	public bool NewMissionMsgPlayed(int missionID)
	{
		// Test-and-set: the first call returns false and marks the message as shown, and every
		// later call returns true.
		if (PlayerPrefs.GetInt(this.id + "mdisp" + missionID, 0) == 1)
		{
			return true;
		}
		PlayerPrefs.SetInt(this.id + "mdisp" + missionID, 1);
		return false;
	}

	public bool CheckNewMissionMsgPlayer(int missionID)
	{
		// Read-only version that never sets the flag.
		return PlayerPrefs.GetInt(this.id + "mdisp" + missionID, 0) == 1;
	}

	public bool NewAirplaneMsgPlayer(int airpID)
	{
		if (PlayerPrefs.GetInt(this.id + "airpdisp" + airpID, 0) == 1)
		{
			UnityEngine.Debug.Log("already displayed: " + this.id + "airpdisp" + airpID);
			return true;
		}
		PlayerPrefs.SetInt(this.id + "airpdisp" + airpID, 1);
		UnityEngine.Debug.Log("not yet displayed: " + this.id + "airpdisp" + airpID);
		return false;
	}

	public bool ExistID(int ID)
	{
		// Checks only that the key exists, whatever value it holds.
		return PlayerPrefs.HasKey("exist" + ID);
	}

	public int MissionRank(int missionID)
	{
		// Returns -1 for a mission with no stored rank, unlike NewMission, which defaults to 0.
		return PlayerPrefs.GetInt(this.id + "mrank" + missionID, -1);
	}

	public void PrintStatus()
	{
		string text = string.Format("id:{0} bullets shot:{1} \nbullets hit: {2}\nmissiles shot: {3}\nmissiles hit: {4}\nships killed: {5}\n planes killed: {6}\n money {7}", new object[]
		{
			this.id,
			this.bulletsShot,
			this.bulletsHit,
			this.missilesShot,
			this.missilesHit,
			this.shipsKilled,
			this.planesKilled,
			this.score
		});
		UnityEngine.Debug.Log(text);
	}

	public string AmmoToString()
	{
		// A null list gives " No Ammo ", while an empty list gives an empty string.
		string text = " No Ammo ";
		if (this.ammo != null)
		{
			text = string.Empty;
			foreach (CAmmoContainer cammoContainer in this.ammo)
			{
				text = string.Concat(new object[]
				{
					text,
					cammoContainer.aName,
					": ",
					cammoContainer.amount,
					"/",
					cammoContainer.maxAmount,
					"\n"
				});
			}
		}
		return text;
	}
}
