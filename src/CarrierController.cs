/*
 * Tracks the carrier's hit points from DamageReceived messages and redraws a screen life bar after
 * each hit. The bar's width and left edge shrink with the share of life left. At zero it spawns
 * three explosions along the hull and starts StaticMethods.Die.
 */
using UnityEngine;

public class CarrierController : MonoBehaviour {

	
	public float totalPoints = 1000;
	
	public Transform explosion;
	
	float hitPoints;
	float spriteCoefficient = 0.5f;
	
	Sprite lifeSprite;
	// Use this for initialization
	void Start () {
		hitPoints = totalPoints;
		
	}
	
	void DamageReceived(float d) {
		// Once hit points reach zero, further damage is ignored, so the death branch runs only
		// once.
		if(hitPoints <= 0) return;
		
		hitPoints -= d;
		
		// Each hit removes the previous bar sprite and its client object before a new one is
		// built, so only one bar exists.
		if (lifeSprite != null) {
			Destroy(lifeSprite.client);
			CSpriteManager.Instance.RemoveSprite(lifeSprite);
		}
		lifeSprite = null;
		if(hitPoints >0) {
			float normLife = hitPoints/totalPoints;
			
			GameObject holder = new GameObject("_CarrierLifeSprite");
			// With spriteCoefficient 0.5 and half life left, x is -Screen.width*0.5 + 68 - 25, and
			// the width below is 200*0.5*0.5 = 50.
			holder.transform.position = new Vector3(-Screen.width * spriteCoefficient + 136 * spriteCoefficient - 100*spriteCoefficient*(1-normLife), 424, 1);
			
			
			// Thresholds at 0.33 and 0.66 pick one of three sprite source offsets.
			if(normLife < 0.33f)
				lifeSprite = CSpriteManager.Instance.AddSprite(holder, 200*spriteCoefficient*normLife, 30*spriteCoefficient, 0, 144, 40,8, false);
			else if(normLife < 0.66f) {
				lifeSprite = CSpriteManager.Instance.AddSprite(holder, 200*spriteCoefficient*normLife, 30*spriteCoefficient, 0, 137, 40,8, false);
			}
			else {
				lifeSprite = CSpriteManager.Instance.AddSprite(holder, 200*spriteCoefficient*normLife, 30*spriteCoefficient, 0, 129, 40, 8, false);
			}
		} else {
			 Vector3 forwardOffset = transform.forward * 80;
			  Transform explos = Instantiate(explosion, transform.position + Vector3.up * 10, Quaternion.identity) as Transform;
			  Transform explos2 = Instantiate(explosion, transform.position + Vector3.up * 10 + forwardOffset, Quaternion.identity) as Transform;
			  Transform explos3 = Instantiate(explosion, transform.position + Vector3.up * 10 - forwardOffset, Quaternion.identity) as Transform;
			StartCoroutine(StaticMethods.Die(3, false));
		}
	}
	
}
