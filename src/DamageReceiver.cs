/*
 * Keeps an object's hit points, lowers them on damage and updates the AI's life bar. At zero it
 * reports the kill to the mission or game, collects score, starts AI death and plays HUD and pilot
 * messages. Then it falls, explodes or hands off to a custom death. Start must run first, because
 * it fills hitPointsLeft from hitPoints; until then hitPointsLeft is zero and ApplyDamage ignores
 * all damage.
 */
using UnityEngine;
using System.Collections;

public class DamageReceiver : MonoBehaviour {
	
	public Transform bigSmoke;	
	public float hitPoints = 100;
	public ExplosionPool.ExplosionType explosionType;
	public bool fallAndDie = true;
	
	public Renderer objRenderer;
	public bool isMissionTarget;
	public bool isBoss;
	public GameObject minimapSprite = null;
	public float hitPointsLeft = 0;
	public float HitPointsLeft {
		get { return hitPointsLeft;}
		
	}
	protected bool smoke;
	protected bool enemyW;
	
	protected Transform explosion;
	protected CustomDeath customDeath;
	protected EnemyAI ai;
	
	protected Transform aimAssist;
	
	/// <summary>
	/// This is the share of life left, so 25 of 100 gives 0.25; after overkill it goes negative,
	/// unlike the clamped value sent to the life bar.
	/// </summary>
	public float normLife {
		get {
			return hitPointsLeft/hitPoints;
		}
	}
	
	public EnemyAI EnemyAI {
		get {
			return ai;
		}
		set {
			ai = value;
		}
	}
	// Use this for initialization
	IEnumerator Start () {
		hitPointsLeft = hitPoints;
		// Objects whose name contains EnemyW skip the custom death, fall and explode branches in
		// ApplyDamage.
		enemyW = gameObject.name.Contains("EnemyW");
		if (bigSmoke) {
			bigSmoke.gameObject.SetActive(false);
		}
		customDeath = GetComponent<CustomDeath>();
		if (ai == null) {
			ai = GetComponent<EnemyAI>();
		}
		aimAssist = transform.Find("AimAssist");
		
		objRenderer = gameObject.GetComponentInChildren<Renderer>();
		
		if (isMissionTarget && minimapSprite != null) {
			minimapSprite.layer = LayerMask.NameToLayer("Minimap");
			
			if (minimapSprite.transform.childCount > 0) {
				minimapSprite.transform.GetChild(0).gameObject.layer = minimapSprite.layer;
			}
		}
		
		// After half a second the boss life bar is created from ai.enemyName, so a boss needs an
		// EnemyAI.
		if (isBoss) {
			yield return new WaitForSeconds(0.5f);
			HUD.Instance.CreateTgtLifeBar(ai.enemyName);
		}
	}
	
	
		
	public virtual void ApplyDamage(float damage)
	{
		// Damage after death is ignored, so the kill path runs once.
		if (hitPointsLeft <= 0) return;
		
		
		hitPointsLeft -= damage;

		if (ai && ai.controller) {
			float normLife = hitPointsLeft/hitPoints;
			normLife = normLife<0?0:normLife;
			ai.controller.SetLifebarValue(normLife);
		}
		
		if(hitPointsLeft <= 0) 
		{
			if (minimapSprite) {
				minimapSprite.SetActive(false);
			}
			if (isMissionTarget) {
				MissionManager.Instance.CurrentMission.TargetDestroyed(this);
			} else {
				GameController.Instance.EnemyKilled();
			}
			if (rigidbody)
				rigidbody.isKinematic = true;
			if(aimAssist) {
				aimAssist.gameObject.SetActive(false);
			}
			CollectScore();
			
			if (ai) {
				if (ai.controller) ai.controller.DetachCamera();
				ai.StartDeath();
			}
			
			HUD.Instance.TargetDestroyed();
			
			PilotMessages.Instance.PlayMessage(PilotMessages.Message.TARGET_DESTROYED);
			
			// Custom death takes precedence, then fallAndDie, and otherwise the object explodes in
			// place.
			if (!enemyW) {
				
				if (customDeath)
				{
					customDeath.Die(ai.velo);
				}
				else if (fallAndDie) 
				{
					StartCoroutine("FallAndDie");
				} 
				else 
				{
					Explode();
				}
			}
			
			if (isBoss) {
				HUD.Instance.HideTgtLifebar();
			}
			
		} else if (isBoss) {
			HUD.Instance.DefendTargetHit(normLife);
		}
		
	}
	
	
	/// <summary>
	/// Explodes, then hands the body to gravity and pushes it on at the AI's speed with a random
	/// roll between -20 and 20. Five seconds later it explodes again and destroys the object.
	/// </summary>
	IEnumerator FallAndDie() 
	{
		ExplosionPool.Instance.Explode(explosionType, transform.position);
		
		if (bigSmoke) bigSmoke.gameObject.SetActive(true);
		
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		
		if (ai != null) {			
			ai.Destroyed();
			ai.enabled = false;
			
			rigidbody.AddRelativeForce(Vector3.forward*ai.velo, ForceMode.VelocityChange);
			rigidbody.AddRelativeTorque(Vector3.right*0.3f,ForceMode.VelocityChange);
			float zrand = Random.Range(-20f,20f);
			rigidbody.AddRelativeTorque(Vector3.forward*zrand,ForceMode.VelocityChange);
		}
		Destroy(minimapSprite);
		
		yield return new WaitForSeconds(5);
		
		ExplosionPool.Instance.Explode(explosionType, transform.position);
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// With an AI only this component is disabled and the object stays; without one the object is
	/// destroyed.
	/// </summary>
	void Explode() 
	{		
		ExplosionPool.Instance.Explode(explosionType, transform.position);
		if (bigSmoke != null) bigSmoke.gameObject.SetActive(true);

		if (ai != null) 
		{
			ai.Destroyed();
			enabled = false;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public void OnCollisionEnter(Collision collision) {
		
		// Any collision with a Player-tagged object deals a fixed 100 damage.
		if (collision.gameObject.tag != "Player") return;
		
		ApplyDamage(100);
	}
	
	protected void CollectScore() {
		if (ai == null) {
			return;
		}
		
		GameController.Instance.ScoreEnemy(ai);
	}
}
