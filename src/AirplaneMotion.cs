/*
 * Keeps the player's plane object trailing a moving target and turns collisions and hits into
 * damage, smoke and death. Start takes stats from PlaneManager's Airplane, parents PlaneManager
 * under this object, and flips the visual model 180 degrees on Z. FixedUpdate eases this object
 * toward the target, copies its rotation, and reads speed and throttle from MoverController. Once
 * the mission has started, and only outside advanced controls, it banks and shifts the visual
 * model by yaw. ApplyDamage updates the HUD, camera shake and pilot messages, picks a smoke tier,
 * and runs the death sequence at zero life.
 */
using UnityEngine;
using System.Collections;

public class AirplaneMotion : MonoBehaviour
{
	public GameObject target;
	[HideInInspector]
	public Transform animatedFollower;
	public float maxSpeed = 375f;
	public float decolaVelo = 1.35f;
	public float pousaVeloMin = 2.6f;
	public float damp;
	[HideInInspector]
	public float boostSpeed;
	public int indexplane;
	public Component[] wheels;
	private const float BaseRotateSpeed = 0.17f;
	public bool isEnabled = true;
	public float life = 100;
	public int damage = 1;
	public bool isLanded = true;
	public Transform explosion; 
	public Transform waterExplosion;
	public ParticleSystem metalHit;
	public Vector3 hitParticleRange;
	private Vector3 range = Vector3.zero;
	
	private float drag;
	private float lift;
	private float speed;
	private float altitude;
	private float lastThrottle;
	private float axisX;
	private float axisY;
	private float axisYaw;
	private float axisSpeed;
	static private AirplaneMotion instance;
	private GameObject water;
	public ParticleSystem damageSmoke;
	public ParticleSystem damageFire;
	public ParticleSystem groundHitParticle;
	public AudioSource groundHitSound;
	private float smokeTime;
	private bool isEmitting = false;
	private bool advancedControls;
	private Sprite guiSpeedSprite;
	private Sprite guiAimSprite;
	private Sprite steadyAim;
	private GameObject aimObj;
	private float totalLife;
	private float agility;
	private Rect boostArea;

	private Airplane airplane;

	void Awake ()
	{
		// Only the first instance claims the static slot and applies the sound setting; a later
		// one returns before muting.
		if(instance != null)
			return;
		instance = this;
		//mutes the audio if the sound setting is off
		if(!StateKeeper.Instance.SoundOn)
			audio.mute = true;
	}
	void Start ()
	{
		airplane = PlaneManager.Instance.Airplane;
		airplane.transform.localPosition = Vector3.zero;
		Transform planeManagerTransf = PlaneManager.Instance.transform;
		planeManagerTransf.parent = transform;
		planeManagerTransf.localPosition = Vector3.forward * PlaneManager.Instance.AdjustedVectorPos().z;
		planeManagerTransf.localRotation = Quaternion.Euler(0, 0, 180);
		airplane.StartUpdateParts();
		// totalLife keeps the starting defense value and is the base for the half-life checks and
		// for LifePercent.
		life = airplane.defense;
		totalLife = life;
		animatedFollower = airplane.transform;
		animatedFollower.Rotate(0, 0, 180, Space.Self);
		maxSpeed = airplane.speed;
		boostSpeed = airplane.boostSpeed;
		agility = airplane.agility;
		// These particle systems are parented to the visual model so they follow its banking and
		// offset.
		damageSmoke.transform.parent = animatedFollower.transform;
		damageFire.transform.parent = animatedFollower.transform;
		groundHitParticle.transform.parent = animatedFollower.transform;
		metalHit.transform.parent = animatedFollower.transform;
		water = GameObject.Find("water");
		// CheckControls uses animatedFollower, so it has to run after that field is set above.
		CheckControls();
		// The IsStart setter also makes MoverController's rigidbody non-kinematic.
		MoverController.Instance.IsStart = true;
	}
	
