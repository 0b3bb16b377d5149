using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Missile lock-on: marks the live enemies ahead of the plane that the current weapon can hit, and
/// locks the nearest of them inside the lock cone (one, or up to the weapon's hitableAmount for a
/// multi missile). Each marked enemy is a HUD LockedInfo; a lock opens the enemy's camera and its
/// life bar.
/// </summary>
public class LockTarget : MonoBehaviour
{
	private static LockTarget instance;
	public static LockTarget Instance
	{
		get { return instance; }
	}
	
	public float maxDist = 3000.0f;
	// Full width, in degrees, of the cone ahead of the plane where enemies are marked.
	public float maxAngle = 60.0f;
	// Full width of the narrower cone where a marked enemy gets locked.
	public float lockAngle = 30.0f;
	// Marker size as a fraction of the screen height.
	public float iconProp = 0.06f;
	public Color lockColor = Color.red;
	public string targetSprite = "target.png";
	public string lockSprite = "target_lock.png";
	public AudioClip lockedSound;
	// Seconds between two searches for enemies, so spawned ones are found.
	public float scanInterval = 0.5f;
	
	private List<LockedInfo> marked = new List<LockedInfo>();
	private List<LockedInfo> spare = new List<LockedInfo>();
	private List<LockedInfo> candidates = new List<LockedInfo>();
	private GameObject[] enemies = new GameObject[0];
	private float nextScan;
	private Camera cam;
	private bool showLock = true;
	private bool multi;
	private float iconHalf;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		iconHalf = iconProp * Screen.height * 0.5f;
	}
	
	void FixedUpdate()
	{
		AirplaneCombat combat = AirplaneCombat.Instance;
		AirplaneMotion plane = AirplaneMotion.Instance;
		
		// Nothing to lock for a dead plane or one without weapons.
		if (plane == null || !plane.gameObject.activeInHierarchy || combat == null || combat.missiles == null || combat.missiles.Length == 0)
		{
			ClearTargets();
			return;
		}
		
		// The view from FollowAirplane, until it reports a change.
		if (cam == null)
			CameraChanged(FollowAirplane.Instance != null ? FollowAirplane.Instance.CurrentCam() : null);
		if (cam == null)
			return;
		
		if (Time.time >= nextScan)
		{
			enemies = GameObject.FindGameObjectsWithTag("Enemy");
			nextScan = Time.time + scanInterval;
		}
		
		Transform planeTransf = plane.transform;
		CAmmoContainer weapon = combat.CurrentMissile;
		// Unguided missiles fly straight: enemies are marked but not locked.
		bool canLock = weapon.type != AmmoType.UNGUIDED_MISSILE;
		int maxLocks = multi ? Mathf.Max(1, weapon.hitableAmount) : 1;
		float cosMark = Mathf.Cos(maxAngle * 0.5f * Mathf.Deg2Rad);
		float cosLock = Mathf.Cos(lockAngle * 0.5f * Mathf.Deg2Rad);
		
		for (int i = marked.Count - 1; i >= 0; i--)
		{
			if (!IsMarkable(marked[i].go, marked[i].ai, weapon, planeTransf, cosMark))
				Release(marked[i], true);
		}
		
		for (int i = 0; i < enemies.Length; i++)
		{
			if (enemies[i] == null || Find(enemies[i]) != null)
				continue;
			
			EnemyAI ai = enemies[i].GetComponent<EnemyAI>();
			if (IsMarkable(enemies[i], ai, weapon, planeTransf, cosMark))
				Take(enemies[i], ai);
		}
		
		// Place the markers; a lock lost out of the lock cone is let go.
		int locks = 0;
		candidates.Clear();
		for (int i = 0; i < marked.Count; i++)
		{
			LockedInfo info = marked[i];
			Vector3 pos = ScreenPos(info.go);
			
			info.sprite.pixelsFromBottomLeft((int)(pos.y - iconHalf), (int)(pos.x - iconHalf));
			if (showLock)
				info.ShowEnemyPos();
			
			Vector3 dir = (info.go.transform.position - planeTransf.position).normalized;
			info.lockable = canLock && Vector3.Dot(planeTransf.forward, dir) >= cosLock;
			
			if (info.locked && !info.lockable)
				info.Unlock(lockColor);
			
			if (info.locked)
			{
				locks++;
				info.AlignLock();
				info.ai.controller.lifeBarPosition(pos, iconHalf);
			}
			else if (info.lockable)
			{
				candidates.Add(info);
			}
		}
		
		if (locks >= maxLocks || candidates.Count == 0)
			return;
		
		// Nearest first.
		Vector3 from = planeTransf.position;
		candidates.Sort(delegate(LockedInfo a, LockedInfo b) {
			return (a.go.transform.position - from).sqrMagnitude.CompareTo((b.go.transform.position - from).sqrMagnitude);
		});
		
		for (int i = 0; i < candidates.Count && locks < maxLocks; i++)
		{
			LockedInfo info = candidates[i];
			Vector3 pos = ScreenPos(info.go);
			// Lock refuses for half a second after an unlock.
			if (!info.Lock(lockColor, pos, iconHalf))
				continue;
			
			locks++;
			info.ai.controller.lifeBarPosition(pos, iconHalf);
			if (!showLock)
				info.lockspt.hidden = true;
			if (lockedSound != null && audio != null && StateKeeper.Instance.SoundOn)
				audio.PlayOneShot(lockedSound);
		}
	}
	
	/// <summary>
	/// Alive, with a camera for its lock, of a kind the weapon hits (TargetType.ANY hits all), in
	/// range, inside the marking cone and on the screen.
	/// </summary>
	private bool IsMarkable(GameObject enemy, EnemyAI ai, CAmmoContainer weapon, Transform planeTransf, float cosMark)
	{
		if (enemy == null || !enemy.activeInHierarchy || ai == null || ai.controller == null)
			return false;
		
		DamageReceiver dr = enemy.GetComponent<DamageReceiver>();
		if (dr != null && dr.HitPointsLeft <= 0)
			return false;
		
		if (weapon.targetType != TargetType.ANY && ai.type != weapon.targetType)
			return false;
		
		Vector3 dir = enemy.transform.position - planeTransf.position;
		if (dir.sqrMagnitude > maxDist * maxDist)
			return false;
		if (Vector3.Dot(planeTransf.forward, dir.normalized) < cosMark)
			return false;
		
		Vector3 pos = ScreenPos(enemy);
		return pos.z > 0 && pos.x >= 0 && pos.x <= Screen.width && pos.y >= 0 && pos.y <= Screen.height;
	}
	
	// Screen pixels, y up from the bottom, as LockedInfo and EnemyController.lifeBarPosition take.
	private Vector3 ScreenPos(GameObject enemy)
	{
		return cam.WorldToScreenPoint(enemy.transform.position);
	}
	
	private LockedInfo Find(GameObject enemy)
	{
		for (int i = 0; i < marked.Count; i++)
		{
			if (marked[i].go == enemy)
				return marked[i];
		}
		return null;
	}
	
	private LockedInfo Take(GameObject enemy, EnemyAI ai)
	{
		LockedInfo info;
		if (spare.Count > 0)
		{
			info = spare[spare.Count - 1];
			spare.RemoveAt(spare.Count - 1);
		}
		else
		{
			UIToolkit ui = UIManager.Instance.uiGameplay;
			info = new LockedInfo();
			info.sprite = ui.addSprite(targetSprite, 0, 0);
			info.sprite.setSize(iconHalf * 2.0f, iconHalf * 2.0f);
			info.sprite.centerize();
			info.sprite.hidden = true;
			info.lockspt = ui.addSprite(lockSprite, 0, 0);
			info.lockspt.setSize(iconHalf * 2.0f, iconHalf * 2.0f);
			info.lockspt.hidden = true;
		}
		
		info.go = enemy;
		info.ai = ai;
		// The half-second relock guard belongs to the previous enemy of this marker.
		info.timeUnlocked = -1.0f;
		marked.Add(info);
		return info;
	}
	
	// unlock: close the enemy's camera too; false when the enemy handles its camera itself.
	private void Release(LockedInfo info, bool unlock)
	{
		bool hasCamera = info.ai != null && info.ai.controller != null;
		if (info.locked && unlock && hasCamera)
			info.Unlock(lockColor);
		if (!hasCamera)
			info.ai = null;
		
		info.Reset();
		marked.Remove(info);
		spare.Add(info);
	}
	
	/// <summary>
	/// Lets go of every marker and lock; the next physics step marks and locks again.
	/// </summary>
	public void ClearTargets()
	{
		for (int i = marked.Count - 1; i >= 0; i--)
			Release(marked[i], true);
	}
	
	public void SetSingleTarget()
	{
		multi = false;
	}
	
	/// <summary>
	/// Locks up to the current weapon's hitableAmount enemies.
	/// </summary>
	public void SetMultiTarget()
	{
		multi = true;
	}
	
	/// <summary>
	/// The nearest locked enemy, or null when nothing is locked.
	/// </summary>
	public GameObject NearestTarget()
	{
		if (AirplaneMotion.Instance == null)
			return null;
		
		Vector3 from = AirplaneMotion.Instance.transform.position;
		GameObject nearest = null;
		float nearestDist = Mathf.Infinity;
		for (int i = 0; i < marked.Count; i++)
		{
			if (!marked[i].locked || marked[i].go == null)
				continue;
			
			float dist = (marked[i].go.transform.position - from).sqrMagnitude;
			if (dist < nearestDist)
			{
				nearestDist = dist;
				nearest = marked[i].go;
			}
		}
		return nearest;
	}
	
	public List<GameObject> LockedEnemies()
	{
		List<GameObject> locked = new List<GameObject>();
		for (int i = 0; i < marked.Count; i++)
		{
			if (marked[i].locked && marked[i].go != null)
				locked.Add(marked[i].go);
		}
		return locked;
	}
	
	/// <summary>
	/// A dying enemy lets go of its marker; its camera stays with EnemyController, which closes it.
	/// </summary>
	public void RemoveTarget(GameObject enemy)
	{
		LockedInfo info = Find(enemy);
		if (info != null)
			Release(info, false);
	}
	
	/// <summary>
	/// Markers are placed on this camera's view, and shown only in views that show the lock.
	/// </summary>
	public void CameraChanged(AirplaneCamera airpCam)
	{
		cam = airpCam != null ? airpCam.cam : Camera.main;
		showLock = airpCam == null || airpCam.showLockTarget;
		
		for (int i = 0; i < marked.Count; i++)
		{
			marked[i].sprite.hidden = !showLock;
			marked[i].lockspt.hidden = !(showLock && marked[i].locked);
		}
	}
	
	/// <summary>
	/// At the end of the mission: every marker goes and locking stops.
	/// </summary>
	public void Disable()
	{
		for (int i = marked.Count - 1; i >= 0; i--)
			Release(marked[i], false);
		enabled = false;
	}
}
