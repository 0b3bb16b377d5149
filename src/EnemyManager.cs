using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves every registered PathFollower once a frame. Deactivating its object (EndMission does at
/// the end of the mission) stops all of them.
/// </summary>
public class EnemyManager : MonoBehaviour
{
	private static EnemyManager instance;
	public static EnemyManager Instance
	{
		get { return instance; }
	}
	
	private List<PathFollower> followers = new List<PathFollower>();
	
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
	
	public void Add(PathFollower follower)
	{
		if (!followers.Contains(follower))
			followers.Add(follower);
	}
	
	public void Remove(PathFollower follower)
	{
		followers.Remove(follower);
	}
	
	void Update()
	{
		float deltaTime = Time.deltaTime;
		
		// Backwards, so a follower removed during the loop does not make it skip one. A disabled
		// follower (a dead enemy's) or one in a hidden group stands still.
		for (int i = followers.Count - 1; i >= 0; i--)
		{
			if (i >= followers.Count) continue;
			
			PathFollower follower = followers[i];
			if (follower == null)
			{
				followers.RemoveAt(i);
				continue;
			}
			if (follower.enabled && follower.gameObject.activeInHierarchy)
			{
				follower.OnUpdate(deltaTime);
			}
		}
	}
}
