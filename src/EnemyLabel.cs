/*
 * Singleton that chooses and tracks missile targets. Each FixedUpdate rebuilds the visible list
 * from enemyQueue using distance, view angle, screen margins and remaining hit points. It redraws
 * one sprite per visible enemy and sorts the list by closeness and centring. Target handling then
 * runs only for guided missiles and bombs. A target outside the narrower lock cone is dropped and
 * replaced by the nearest one. A touch in the screen centre, or the R key, cycles through enemies
 * matching the missile's target type. A lock sprite slides toward the target sprite until it
 * locks. SetTarget fills targets with the chosen enemy and then other visible ones, up to the
 * missile's hitableAmount.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnemyLabel : MonoBehaviour
{
	public Vector3 offset = Vector3.zero;
	public Texture2D targetTexture;
	public Texture2D lockedTargetTexture;
	public float clampPadding = 0.05f;
	public bool clampToScreen = false;
	public bool useMainCamera = true;
	public Transform camTransform;
	public Camera spriteCamera;
	public float maxDist = 5000.0f;
	public float maxAngle = 60.0f;
	public float lockAngle = 30.0f;
	public Color targetColor = Color.white;
	public Color selectedTargedColor = Color.red;
	public bool renderGUI = true;
	private List<Sprite> spriteList = new List<Sprite>();
	/// <summary>
	/// Index in spriteList of a targeted enemy's sprite; AddSprite sets it while the sprites are
	/// rebuilt. MoveLock checks it against the list size before use.
	/// </summary>
	private int targetSpriteId = -1;
	
	private static EnemyLabel instance;
	
	private Camera cam;
    private Sprite lockSprite;
    private List<UISprite> lockSprites;
	public AudioClip targetingSound;
	public AudioClip targetLockedSound;
	/// <summary>
	/// Running minimum for NearestTarget, reset to infinity after each search.
	/// </summary>
	private float closestDist = Mathf.Infinity;
	
	public bool isTargetLocked;
	
	private List<GameObject> targets;
    private List<GameObject> enemyQueue;
    private List<GameObject> visibleEnemies;
    
    private AirplaneCombat airplaneCombat;
	
	public static EnemyLabel Instance
	{
		get
		{
			return instance;
		}
	}
	
	public GameObject Target
	{
		get
		{
			// The first entry is the primary target; any others were added by SetTarget.
			return targets.Count == 0? null:targets[0];
		}
	}
	
	public List<GameObject> Targets
	{
		get
		{			
            return targets;
		}
	}
	
	public bool IsTargetLocked
	{
		get
		{
			return isTargetLocked;
		}
		set
		{
			isTargetLocked = value;
		}
	}
	
	void Awake()
	{		
		// A newer instance replaces the older one and destroys its GameObject.
		if(instance)
			Destroy(instance.gameObject);
		
		instance = this;
		
		if(!StateKeeper.Instance.SoundOn)
			audio.mute = true;
     }
	
	void Start()
	{
		cam = Camera.main;
			
		// Enemies tagged "Enemy" at start; AddEnemy and RemoveEnemy change the queue later.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		enemyQueue = new List<GameObject>(enemies);
		visibleEnemies = new List<GameObject>();
		targets = new List<GameObject>();
        
        airplaneCombat = AirplaneCombat.Instance;
		
		// set initial target if there are any
		NearestTarget();
		
	}

	void FixedUpdate()
	{
		// The visible list and sprites are rebuilt before the ammo check, so labels show for every
		// weapon.
		UpdateVisibleEnemiesList();
		
		// do not lock anything in case of, cause otherwise you're not able to hit down the target with the weapons
		if(airplaneCombat.CurrentMissile.type != AmmoType.GUIDED_MISSILE && airplaneCombat.CurrentMissile.type != AmmoType.BOMB)
		{
			return;
		}
		
		if(Target)
		{
			// update target visibility
			if( !IsTargetVisible(Target, lockAngle))
			{
				Target.BroadcastMessage("TargetLost");
				SetTarget(null);
				NearestTarget();
			}
		}
		
		// A touch or the key switches targets, with or without one selected.
		{
			Touch t;
			int w = (int)(Screen.width *0.5f);
			int h = (int)(Screen.height *0.5f);
			// The rect covers the central half of the screen; on 1280x720 it is (320, 180, 640,
			// 360).
			bool touched = RTInputManager.IsTouchIn( new Rect( w -Screen.width *0.25f, h -Screen.height *0.25f, w, h), out t);
			// With no target, this runs on every physics step until NextTarget finds one.
			if( Target == null || (touched && t.phase == TouchPhase.Began))
			{	
				// check least critical first
				NextTarget();
			}
			
			if(Input.GetKeyDown(KeyCode.R))
			{
				PreviousTarget();
			}
		}
		
		if(Target == null)
			return;
		
		// debug instakill
		if(Input.GetKeyDown(KeyCode.F10))
			targets[0].SendMessage("ApplyDamage", 1000);
		
		// Runs only while there is a target.
		MoveLock();
	}
	
	// return the closest enemy
	public GameObject ClosestEnemy()
	{
		GameObject target = null;
        float closestDist = Mathf.Infinity;
        
        // Searches the whole queue, including enemies that are not visible. It measures from the
        // airplane, applies no type filter, and returns null on an empty queue.
        foreach(GameObject enemy in enemyQueue)
        {
            float distance = Vector3.Distance(AirplaneMotion.Instance.transform.position, enemy.transform.position);
            if(distance < closestDist)
            {
                closestDist = distance;
                target = enemy;
            }
        
        }
        
        return target;
	}
	
	public bool IsEnemyOn6()
	{
		foreach(GameObject enemy in enemyQueue)
		{
			if(IsTargetOn6(enemy))
				return true;
		}
		
		return false;
	}
	
	public void AddEnemy(GameObject enemy)
	{
		enemyQueue.Add(enemy);
	}
	
	public void RemoveEnemy(GameObject enemy)
	{
		// Clears the target first so the removed enemy does not stay in targets, then rebuilds the
		// visible list straight away.
		if(Target == enemy)
			SetTarget(null);
		
		enemyQueue.Remove(enemy);
		UpdateVisibleEnemiesList();
	}
	
	public void LockNextTargetIfEmpty()
	{
		// Acts only for guided missiles, not bombs.
		if(Target != null || AirplaneCombat.Instance.CurrentMissile.type != AmmoType.GUIDED_MISSILE)
			return;

		NearestTarget();
	}
	
	public void NextTarget()
	{
		if( Target == null)
		{
			NearestTarget();
			return;
		}
		
		int id = visibleEnemies.IndexOf(Target);
		if(id == -1)
		{
			NearestTarget();
			return;
		}
		
		int start = id;
		// Steps forward with wrap-around until it finds a type match or returns to the start. With
		// 3 entries and id 2, it checks 0 and then 1. If nothing matches, the target is unchanged.
		id = id >= visibleEnemies.Count-1? 0:id +1; 		
		while( id != start)
		{
			if( visibleEnemies[id].GetComponent<EnemyAI>().type == AirplaneCombat.Instance.CurrentMissile.targetType || AirplaneCombat.Instance.CurrentMissile.targetType == TargetType.ANY)
			{
				SetTarget(visibleEnemies[id]);
				break;
			}
			
			id = id >= visibleEnemies.Count-1? 0:id +1;
		}
	}
	
	public void PreviousTarget()
	{
		if( Target == null)
		{
			NearestTarget();
			return;
		}
		
		int id = visibleEnemies.IndexOf(Target);
		if(id == -1)
		{
			NearestTarget();
			return;
		}

		int start = id;
		// Same search as NextTarget but stepping backward, wrapping from 0 to the last entry.
		id = id <= 0? visibleEnemies.Count -1:id -1;
		while( id != start)
		{
			if( visibleEnemies[id].GetComponent<EnemyAI>().type == AirplaneCombat.Instance.CurrentMissile.targetType || AirplaneCombat.Instance.CurrentMissile.targetType == TargetType.ANY)
			{
				SetTarget(visibleEnemies[id]);
				break;
			}
			
			id = id <= 0? visibleEnemies.Count -1:id -1;
		}
	}
	
	// sets the nearest target in range and within visibility angle
	private void NearestTarget()
	{
		GameObject target = null;
		
		foreach(GameObject enemy in visibleEnemies)
		{
			if( enemy.GetComponent<EnemyAI>().type != AirplaneCombat.Instance.CurrentMissile.targetType && AirplaneCombat.Instance.CurrentMissile.targetType != TargetType.ANY)
				continue;
			
			// Distance is measured from this object, while ClosestEnemy measures from the
			// airplane.
			float distance = Vector3.Distance(transform.position, enemy.transform.position);
			if( distance < closestDist)
			{
				closestDist = distance;
				target = enemy;
			}
		}
		
		SetTarget(target);
		closestDist = Mathf.Infinity;
	}
	
	// Comparison function for Array.Sort(), used below
	// to sort targets based on angle and distance from
	// the center of the camera view.
	private static Vector3 s_CTPos;
	private static Vector3 s_CTDir;
	private static float s_CTMaxDist;
	
	/// <summary>
	/// Score is (1 - distance/maxDist) times the cosine of the angle off camera forward, and higher
	/// scores sort first. With maxDist 5000, an enemy at 1000 dead ahead scores 0.8. One at 2500
	/// and 60 degrees off scores 0.25. The result (0.25-0.8)*1e6 is negative, so the first sorts
	/// ahead.
	/// </summary>
	private static int CompareTargets(GameObject e1, GameObject e2)
	{
		Vector3 p1 = e1.transform.position - s_CTPos;
		Vector3 p2 = e2.transform.position - s_CTPos;
		float p1dist = (s_CTMaxDist-p1.magnitude)/s_CTMaxDist;
		float p2dist = (s_CTMaxDist-p2.magnitude)/s_CTMaxDist;
		float p1angle = Vector3.Dot(s_CTDir, p1.normalized);
		float p2angle = Vector3.Dot(s_CTDir, p2.normalized);
		return (int)((p2dist*p2angle-p1dist*p1angle)*1000000.0f);
	}
	
	// add and init target's sprite
	private void AddSprite(GameObject enemy)
	{	
		// A new GameObject is made for every visible enemy on every rebuild; ClearSprites destroys
		// it on the next pass.
		GameObject go = new GameObject("_TargetSprite");
		go.layer = LayerMask.NameToLayer("UI Layer");
		go.transform.position = GetTargetSpritePosition(enemy);
		
		Sprite sprite = null;
		// Every enemy in targets gets the second sprite kind, not only the primary. So
		// targetSpriteId ends at the last targeted enemy in enemyQueue order, and a locked target
		// gets an extra sprite.
		if(!targets.Contains(enemy))
		{
			sprite = CSpriteManager.Instance.AddSprite(go, 130, 130, 0, 36, 36, 36, false);
			spriteList.Add(sprite);
		}
		else
		{
			sprite = CSpriteManager.Instance.AddSprite(go, 130, 130, 35, 36, 36, 36, false);
			spriteList.Add(sprite);
			
			targetSpriteId = spriteList.IndexOf(sprite);

			if(isTargetLocked)
			{
				sprite = CSpriteManager.Instance.AddSprite(go, 130, 130, 40, 121, 40, 40, false);
				spriteList.Add(sprite);
			}
		}
		
		go.transform.position += Vector3.up *70;
	}
	
	private void ClearSprites()
	{
		for(int i = 0; i < spriteList.Count; ++i)
		{			
			// Both the sprite's GameObject and its manager entry are removed, since every frame
			// recreates them.
			Destroy(spriteList[i].client);
			CSpriteManager.Instance.RemoveSprite(spriteList[i]);
		}
		
		spriteList.Clear();
	}
	
	// update visible enemies list by angle and distance to cam
	private void UpdateVisibleEnemiesList()
	{
		visibleEnemies.Clear();
		
		ClearSprites();
		
		foreach(GameObject enemy in enemyQueue)
		{
			// Enemies with no hit points left are never listed, even while in view.
			if(IsTargetVisible(enemy, maxAngle)
			&& enemy.GetComponent<DamageReceiver>().hitPoints > 0.0f)
			{
				visibleEnemies.Add(enemy);
				AddSprite(enemy);
			}
		}

		// sort visiable targets on distance from player and angle to cam
		s_CTPos = camTransform.position;
		s_CTDir = camTransform.forward;
		s_CTMaxDist = maxDist;
		
		visibleEnemies.Sort(CompareTargets);
	}
	
	// get on screen proprtional position of a target
	private Vector3 GetTargetSpritePosition(GameObject tgt)
	{
		// The offset is applied in camera space. The main camera's viewport point is then mapped
		// into the sprite camera's world, with z flattened to 0.
		Vector3 pos = camTransform.InverseTransformPoint(tgt.transform.position);
		Vector3 viewport = cam.WorldToViewportPoint(camTransform.TransformPoint(pos + offset));
		
		Vector3 spriteCoord = spriteCamera.ViewportToWorldPoint(viewport);
		spriteCoord.z = 0;
		return spriteCoord;
	}
	
	// get on screen proprtional position of a target
	private Vector3 GetTargetViewportPos(GameObject tgt)
	{
		Vector3 pos = camTransform.InverseTransformPoint(tgt.transform.position);
		Vector3 viewport = cam.WorldToViewportPoint(camTransform.TransformPoint(pos + offset));
		// z is forced to 1, so IsTargetVisible's z test passes. Points behind are rejected there
		// by the angle check.
		viewport.z = 1;
		
		return viewport;
	}	
	
	// get on screen absolute position of a target
	private Vector3 GetTargetScreenPos(GameObject tgt)
	{
		if(!tgt)
			return Vector3.zero;
		
		Vector3 pos = camTransform.InverseTransformPoint(tgt.transform.position);
		Vector3 viewport = cam.WorldToScreenPoint(camTransform.TransformPoint(pos + offset));
		// Flips y so it counts from the top of the screen.
		viewport.y = Screen.height - viewport.y;
		viewport.z = 1;
		
		return viewport;
	}
	
	// check wether target is on six
	private bool IsTargetOn6(GameObject tgt)
	{
		if(AirplaneMotion.Instance == null)
			return false;
		
		// check distance
		if( Vector3.Distance( AirplaneMotion.Instance.transform.position, tgt.transform.position) > maxDist /2.0f)
			return false;
		
		// check for position (target behind player and in range)
		Vector3 trgLocalPos = AirplaneMotion.Instance.transform.InverseTransformPoint( tgt.transform.position);
		// A positive local z means the enemy is in front of the airplane.
		if(trgLocalPos.z > 0)
			return false;
		
		// check for heading
		if( Vector3.Angle(AirplaneMotion.Instance.transform.forward, tgt.transform.forward) > 30.0f)
			return false;

		// The sideways and vertical offsets must each be under a third of the distance behind. At
		// 300 behind, both must be under 100.
		return Mathf.Abs( trgLocalPos.x) < Mathf.Abs(trgLocalPos.z /3.0f) 
		&& Mathf.Abs( trgLocalPos.y) < Mathf.Abs(trgLocalPos.z /3.0f);
	}
	
	// check wether target is within visibility constraints
	private bool IsTargetVisible(GameObject tgt, float visibilityAngle)
	{
		if(AirplaneMotion.Instance == null)
			return false;
		
		// if enemy is to far away no locking
		Vector3 dt = tgt.transform.position -AirplaneMotion.Instance.transform.position;
		// Compares squared lengths to avoid a square root.
		if(dt.sqrMagnitude > maxDist*maxDist)
			return false;

		// Check that the target is in camera range
		float dot = Vector3.Dot(cam.transform.forward, dt.normalized);
		// The cone half-angle is half of visibilityAngle. maxAngle 60 needs a dot of at least cos
		// 30°, about 0.866.
		if (dot < Mathf.Cos(visibilityAngle *0.5f * Mathf.Deg2Rad))
			return false;
		
		// get on screen position
		Vector3 viewport = GetTargetViewportPos(tgt);

		// Check that the target is on-screen
		return viewport.z > 0 && viewport.x >= clampPadding && viewport.x < 1-clampPadding &&
			viewport.y >= clampPadding && viewport.y < 1-clampPadding;
	}
	
	private void MoveLock()
	{
		// Once locked, the lock sprite is removed and no tracking runs.
		if(isTargetLocked)
		{
			if(lockSprite != null)
			{
				Destroy(lockSprite.client);
				CSpriteManager.Instance.RemoveSprite(lockSprite);
			}
			
			lockSprite = null;
			return;
		}
		
		if(targetSpriteId == -1 || targetSpriteId >= spriteList.Count)
			return;
		
		// In FixedUpdate, deltaTime is the fixed step, so 0.02 moves the sprite 4% of the
		// remaining way per step. Within 100 units the target counts as locked.
		lockSprite.client.transform.position = Vector3.Lerp(lockSprite.client.transform.position, spriteList[targetSpriteId].client.transform.position, 2 *Time.deltaTime);
		CSpriteManager.Instance.Transform(lockSprite);
		if(Vector3.Distance(lockSprite.client.transform.position, spriteList[targetSpriteId].client.transform.position) < 100)
		{
			isTargetLocked = true;
			
			if(audio != null)
			{
				// The looping targeting sound is replaced by a single lock sound.
				audio.Stop();
				audio.clip = targetLockedSound;
				audio.loop = false;
				audio.Play();
			}
		}
	}
	
	// set the current target
	// may not be checked for range to ensure that the selected target may become visible
	public void SetTarget(GameObject go)
	{	
		// Every call drops the lock, so re-selecting a target restarts the approach.
		targets.Clear();
		isTargetLocked = false;

		if(go == null)
		{
			if(audio.isPlaying)
				audio.Stop();
			
			if(lockSprite != null)
			{
				Destroy(lockSprite.client);
				CSpriteManager.Instance.RemoveSprite(lockSprite);
				lockSprite = null;
			}
			return;
		}
		targets.Add(go);

		foreach(GameObject visibleEnemy in visibleEnemies)
		{
			// hitableAmount counts the primary too; 3 adds the first two other visible enemies in
			// sorted order. The Find skips the primary itself.
			if(targets.Count >= AirplaneCombat.Instance.CurrentMissile.hitableAmount)
				break;	
			
			GameObject target = targets.Find(
			delegate(GameObject toCompare)
			{
				if (toCompare == visibleEnemy)
					return true;
				return false;
			}
			);
			
			if(target != null)
				continue;
			
			targets.Add(visibleEnemy);			
		}
		
		audio.clip = targetingSound;
		audio.loop = true;
		audio.Play();
		
		// The lock sprite is created only when none exists. A target switch keeps the current one,
		// so it slides from wherever it is.
		if(lockSprite == null)
		{
			lockSprite = CSpriteManager.Instance.AddSprite(new GameObject("_LockSprite"), 130, 130, 0, 121, 40, 40, false);
		}
	}
}
