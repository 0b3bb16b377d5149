/*
 * Spawns the vanilla container prefab under parent with zero local offset, runs its SetupMI with
 * earth and lookAt, and hands back its MissionInfo array; each call spawns a new container.
 */
using UnityEngine;

public class MInfoSelector : MonoBehaviour {

	public Transform parent;
	public Transform lookAt;
	public RotateDragSphere earth;
	
	public GameObject vanilla;
	
	public MissionInfo[] getMInfos() {
		return (InstantiateMI (vanilla).GetInfos());
	}
	
	private MInfoContainer InstantiateMI (GameObject pref) {
		GameObject goMI = Instantiate (pref, parent.position, parent.rotation) as GameObject;
		Transform tfmMI = goMI.transform;
		tfmMI.parent = parent;
		tfmMI.localPosition = Vector3.zero;
		tfmMI.localRotation = Quaternion.identity;
		
		MInfoContainer mIC = goMI.GetComponent<MInfoContainer>();
		mIC.SetupMI(earth, lookAt);
		
		return mIC;
	}
}
