/*
 * Turns each serialized MInfo entry into a spawned copy of the MissionInfo prefab under this
 * object. Each copy gets the entry's mission settings and look target, and the resulting
 * components are kept for GetInfos.
 */
using UnityEngine;

[System.Serializable]
public class MInfo {

	public Transform transform;
	public Mission mission;
	public Vector3 targetScrnPos;
	public bool freeLocked;
	public bool optionalMission;
}

public class MInfoContainer : MonoBehaviour {

	private MissionInfo[] mInfos;
	public MInfo[] missionInfos;
	public GameObject mInfoPref;
	
	public void SetupMI (RotateDragSphere earth, Transform lookTgt) {


		Transform parentTfm = transform;
		// One MissionInfo per entry, at the same index; GetInfos returns null until this has run.
		mInfos = new MissionInfo[missionInfos.Length];
		for (int i = 0; i < mInfos.Length; i++) {

			MInfo mi = missionInfos[i];
			GameObject go = Instantiate (mInfoPref, mi.transform.position, mi.transform.rotation) as GameObject;
			go.transform.parent = parentTfm;
			
			mInfos[i] = go.GetComponent<MissionInfo>();
			mInfos[i].earth = earth;
			mInfos[i].mission = mi.mission;
			mInfos[i].targetScrnPos = mi.targetScrnPos;
			mInfos[i].freeLocked = mi.freeLocked;
			mInfos[i].optionalMission = mi.optionalMission;
			mInfos[i].GetComponent<LookAtTarget>().target = lookTgt;
			// Setup runs after every field and the LookAtTarget target are set.
			mInfos[i].Setup();
		}	
	}
	
	public MissionInfo[] GetInfos () { return mInfos; }
}