	public void CheckControls()
	{
		advancedControls = StateKeeper.Instance.advancedControls;
		if(advancedControls)
		{
			// In advanced mode FixedUpdate stops animating the model, so it is snapped to its
			// neutral pose here.
			animatedFollower.localRotation = Quaternion.Euler(0,0,180);
			animatedFollower.localPosition = Vector3.zero;
		}
	}

	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.F10))//Damage debug
			ApplyDamage(25);
		if(Input.GetKeyDown(KeyCode.U))//Particle debug
		MetalHit();
	}

	void FixedUpdate () 
	{
		// The factor is a fraction of the remaining gap per step: damp 10 and a 0.02 s step move
		// it 20% of the way.
		transform.position = Vector3.Lerp(transform.position, target.transform.position, Time.deltaTime * damp);
		transform.rotation = target.transform.rotation;
		// Speed and throttle are read before the start check, so Speed stays current even before
		// the mission begins.
		speed = MoverController.Instance.rigidbody.velocity.magnitude;
		lastThrottle = MoverController.Instance.throttle;

		//Checks if the player started the mission
		if(!MoverController.Instance.IsStart)
			return;
		//Rotates animated parts of the plane if not in advanced controls
		if(advancedControls)
			return;
		// 180 is the level pose, because the model was flipped on Z in Start.
		float targetRot = 180;
		float yaw = MoverController.Instance.Yaw;

		float absYaw = Mathf.Abs(yaw);

		//Rotates on direction
		if(absYaw > 0.01f)
		{
			// For example, yaw 1 gives 130 and yaw -1 gives 230; the clamp below keeps the bank
			// within 60 degrees of level.
			targetRot = 180 - (yaw * 50f);
		}

		if(targetRot <= 120)
			targetRot = 120;
		else if(targetRot >= 240)
			targetRot = 240;		
		animatedFollower.localEulerAngles = Vector3.Lerp(animatedFollower.localEulerAngles,
														 new Vector3(0,0,targetRot),0.1f * agility * Time.deltaTime);
		// The model slides sideways by yaw*6 and drops by |yaw|*2, so yaw 1 targets (6, -2, 0).
		animatedFollower.localPosition = Vector3.Lerp(animatedFollower.localPosition,
													  new Vector3(yaw*6f,-absYaw*2f,0), 0.05f * agility * Time.deltaTime);


	}
	public void OnCollisionEnter(Collision other)
	{
		// Every collision bounces the plane, using the first contact point, before damage is
		// applied.
		MoverController.Instance.Bounce(other.contacts[0].point);
		if(other.collider.CompareTag("Terrain") || other.collider.CompareTag("water"))
		{
			// Damage equal to the remaining life brings life to zero and takes the death path.
			ApplyDamage(life);
		}
		else
			PlaneHit();		
	}
	public void OnCollisionRayCast(Collider other)
	{
		if(other.CompareTag("Terrain") || other.CompareTag("water"))
		{
			ApplyDamage(life);
		}
		else
			PlaneHit();		
	}
	public void ApplyDamage(float damage)
	{
		// Once life is zero, further damage is ignored, so the death sequence runs only once.
		if(life <= 0) return;
		life -= damage;
		HUD.Instance.PlayerDamaged();
		FollowAirplane.Instance.CameraShake(0.5f);
		// The message is chosen from life after the hit, compared with half of totalLife.
		if(life < totalLife * 0.5f)
			PilotMessages.Instance.PlayMessage(PilotMessages.Message.PLANE_HIT_HARD);
		else
			PilotMessages.Instance.PlayMessage(PilotMessages.Message.PLANE_HIT);
		// After the death sequence, execution still reaches the smoke block; with life at 0 it
		// takes the ≤25 branch.
		if(life <= 0)
		{
			life = 0;
			ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.huge, transform.position);
			GameController.Instance.Dead();
			MoverController.Instance.enabled = false;
			FollowAirplane.Instance.PlayerDead();
			HUD.Instance.Disable();
			gameObject.SetActive(false);
		}
		// Smoke tiers: at 25 or below, smoke and fire play without a time limit; otherwise a hit
		// above 10 adds 5 s of smoke and a smaller hit adds 0.5 s. For example, F10 from 100
		// leaves 75 and adds 5 s.
		if(life < 90)
		{
			if(life <= 25)
			{
				StopCoroutine("Smoking");
				damageSmoke.Play();
				damageFire.Play();	
			}
			else if(damage > 10)
				AddSmoke(5);
			else
				AddSmoke(0.5f);
		}
	}
	
	/// <summary>
	/// Calls made while smoke is already running only lengthen smokeTime, because Smoking reads it
	/// again every frame.
	/// </summary>
	private void AddSmoke(float t)
	{
		smokeTime += t;
		if(isEmitting)
			return;
		isEmitting = true;
		StartCoroutine("Smoking");
	}
	
	private IEnumerator Smoking()
	{
		damageSmoke.Play();
		float timer = 0;
		while(timer < smokeTime)
		{
			timer+= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		smokeTime = 0;
		damageSmoke.Stop();
		isEmitting = false;
	}
	
	public void PlaneHit() //Called when it hits a regular object
	{
		// A regular object costs half of totalLife, so two such hits from full life destroy the
		// plane.
		ApplyDamage(totalLife * 0.5f);
		groundHitSound.Play();
	}
	public void MetalHit() //Called when it hits a bullet
	{
		// The spark spawns at a random local offset within ±hitParticleRange on each axis.
		range.x = Random.Range(-hitParticleRange.x, hitParticleRange.x);
		range.y = Random.Range(-hitParticleRange.y, hitParticleRange.y);
		range.z = Random.Range(-hitParticleRange.z, hitParticleRange.z);
		metalHit.transform.localPosition = range;
		metalHit.Play();
	}
	IEnumerator HitSmoke()
	{
		damageSmoke.Play();
		yield return new WaitForSeconds(groundHitParticle.duration);
		damageSmoke.Stop();
	}
	public void ResetPlanePosition()
	{
		animatedFollower.localRotation = Quaternion.Euler(0,0,180);
		airplane.enabled = false;
		airplane.ResetAnimatedParts();
	}
	
	static public AirplaneMotion Instance { get{ return instance; } }
	/// <summary>
	/// Stalling means airborne with throttle below 75.
	/// </summary>
	public bool IsStall { get { return !IsLanded && MoverController.Instance.throttle < 75; } }
	public float Drag { get { return drag; } }
	public float Lift { get { return lift; } }
	public float Speed { get { return speed; } }
	public float Altitude { get { return altitude; } }
	public float Life { get { return life; } }
	/// <summary>
	/// For example, life 30 of 120 gives 25.
	/// </summary>
	public float LifePercent { get { return life / totalLife * 100; } }
	public float LifeNormalized { get { return life / totalLife; } }
	public bool IsLanded { get { return isLanded; } set { isLanded = value; } }
}
