/*
 * Cycles through targets, wrapping to the first after the last, and passes the new one to every
 * seek state.
 */
using UnityEngine;

public class ChangeTarget : MonoBehaviour {
	
	public Transform[] targets;
	
	int index = 0;
	
	public State_SeekTarget[] events;
	
	public void ToggleTarget() {
			
		index++;
		if (index >= targets.Length)
			index = 0;
		
		for (int i = 0; i < events.Length; i++) {
			events[i].ChangeTarget(targets[index]);
		}
		
		Debug.Log("Toggled Target to: "+targets[index].name);
	}
}
