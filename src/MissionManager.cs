/*
 * Scene singleton that loads the pack's mission list, picks and localizes the current mission, and
 * forwards enemy, target and arrival events to that mission or to GameController.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour {
	
	private static MissionManager instance;
	
	public MissionPack pack;
	
	[HideInInspector]
	public List<Mission> missions;
	
	[HideInInspector]
	public int missionIndex;
	
	public Mission currentMission;
	
	public Mission CurrentMission
	{
		get{ return currentMission; }
	}
	
	public static MissionManager Instance
	{
		get{ return instance;}	
	}
	
	
	void Awake()
	{
		// A second manager destroys itself, so the first keeps its missions and current mission.
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		if(pack != null)
		{
			LoadPack();
		}
		
		if(currentMission == null)
		{
			// Without an assigned mission, the first Mission on this object or its children
			// becomes current.
			currentMission = GetComponentInChildren<Mission>();
		}
		
		if(currentMission != null)
		{
			// Localizing in Awake lets other components read localized messages in their Start.
			currentMission.LocalizeStrings();
		}
	}
	
	private void LoadPack()
	{
		missions = pack.GetMissions();
	}
	
	public void StartMission()
	{
		currentMission.StartMission();
	}
	
	public void EnemyKilled()
	{
		currentMission.EnemyKilled();
	}
	
	public void DeffTargetDestr()
	{
		GameController.Instance.MissionFailed();
	}
	
	public Mission GetNextMission()
	{
		return GetMissionByID(Player.Instance.nextMissionID);
	}
	
	/// <summary>
	/// Searches linearly by missionID and returns the first match, or null when none matches.
	/// </summary>
	public Mission GetMissionByID(int id)
	{
		for(int i = 0; i < missions.Count; i++)
		{
			if(missions[i].missionID == id)
				return missions[i];
		}
		return null;
	}
	
	
	public string[] GetTips()
	{
		return pack.GetTips();
	}
	
	public void FollowerArrived()
	{
		// Only DEFEND missions finish when a follower arrives; PathFollower sends this call
		// through SendMessage.
		if(currentMission.type == MissionType.DEFEND)
		{
			SuccessMessage();
			GameController.Instance.MissionCompleted();
		}
	}
	
	public void ActivatedEnemy(GameObject enm)
	{
		currentMission.EnemyActivated(enm);
	}
	
	public void EnemyInstatiated()
	{
		currentMission.EnemyInstatiated();
	}
	
	public void SuccessMessage()
	{
		currentMission.SuccessMessage();
	}
	
}
