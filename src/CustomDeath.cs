/*
 * Breaks an object into debris when it is destroyed. Each Debris entry is one piece, hidden at
 * start, with its own explosion type and the torque and force used to fling it. Die hides the base
 * mesh and the collider, then starts WaitAndDie. WaitAndDie explodes, shows and pushes the pieces,
 * and after destroyTime explodes and removes the pieces one second apart. Finally it destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Debris
{
	public GameObject piece;
	public bool staticExplosion = false;
	public ExplosionPool.ExplosionType explosionType;
	public float torque;
	public Vector3 torqueRot;
	public float force;
	public Vector3 forceDir;
}

public class CustomDeath : MonoBehaviour
{
	public GameObject	baseMesh;
	public Debris[] 	pieces;
	public ExplosionPool.ExplosionType explosionType;
	public float destroyTime = 5;
	public bool useFlash = false;
	
	protected float 	speed;
	protected FlashFogAmbLight flash;
	
	private void Start ()
	{
		foreach (Debris dbr in pieces)
			dbr.piece.SetActive(false);
		
		if (useFlash)
			flash = FlashFogAmbLight.Instance;
	}

	public virtual void Die (float speed)
	{
		this.speed = speed;
		
		baseMesh.SetActive(false);
		
		collider.enabled = false;
		
		StartCoroutine ("WaitAndDie");
	}
	
	protected virtual IEnumerator WaitAndDie ()
	{
		ExplosionPool.Instance.Explode(explosionType, transform.position);
		
		foreach (Debris dbr in pieces)
		{
			dbr.piece.SetActive(true);
			
			if (dbr.staticExplosion)
				continue;
			
			// The spin is random within plus or minus torque, so a torque of 5 scales torqueRot by
			// a value from -5 to 5.
			float rnd = Random.Range(-dbr.torque, dbr.torque);
			
			dbr.piece.rigidbody.AddRelativeTorque(dbr.torqueRot * rnd, ForceMode.Acceleration);
			// The caller's speed is added to the piece's own force, so a faster death throws
			// debris harder.
			dbr.piece.rigidbody.AddRelativeForce(dbr.forceDir * (dbr.force + speed), ForceMode.Acceleration);
		}
		
		
		if (flash)
			flash.Flash();
		
		yield return new WaitForSeconds(destroyTime);
		
		foreach (Debris dbr in pieces)
		{
			ExplosionPool.Instance.Explode(dbr.explosionType, dbr.piece.transform.position);
			Destroy(dbr.piece);
			yield return new WaitForSeconds(1);
		}
		
		Destroy (gameObject);
	}
}
