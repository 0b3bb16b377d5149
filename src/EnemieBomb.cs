/*
 * A bomb that reacts only to collisions with objects tagged targetTag. On such a hit it damages
 * the DeffendTarget on the object tagged DefendTarget, optionally flashes the light, spawns
 * explosion and fire, and destroys itself.
 */
using UnityEngine;

public class EnemieBomb : MonoBehaviour
{
	public string targetTag;
	public bool useFlash = false;
	public int damage;
	public Transform explosion;
	public Transform fire;
	private FlashFogAmbLight flash;
	private DeffendTarget deffTgt;
	
	void Start ()
	{
		if (useFlash)
			flash = FlashFogAmbLight.Instance;
		
		deffTgt = GameObject.FindGameObjectWithTag("DefendTarget").GetComponent<DeffendTarget>();
	}
	
	void Update ()
	{
	
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.CompareTag(targetTag))
		{
			deffTgt.ApplyDamage(damage);
			
			if (flash!=null)
				flash.Flash();
			
			Instantiate(explosion, transform.position, transform.rotation);
			Instantiate(fire, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}
}
