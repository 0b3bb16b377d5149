/*
 * Relays a part's damage to DamageReceived handlers on it and its ancestors.
 */
using UnityEngine;

public class CarrierPartDamageReceiver : MonoBehaviour {
	
	
	
	void ApplyDamage(float d) {
		
		gameObject.SendMessageUpwards("DamageReceived", d);
	}
}
