using UnityEngine;

public class ATestPos : MonoBehaviour {
	
	GameObject target;
	
	
	// Use this for initialization
	void Start ()
	{
		target = GameObject.FindGameObjectWithTag ("DefendTarget");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	void OnGUI ()
	{
		// Shows the distance from this object to the DefendTarget on every GUI pass.
		GUILayout.Label ("" + (target.transform.position - transform.position).magnitude);
	}
}
