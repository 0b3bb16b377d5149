using UnityEngine;

/// <summary>
/// Turns to face target every frame, so it tracks a moving target.
/// </summary>
public class LookAtTarget : MonoBehaviour {

           
    public Transform target;
    
    // Use this for initialization
    void Start () 
    {
      
    }
    
    // Update is called once per frame
    void Update () 
    {
		transform.LookAt(target);
	        
    }
}
