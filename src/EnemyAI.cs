using UnityEngine;

/// <summary>
/// Base of every enemy's behaviour: its name, kind, reward and weapon settings. Subclasses fill in
/// OnStart, OnFixedUpdate, Reactivate and Destroyed.
/// </summary>
public class EnemyAI : MonoBehaviour
{
	public string enemyName;
	// The picture-in-picture camera of this enemy, on a child object; found there when left empty.
	public EnemyController controller;
	// Forward speed given to the wreck when it falls.
	public float velo;
	public TargetType type;
	public int reward;
	
	[HideInInspector] public GameObject target;
	[HideInInspector] public DamageReceiver damageReceiver;
	
	public Transform machinegun;
	public float shootDistance;
	// Random spread of the shots, in degrees.
	public float accuracy;
	public float shootInterval;
	
	protected bool dead;
	
	void Start()
	{
		damageReceiver = GetComponent<DamageReceiver>();
		
		if (controller == null)
		{
			controller = GetComponentInChildren<EnemyController>();
		}
		// The enemy camera shows this name when it opens.
		if (controller != null)
		{
			controller.enemyName = enemyName;
		}
		
		OnStart();
	}
	
	void FixedUpdate()
	{
		if (dead) return;
		
		OnFixedUpdate();
	}
	
	protected virtual void OnStart()
	{
	}
	
	protected virtual void OnFixedUpdate()
	{
	}
	
	/// <summary>
	/// Called when a hidden enemy is shown again (spawn waves, proximity groups).
	/// </summary>
	public virtual void Reactivate()
	{
	}
	
	/// <summary>
	/// The death of the enemy: stop moving and shooting, start the wreck.
	/// </summary>
	public virtual void Destroyed()
	{
	}
	
	/// <summary>
	/// Called once by DamageReceiver when the hit points run out: stops the AI, then Destroyed runs.
	/// </summary>
	public void StartDeath()
	{
		if (dead) return;
		
		dead = true;
		StopAllCoroutines();
		
		// DamageReceiver calls Destroyed itself when it makes the wreck fall or explode; with a
		// CustomDeath, or on an EnemyW object, it leaves that to the AI, so it is called here.
		if (GetComponent<CustomDeath>() != null || gameObject.name.Contains("EnemyW"))
		{
			Destroyed();
		}
	}
}
