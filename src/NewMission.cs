/*
 * Announces an unlocked mission. It fills the title, text and thumbnail material from the mission,
 * shows the base window, then grows missionObj and earth from zero to their original scales.
 */
using UnityEngine;
using System.Collections;

public class NewMission : NewContentWindow {

	public GameObject missionObj;
	public Transform earth;
	public float animationDuration;

	public void Show (WindowAction call, Mission mission){
		
		msgTitle = Localization.GlobalStr("ING_MISS_UNLK");
		msgText  = mission.missionName;
		missionObj.renderer.material = mission.thumbnail;
		Show(call);
		
		// Started by name, so the coroutine's name must match this string.
		StartCoroutine("GrowMisisonObj");
	}
	
	private IEnumerator GrowMisisonObj () {
		
		Transform objTransf = missionObj.transform;
		var startingScale = objTransf.localScale;
		var earthScale = earth.localScale;
		// Runs 60 timed steps; for example, an animationDuration of 1.2 waits 0.02 s per step. The
		// last step lerps at 59/60, so the final lines set the exact scales.
		var iterations = 60;
		var step = animationDuration/iterations;
		
		float lerp = 0;
		float time = 0;
		
		while(time<animationDuration){
			lerp = time/animationDuration;
			objTransf.localScale = Vector3.Lerp(Vector3.zero,startingScale,lerp);
			earth.localScale = Vector3.Lerp(Vector3.zero,earthScale,lerp);
			yield return new WaitForSeconds(step);
			
			time+=step;
		}
		objTransf.localScale = startingScale;
		earth.localScale = earthScale;
	}
}
