using UnityEngine;
using System.Collections.Generic;

public class ArrowPointerController : MonoBehaviour
{
	private static ArrowPointerController instance;
	
	private UISprite compass;
	private Mission currentMission;
	private List<GameObject> objectives;
	private Transform target;
	private Transform origim;
	
	public static ArrowPointerController Instance{ get{ return instance; } }
	
	void Awake()
	{
		// A duplicate destroys its own object and leaves the static slot to the first one.
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	void Start ()
	{
		currentMission = MissionManager.Instance.CurrentMission;
		compass = ScreenInput.Instance.CompassSpt;
		if(currentMission.ignoreCompass)
		{
			compass.eulerAngles = Vector3.zero;
			return;
		}
		origim = MoverController.Instance.gameObject.transform;
		// The nearest target is picked once a second, while the arrow is turned every 0.05 s
		// toward whatever was last picked.
		InvokeRepeating("UpdateTarget", 0.5f, 1);
		InvokeRepeating("PointTotarget", 0.5f, 0.05f);
	}
	private void UpdateTarget()
	{
		if(!enabled)
			return;
		List<DamageReceiver> targets = currentMission.targets;
		if(targets != null && targets.Count > 0)
		{
			// The loop seeds from the first live entry; destroyed entries are skipped by the null
			// checks.
			DamageReceiver nearest = null;
			target = null;
            for (int i = 0; i < targets.Count; i++)                         //Itera sobre todos os objetivos da missão
			{
				if(nearest == null && targets[i] != null)		//Se é o primeiro objetivo da lista, só guarda
				{
					nearest = targets[i];
					target = nearest.gameObject.transform;
				}
				else if(targets[i] != null && Vector3.Distance(origim.position, targets[i].transform.position) 
					< Vector3.Distance(origim.position, nearest.transform.position))    //Se a outra distancia é menor que a guardada, guarde aquela
				{
					nearest = targets[i];
					target = nearest.gameObject.transform;
				}
			}
			
		}
		else
			target = null;
	}
	
	private void PointTotarget()
	{
		if(target == null)
		{
			compass.eulerAngles = Vector3.zero;
			return;
		}
		transform.LookAt(target);
		// The compass sprite spins opposite to this object's local heading to the target, turning
		// it into a screen-space arrow.
		compass.eulerAngles = Vector3.forward * -transform.localEulerAngles.y;
	}
}
