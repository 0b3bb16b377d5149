/*
 * Reuses a fixed pool of explosion effects instead of creating one per blast. Start creates three
 * simple and two huge ExplosionController instances. Explode hands out the next instance of the
 * requested type in round-robin order, stopping it before replaying it at the new position.
 */
using UnityEngine;

public class ExplosionPool : MonoBehaviour
{
	public enum ExplosionType
	{
		simple,
		huge
	}

	const uint maxSimple = 3;
	const uint maxHuge = 2;
	
	static ExplosionPool instance;
	public static ExplosionPool Instance
	{
		get 
		{
			return instance;
		}
	}
	
	public GameObject simpleExp;
	public GameObject hugeExp;
	
	private uint simpleIndx = 0;
	private uint hugeIndx = 0;
	
	ExplosionController[] simplePool;
	ExplosionController[] hugePool;
	uint currentExp;
	
	/// <summary>
	/// A duplicate pool destroys itself and returns, so the first pool stays the instance.
	/// </summary>
	void Awake ()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		simplePool = new ExplosionController[maxSimple];
		
		GameObject explosion;
		
		for (uint i=0; i<maxSimple; i++)
		{
			explosion = Instantiate(simpleExp, Vector3.zero, Quaternion.identity) as GameObject;
			simplePool[i] = explosion.GetComponent<ExplosionController>();
		}
		
		hugePool = new ExplosionController[maxHuge];
		
		for (uint i=0; i<maxHuge; i++)
		{
			explosion = Instantiate(hugeExp, Vector3.zero, Quaternion.identity) as GameObject;
			hugePool[i] = explosion.GetComponent<ExplosionController>();
		}
	}
	
	/// <summary>
	/// The pools are filled in Start, so Explode must not be called before then.
	/// </summary>
	public void Explode (ExplosionType expType, Vector3 position)
	{		
		switch (expType) 
		{
		case ExplosionType.simple:
			
			simplePool[simpleIndx].Stop();
			simplePool[simpleIndx].Play(position);
			simpleIndx++;
			// The index wraps around. With three simple effects, the fourth call reuses the first,
			// cutting it off if it is still playing.
			if (simpleIndx >= maxSimple)
				 simpleIndx = 0;
			
			break;
		case ExplosionType.huge:
			
			hugePool[hugeIndx].Stop();
			hugePool[hugeIndx].Play(position);
			hugeIndx++;
			if (hugeIndx >= maxHuge)
				 hugeIndx = 0;
			
			break;
		}
	}
}
