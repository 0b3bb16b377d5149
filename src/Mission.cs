/*
 * Runs one mission. It localizes its texts from a CSV asset, starts after an optional delay,
 * counts enemies and collects mission targets, and spawns container enemies over time. It reports
 * completion to GameController when kills reach the enemy total or the target list empties, unless
 * waitForEventToEnd is set. LocalizeStrings must run before GetLocalizedMsg, and MissionManager
 * calls it in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BriefingMessage
{
	public string msg;
	public Vector2 textureOffset;
	public Vector2 textureTiling;

	public BriefingMessage()
	{
		textureTiling = new Vector2(0.5f, 0.5f);
	}
}

public class Mission : MonoBehaviour {
	
	public MissionType type;
	public Difficult difficult;
	public List<Objective> objectives;
	public List<DamageReceiver> targets;
	public List<EnemyContainer> enemies;
	public List<int> prerequisite;
	public float spawnInterval;
	public int missionID;
	
	public TextAsset localizedStrings;
	
	public string missionName;
	public string description;
	public string scene;
	public string typeText;
	public int reward;
	
	public int timeToStart;
	public int timeLimitSec;
	public bool waitForEventToEnd;
	public bool msgOnEnd;
	public bool msgOnFailed;
	public bool ignoreCompass;
	public bool extraMission;
	public AvtMessage successMessage;
	public AvtMessage failedMessage;
	
	public BriefingMessage[] briefingMessages;
	public Texture briefingSlides;
	
	public Material thumbnail;
	
	public float totalEnemies;
	private float enemiesKilled;
	
	/// <summary>
	/// Holds the parsed CSV texts, keyed first by string key and then by language; it stays null
	/// until LocalizeStrings runs.
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> texts;
	
	public List<int> PreRequisite
	{
		get {return prerequisite; }
	}
	
	public string TypeText
	{
		get 
		{
			switch(type)
			{
					
				case MissionType.DEFEND:
					return Localization.GlobalStr("MAP_DEFENSE");
				case MissionType.DESTROY:
					return Localization.GlobalStr("MAP_ATTACK");
				default:
					return string.Empty;
			}
		}
	}
	
	public string KillsBalance
	{
		get { return enemiesKilled + "/" + totalEnemies; }	
	}
	
	public float KillsProp
	{
		get{			
			// Returns 0 instead of dividing when nothing is counted; 3 kills out of 12 give 0.25.
			if(enemiesKilled == 0 || totalEnemies == 0)
				return 0;
				
			return enemiesKilled / totalEnemies;
		}	
	}
	// Use this for initialization
	void Start () {
		if(msgOnEnd){
			AvatarPlayback.Instance.CreateMessage(successMessage);
		}
		if(msgOnFailed){
			AvatarPlayback.Instance.CreateMessage(failedMessage);
		}
	}
	
	public void LocalizeStrings()
	{
		if(localizedStrings == null)
		{
			Debug.Log("Localized Strings file not found.");
			return;
		}
		
		texts = CSVReader.ReadAndParse(localizedStrings);
		
		string currlang = StateKeeper.Instance.lang;
		
		// If a key or language is absent from the CSV, the dictionary indexer throws
		// KeyNotFoundException.
		missionName = texts["M_NAME"][currlang];
		for(int i = 0; i < briefingMessages.Length; i++)
		{
			// Briefing keys are numbered from 1, so element 0 reads M_BF1.
			briefingMessages[i].msg = texts["M_BF" + (i+1)][currlang];
		}
		
		if(msgOnEnd){
			successMessage.msg = texts[successMessage.tag][currlang];
		}
		if(msgOnFailed){
			failedMessage.msg = texts[failedMessage.tag][currlang];
		}
	}
	
	public string GetLocalizedMsg(string key)
	{
		return texts[key][StateKeeper.Instance.lang];
	}
	
	public void StartMission()
	{
		// A positive timeToStart delays Setup by that many seconds through WaitToStart.
		if(timeToStart > 0) {
			StartCoroutine("WaitToStart");			
		} else {
			Setup();
		}
	}
	private void Setup()
	{
		GameObject[] enemy = GameObject.FindGameObjectsWithTag("Enemy");
		
		// This adds to the total instead of assigning it, so counts already made through
		// EnemyInstatiated are kept.
		totalEnemies += enemy.Length;
		
		for(int i = 0; i < enemy.Length; i++)
		{
			DamageReceiver dmg = enemy[i].GetComponent<DamageReceiver>();
			// A DamageReceiver flagged as a mission target is taken directly; otherwise a flagged
			// MissionTarget is used. Either is added only once.
			if(dmg != null && dmg.isMissionTarget && !targets.Contains(dmg)) {
				targets.Add(dmg);
			}
			else
			{
				MissionTarget missionTarget = enemy[i].GetComponent<MissionTarget>();
				if(missionTarget != null && missionTarget.isMissionTarget)
				{
					if(!targets.Contains(missionTarget))
						targets.Add(missionTarget);
				}
			}
		}
		
		StartCoroutine("InstantiateEnemies");	
	}
	
	IEnumerator WaitToStart()
	{
		yield return new WaitForSeconds(timeToStart);
		Setup();
	}
	
	/// <summary>
	/// Each ready container spawns prefabs.Length objects, waiting spawnInterval before each one,
	/// so two containers of three prefabs at 2 s finish after 12 s. Every spawn raises the total,
	/// and flagged spawns join targets.
	/// </summary>
	IEnumerator InstantiateEnemies()
	{
		foreach(EnemyContainer enmCt in  enemies)
		{
			if(enmCt.IsReady)
			{
				for(int i = 0; i < enmCt.prefabs.Length; i++)
				{
					yield return new WaitForSeconds(spawnInterval);
					GameObject go = enmCt.Spawn();
					DamageReceiver dr = go.GetComponent<DamageReceiver>();
					if(dr.isMissionTarget) {
						targets.Add(dr);
					}
					
					totalEnemies++;
				}
			}
		}
	}
	
	public void EnemyInstatiated() {
		totalEnemies++;
	}
	
	public void EnemyActivated(GameObject enemy) {
	}
	
	/// <summary>
	/// Completion needs kills to reach the total; with waitForEventToEnd set, kills are only
	/// counted.
	/// </summary>
	public void EnemyKilled()
	{
		enemiesKilled++;
		if(waitForEventToEnd)
			return;
		
		if(enemiesKilled >= totalEnemies) {
			SuccessMessage();
			GameController.Instance.MissionCompleted();
		}
	}
	
	public void TargetDestroyed(DamageReceiver tgt)
	{
		// Destroyed targets also count as kills, so KillsProp includes them.
		enemiesKilled++;
		targets.Remove(tgt);
		if(waitForEventToEnd)
			return;
		
		if(targets.Count == 0) {
			SuccessMessage();
			GameController.Instance.MissionCompleted();
		}
	}
	
	public void SuccessMessage()
	{
		if(msgOnEnd){
			AvatarPlayback.Instance.Play(successMessage);
		}
	}
	
	public void FailedMessage()
	{
		if(msgOnFailed){
			AvatarPlayback.Instance.Play(failedMessage);
		}
	}
	
	public void TimeOut()
	{	
		// The mission fails only if the player's current mission is not marked as succeeded.
		if(!Player.Instance.currentMission.success) {
			GameController.Instance.MissionInstantFailed();
		}
	}
	
	public void DestroyEnemies()
	{
		// Spawning stops first so that no new target joins the list while the targets are
		// destroyed.
		StopCoroutine("InstantiateEnemies");
		for(int i = 0; i < targets.Count; i++)
		{
			if(targets[i] != null)
				Destroy(targets[i].gameObject);
		}
	}
	
	public string GetDifficult()
	{
		switch(difficult)
		{
			case Difficult.EASY:
				return Localization.GlobalStr("MAP_DIFF_EASY");
			case Difficult.MEDIUM:
				return Localization.GlobalStr("MAP_DIFF_MED");
			case Difficult.HARD:
				return Localization.GlobalStr("MAP_DIFF_HARD");
			default:
				return string.Empty;
				
		}
	}
	
}
