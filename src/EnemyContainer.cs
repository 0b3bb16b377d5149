/*
 * Spawns prefabs at spawn points in round-robin order and can flag each spawn as a mission target.
 * Spawn indexes both arrays directly, so callers check IsReady first.
 */
using UnityEngine;

public class EnemyContainer : MonoBehaviour {
	
	public Transform[] prefabs;
	public Transform[] spawnPoints;
	public bool isTarget;
	
	private int prefindex;
	private int spwindex;

	public bool IsReady
	{
		get{ return prefabs != null && prefabs.Length > 0 && spawnPoints != null && spawnPoints.Length > 0;}
	}
	
	private void Start()
	{
		spwindex = 0;
		prefindex = 0;
	}

	public GameObject Spawn()
	{
		Transform go = Instantiate(prefabs[prefindex], spawnPoints[spwindex].position, spawnPoints[spwindex].rotation) as Transform;
		prefindex++;
		spwindex++;
		if(isTarget)
			go.GetComponent<DamageReceiver>().isMissionTarget = true;
		
		// Both indices wrap independently: with 3 prefabs and 2 points, the third prefab spawns at
		// point 0.
		if(spwindex >= spawnPoints.Length) spwindex = 0;
		if(prefindex >= prefabs.Length) prefindex = 0;
		
		return go.gameObject;
	}
	
}
